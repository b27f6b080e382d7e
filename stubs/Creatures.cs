// Stand-in for the game's own world entities: abstract and realized objects, creatures and their states,
// items, gates and oracles (plain state, the least each method says).
using System.Collections.Generic;
using MoreSlugcats;
using RWCustom;
using UnityEngine;

public class CreatureTemplate
{
	public Type type;
	public CreatureTemplate(Type type) { this.type = type; }

	public class Type : ExtEnum<Type>
	{
		public static readonly Type Slugcat = new Type("Slugcat", true);
		public static readonly Type Scavenger = new Type("Scavenger", true);
		public static readonly Type TempleGuard = new Type("TempleGuard", true);
		public static readonly Type Centipede = new Type("Centipede", true);
		public Type(string value, bool register = false) : base(value, register) { }
	}
}

public static class StaticWorld
{
	private static readonly Dictionary<string, CreatureTemplate> templates = new Dictionary<string, CreatureTemplate>();

	/// <summary>
	/// Here an unknown type gets a new template, made and cached on first request. The game instead
	/// reads templates from a table it builds at startup.
	/// </summary>
	public static CreatureTemplate GetCreatureTemplate(CreatureTemplate.Type type)
	{
		if (!templates.TryGetValue(type.value, out CreatureTemplate template))
		{
			templates[type.value] = template = new CreatureTemplate(type);
		}
		return template;
	}
}

public class AbstractWorldEntity
{
	public World world;
	public WorldCoordinate pos;
	public EntityID ID;

	public AbstractWorldEntity(World world, WorldCoordinate pos, EntityID ID)
	{
		this.world = world;
		this.pos = pos;
		this.ID = ID;
	}
}

public class AbstractPhysicalObject : AbstractWorldEntity
{
	public AbstractObjectType type;
	public PhysicalObject realizedObject;

	public AbstractPhysicalObject(World world, AbstractObjectType type, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID)
		: base(world, pos, ID)
	{
		this.type = type;
		this.realizedObject = realizedObject;
	}

	public AbstractRoom Room => world.abstractRooms[pos.room];

	/// <summary>
	/// Only these three item types get their own class here, and every other type becomes a plain
	/// PhysicalObject. The game builds the matching class for each type.
	/// </summary>
	public virtual void Realize()
	{
		if (type == MoreSlugcatsEnums.AbstractObjectType.SingularityBomb)
		{
			realizedObject = new SingularityBomb(this, world);
		}
		else if (type == AbstractObjectType.Spear)
		{
			realizedObject = new Spear(this, world);
		}
		else if (type == AbstractObjectType.WaterNut)
		{
			realizedObject = new WaterNut(this);
		}
		else
		{
			realizedObject = new PhysicalObject(this);
		}
	}

	public void RealizeInRoom()
	{
		Realize();
		Room.realizedRoom.AddObject(realizedObject);
	}

	public class AbstractObjectType : ExtEnum<AbstractObjectType>
	{
		public static readonly AbstractObjectType Creature = new AbstractObjectType("Creature", true);
		public static readonly AbstractObjectType Lantern = new AbstractObjectType("Lantern", true);
		public static readonly AbstractObjectType Spear = new AbstractObjectType("Spear", true);
		public static readonly AbstractObjectType WaterNut = new AbstractObjectType("WaterNut", true);
		public static readonly AbstractObjectType SSOracleSwarmer = new AbstractObjectType("SSOracleSwarmer", true);
		public static readonly AbstractObjectType SLOracleSwarmer = new AbstractObjectType("SLOracleSwarmer", true);
		public AbstractObjectType(string value, bool register = false) : base(value, register) { }
	}
}

public class AbstractCreature : AbstractPhysicalObject
{
	public CreatureTemplate creatureTemplate;
	public CreatureState state;
	public int karmicPotential;
	public float Hypothermia;
	public int timeSpentHere;

	public AbstractCreature(World world, CreatureTemplate creatureTemplate, Creature realizedCreature, WorldCoordinate pos, EntityID ID)
		: base(world, AbstractObjectType.Creature, realizedCreature, pos, ID)
	{
		this.creatureTemplate = creatureTemplate;
		state = new HealthState(this);
	}

	public Creature realizedCreature => realizedObject as Creature;

	public void Die() => state.dead = true;

	/// <summary>
	/// Here slugcats, slugpups and scavengers get their own class, and every other creature becomes
	/// a plain Creature. The game builds each creature's own class.
	/// </summary>
	public override void Realize()
	{
		CreatureTemplate.Type t = creatureTemplate.type;
		if (t == CreatureTemplate.Type.Slugcat || t == MoreSlugcatsEnums.CreatureTemplateType.SlugNPC)
		{
			realizedObject = new Player(this, world);
		}
		else if (t == CreatureTemplate.Type.Scavenger)
		{
			realizedObject = new Scavenger(this, world);
		}
		else
		{
			realizedObject = new Creature(this, world);
		}
	}
}

public class CreatureState
{
	public AbstractCreature creature;
	public bool dead;
	public int meatLeft = 3;
	public CreatureState(AbstractCreature creature) { this.creature = creature; }
}

public class HealthState : CreatureState
{
	public float health = 1f;
	public HealthState(AbstractCreature creature) : base(creature) { }
	public float ClampedHealth => Mathf.Clamp(health, 0f, 1f);
}

public class PlayerState : CreatureState
{
	public int playerNumber;
	public SlugcatStats.Name slugcatCharacter;
	public int foodInStomach;
	public int quarterFoodPoints;

	public PlayerState(AbstractCreature crit, int playerNumber, SlugcatStats.Name slugcatCharacter, bool isGhost) : base(crit)
	{
		this.playerNumber = playerNumber;
		this.slugcatCharacter = slugcatCharacter;
	}
}

public class UpdatableAndDeletable
{
	public Room room;
	public bool slatedForDeletion;

	public virtual void Update(bool eu) { }

	public void Destroy() => slatedForDeletion = true;
}

public class BodyChunk
{
	public PhysicalObject owner;
	public int index;
	public Vector2 pos, lastPos, vel;
	public float rad, mass;

	public BodyChunk(PhysicalObject owner, int index, Vector2 pos, float rad, float mass)
	{
		this.owner = owner;
		this.index = index;
		this.pos = lastPos = pos;
		this.rad = rad;
		this.mass = mass;
	}
}

public class PhysicalObject : UpdatableAndDeletable
{
	public AbstractPhysicalObject abstractPhysicalObject;
	public BodyChunk[] bodyChunks;
	public List<Creature.Grasp> grabbedBy = new List<Creature.Grasp>();
	public float gravity = 0.9f, airFriction = 0.999f, buoyancy = 0.95f;

	/// <summary>
	/// Here the chunks are made at fixed positions, sizes and masses. In the game, each subclass
	/// sets up its own chunks.
	/// </summary>
	public PhysicalObject(AbstractPhysicalObject abstractPhysicalObject, int chunks = 1)
	{
		this.abstractPhysicalObject = abstractPhysicalObject;
		abstractPhysicalObject.realizedObject = this;
		bodyChunks = new BodyChunk[chunks];
		for (int i = 0; i < chunks; i++)
		{
			bodyChunks[i] = new BodyChunk(this, i, new Vector2(100f, 100f + i * 10f), 5f, 0.5f);
		}
	}

	public GraphicsModule graphicsModule { get; set; }
	public BodyChunk firstChunk => bodyChunks[0];

	public virtual void Collide(PhysicalObject otherObject, int myChunk, int otherChunk) { }
}

public interface IPlayerEdible { }

public class Creature : PhysicalObject
{
	public Grasp[] grasps;
	public int stun;
	public bool inShortcut;
	public IntVector2? enteringShortCut;
	public AbstractCreature killTag;

	public Creature(AbstractCreature abstractCreature, World world, int chunks = 1) : base(abstractCreature, chunks)
	{
		grasps = new Grasp[2];
	}

	public AbstractCreature abstractCreature => abstractPhysicalObject as AbstractCreature;
	public CreatureState State => abstractCreature.state;
	public CreatureTemplate Template => abstractCreature.creatureTemplate;
	public bool dead => State.dead;
	public bool Consious => !dead && stun == 0;
	public bool Stunned => stun > 0;
	public BodyChunk mainBodyChunk => bodyChunks[0];

	public float Hypothermia
	{
		get => abstractCreature.Hypothermia;
		set => abstractCreature.Hypothermia = value;
	}

	public void Die() => abstractCreature.Die();

	public void SetKillTag(AbstractCreature killer) => killTag = killer;

	public void Violence(BodyChunk source, Vector2? directionAndMomentum, BodyChunk hitChunk, object hitAppendage,
		DamageType type, float damage, float stunBonus)
	{
		// Here damage comes straight off health and the stun bonus is added as given. The game
		// also scales them by the resistances in the creature's template.
		if (State is HealthState health)
		{
			health.health -= damage;
			if (health.health <= 0f)
			{
				Die();
			}
		}
		stun += (int)stunBonus;
	}

	public void Grab(PhysicalObject obj, int graspUsed, bool pacifying = false)
	{
		grasps[graspUsed] = new Grasp(this, obj, graspUsed, pacifying);
		obj.grabbedBy.Add(grasps[graspUsed]);
	}

	public void ReleaseGrasp(int grasp)
	{
		grasps[grasp].grabbed.grabbedBy.Remove(grasps[grasp]);
		grasps[grasp] = null;
	}

	public enum DamageType { Blunt }

	public class Grasp
	{
		public Creature grabber;
		public PhysicalObject grabbed;
		public BodyChunk grabbedChunk;
		public int graspUsed;
		public bool pacifying;

		public Grasp(Creature grabber, PhysicalObject grabbed, int graspUsed, bool pacifying)
		{
			this.grabber = grabber;
			this.grabbed = grabbed;
			this.graspUsed = graspUsed;
			this.pacifying = pacifying;
			grabbedChunk = grabbed.bodyChunks[0];
		}
	}
}

public class Scavenger : Creature
{
	public Scavenger(AbstractCreature abstractCreature, World world) : base(abstractCreature, world, 3) { }

	/// <summary>
	/// With no hooks this update does nothing, while the game's update runs the scavenger's AI and
	/// movement.
	/// </summary>
	public override void Update(bool eu) => On.Scavenger.UpdateHooks.Run((self, e) => { })(this, eu);
}

public class Centipede : Creature
{
	public Centipede(AbstractCreature abstractCreature, World world) : base(abstractCreature, world) { }
}

public class Weapon : PhysicalObject
{
	public Weapon(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject) { }
}

public class Spear : Weapon
{
	public float spearDamageBonus = 1f;
	public Spear(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject) { }
}

public class WaterNut : PhysicalObject
{
	public int swellCounter = 10;
	public bool swollen;

	public WaterNut(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject) { }

	// The nut counts down each update and swells when the count runs out.
	public override void Update(bool eu) => On.WaterNut.UpdateHooks.Run((self, e) =>
	{
		self.swellCounter--;
		if (self.swellCounter < 0)
		{
			self.Swell();
		}
	})(this, eu);

	public void Swell() => swollen = true;
}

public class SeedCob : PhysicalObject
{
	public float open;
	public int AllPlantsFrozenCycleTime;
	public SeedCob(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject) { }
}

public class Spark : UpdatableAndDeletable
{
	public Vector2 pos, vel;
	public Color color;

	public Spark(Vector2 pos, Vector2 vel, Color color, object lizard, int standardLifeTime, int exceptionalLifeTime)
	{
		this.pos = pos;
		this.vel = vel;
		this.color = color;
	}
}

public class PlayerSessionRecord
{
	public int playerNumber;
	public List<PhysicalObject> eats = new List<PhysicalObject>();

	public PlayerSessionRecord(int playerNumber) { this.playerNumber = playerNumber; }

	public void AddEat(PhysicalObject eatenObject) => On.PlayerSessionRecord.AddEatHooks.Run((self, o) => self.eats.Add(o))(this, eatenObject);
}

public class RegionGate : UpdatableAndDeletable
{
	public GateRequirement[] karmaRequirements = new GateRequirement[2];
	public bool letThroughDir;
	public bool unlocked;

	public RegionGate(Room room) { this.room = room; }

	// A gate opens for karma (counted from 0) that reaches its requirement (counted from 1).
	public bool MeetRequirement => HookGen.Get(this, nameof(MeetRequirement), self =>
		self.unlocked || int.TryParse(self.karmaRequirements[self.letThroughDir ? 0 : 1].value, out int need)
		&& (self.room.game.session as StoryGameSession).saveState.deathPersistentSaveData.karma >= need - 1);

	public class GateRequirement : ExtEnum<GateRequirement>
	{
		public GateRequirement(string value, bool register = false) : base(value, register) { }
	}
}

public class Oracle : PhysicalObject
{
	public Oracle(AbstractPhysicalObject abstractPhysicalObject, Room room) : base(abstractPhysicalObject) { this.room = room; }
}

public class SSOracleBehavior
{
	public Oracle oracle;
	public Player player;
	public Action action;
	public int inActionCounter;

	public SSOracleBehavior(Oracle oracle, Player player)
	{
		this.oracle = oracle;
		this.player = player;
	}

	public class Action : ExtEnum<Action>
	{
		public static readonly Action ThrowOut_KillOnSight = new Action("ThrowOut_KillOnSight", true);
		public Action(string value, bool register = false) : base(value, register) { }
	}

	public class SSOracleMeetPurple
	{
		public SSOracleBehavior owner;
		public SSOracleMeetPurple(SSOracleBehavior owner) { this.owner = owner; }
		public Player player => owner.player;
		public Oracle oracle => owner.oracle;
		public int inActionCounter => owner.inActionCounter;

		/// <summary>
		/// Unhooked, this update only advances the action counter, whereas the game's update drives
		/// the whole encounter.
		/// </summary>
		public void Update() => On.SSOracleBehavior.SSOracleMeetPurple.UpdateHooks.Run(self => self.owner.inActionCounter++)(this);
	}
}

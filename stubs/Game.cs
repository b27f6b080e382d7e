// Stand-in for the game's own core classes: its enums, the game and its sessions, save data, worlds,
// rooms, cameras and the objects and creatures in them (plain state, the least each method says).
using System;
using System.Collections.Generic;
using System.Linq;
using RWCustom;
using UnityEngine;

public class ExtEnumType
{
	public readonly List<string> entries = new List<string>();
	public int Count => entries.Count;
	public string GetEntry(int index) => entries[index];
}

public class ExtEnum<T> where T : ExtEnum<T>
{
	public static readonly ExtEnumType values = new ExtEnumType();
	public readonly string value;
	public int Index => values.entries.IndexOf(value);

	public ExtEnum(string value, bool register = false)
	{
		this.value = value;
		if (register && !values.entries.Contains(value))
		{
			values.entries.Add(value);
		}
	}

	public static bool operator ==(ExtEnum<T> a, ExtEnum<T> b) => a is null ? b is null : !(b is null) && a.value == b.value;
	public static bool operator !=(ExtEnum<T> a, ExtEnum<T> b) => !(a == b);
	public override bool Equals(object obj) => obj is ExtEnum<T> other && other.value == value;
	public override int GetHashCode() => value.GetHashCode();
	public override string ToString() => value;
}

public class SoundID : ExtEnum<SoundID>
{
	public static readonly SoundID Firecracker_Bang = new SoundID("Firecracker_Bang", true);
	public static readonly SoundID SS_AI_Give_The_Mark_Boom = new SoundID("SS_AI_Give_The_Mark_Boom", true);
	public static readonly SoundID Snail_Pop = new SoundID("Snail_Pop", true);
	public static readonly SoundID Slugcat_Terrain_Impact_Hard = new SoundID("Slugcat_Terrain_Impact_Hard", true);
	public static readonly SoundID Spear_Stick_In_Creature = new SoundID("Spear_Stick_In_Creature", true);
	public static readonly SoundID Big_Needle_Worm_Impale_Terrain = new SoundID("Big_Needle_Worm_Impale_Terrain", true);
	public SoundID(string value, bool register = false) : base(value, register) { }
}

public static class ModManager
{
	/// <summary>
	/// All three flags start true here; in the game they follow which mods are enabled.
	/// </summary>
	public static bool MSC = true;
	public static bool CoopAvailable = true;
	public static bool Expedition = true;
}

public class RainWorld
{
	public static Color[] PlayerObjectBodyColors = new Color[4];
	public Options options = new Options();
	public PlayerProgression progression = new PlayerProgression();
	public InGameTranslator inGameTranslator = new InGameTranslator();
	public Dictionary<string, FShader> Shaders = new Dictionary<string, FShader>
	{
		{ "FlatLight", new FShader("FlatLight") },
		{ "GhostDistortion", new FShader("GhostDistortion") }
	};
	public bool ExpeditionMode;

	public RainWorld()
	{
		Custom.rainWorld = this;
	}

	public void OnModsInit() => On.RainWorld.OnModsInitHooks.Run(self => { })(this);
}

public class Options
{
	public enum JollyColorMode { DEFAULT, AUTO, CUSTOM }
	public JollyColorMode jollyColorMode = JollyColorMode.DEFAULT;
	public JollyCoop.JollyPlayerOptions[] jollyPlayerOptionsArray =
		Enumerable.Range(0, 4).Select(i => new JollyCoop.JollyPlayerOptions(i)).ToArray();
	public bool friendlyFire;
}

public class PlayerProgression
{
	public List<SlugcatStats.Name> lockedSlugcats = new List<SlugcatStats.Name>();
	public MiscProgressionData miscProgressionData = new MiscProgressionData();

	public class MiscProgressionData
	{
		public string saintStomachRolloverObject = "";
	}
}

public class InGameTranslator
{
	/// <summary>
	/// Text comes back unchanged here; the game looks it up in the current language's translations.
	/// </summary>
	public string Translate(string s) => s;
}

public class RainWorldGame
{
	public RainWorld rainWorld;
	public GameSession session;
	public List<AbstractCreature> Players = new List<AbstractCreature>();
	public RoomCamera[] cameras;
	public SetupValues setupValues = new SetupValues();
	private int nextID;

	public RainWorldGame(RainWorld rainWorld)
	{
		this.rainWorld = rainWorld;
		cameras = new RoomCamera[] { new RoomCamera(this, 0) };
	}

	public bool IsStorySession => session is StoryGameSession;
	public bool IsArenaSession => session is ArenaGameSession;
	public StoryGameSession GetStorySession => session as StoryGameSession;
	public SlugcatStats.Name StoryCharacter => GetStorySession?.saveStateNumber;
	public List<AbstractCreature> AlivePlayers => Players.Where(p => !p.state.dead).ToList();
	public AbstractCreature FirstAlivePlayer => AlivePlayers.FirstOrDefault();
	public AbstractCreature FirstAnyPlayer => Players.FirstOrDefault();
	public EntityID GetNewID() => new EntityID(-1, ++nextID);

	public void ShutDownProcess() => On.RainWorldGame.ShutDownProcessHooks.Run(self => { })(this);

	public class SetupValues
	{
		public bool saintInfinitePower;
	}
}

public class GameSession
{
	public RainWorldGame game;
	public SlugcatStats characterStats;

	public GameSession(RainWorldGame game)
	{
		On.GameSession.ctorHooks.Run((self, g) => self.game = g)(this, game);
	}
}

public class StoryGameSession : GameSession
{
	public SlugcatStats.Name saveStateNumber;
	public SaveState saveState;
	public SlugcatStats[] characterStatsJollyplayer;

	public StoryGameSession(SlugcatStats.Name saveStateNumber, RainWorldGame game) : base(game)
	{
		this.saveStateNumber = saveStateNumber;
		saveState = new SaveState(saveStateNumber);
		characterStats = new SlugcatStats(saveStateNumber, false);
	}
}

public class ArenaGameSession : GameSession
{
	public SlugcatStats[] characterStats_Mplayer;

	public ArenaGameSession(RainWorldGame game, SlugcatStats.Name[] playerClasses) : base(game)
	{
		characterStats = new SlugcatStats(SlugcatStats.Name.White, false);
		characterStats_Mplayer = playerClasses.Select(c => new SlugcatStats(c, false)).ToArray();
	}
}

public class SaveState
{
	public SlugcatStats.Name saveStateNumber;
	public DeathPersistentSaveData deathPersistentSaveData = new DeathPersistentSaveData();
	public bool hasRobo;

	public SaveState(SlugcatStats.Name saveStateNumber)
	{
		this.saveStateNumber = saveStateNumber;
	}

	// Saved objects are written as fields split by <oA> (objects) or <cA> (creatures); the type is the
	// second field of an object and the first of a creature.
	public static AbstractPhysicalObject AbstractPhysicalObjectFromString(World world, string objString)
	{
		// Only the type field is read here: the position is left at its default and a new ID is
		// issued. The game also restores the saved ID and position.
		string[] fields = objString.Split(new[] { "<oA>" }, StringSplitOptions.None);
		return new AbstractPhysicalObject(world, new AbstractPhysicalObject.AbstractObjectType(fields[1]),
			null, new WorldCoordinate(), world.game.GetNewID());
	}

	public static AbstractCreature AbstractCreatureFromString(World world, string creatureString, bool onlyInCurrentRegion)
	{
		// As with objects, only the type is read here. The saved ID, position and state are
		// dropped.
		string[] fields = creatureString.Split(new[] { "<cA>" }, StringSplitOptions.None);
		return new AbstractCreature(world, StaticWorld.GetCreatureTemplate(new CreatureTemplate.Type(fields[0])),
			null, new WorldCoordinate(), world.game.GetNewID());
	}
}

public class DeathPersistentSaveData
{
	public int karma;
	public int karmaCap;
	public bool theMark;
	public WinState winState = new WinState();
}

public class WinState
{
	public List<EndgameTracker> endgameTrackers = new List<EndgameTracker>();

	// The Gourmand's passage: each slot asks for one item type, or lists the creatures that fill it.
	private static readonly object[] gourmandPassage =
	{
		AbstractPhysicalObject.AbstractObjectType.SSOracleSwarmer,
		new[] { CreatureTemplate.Type.Scavenger },
		AbstractPhysicalObject.AbstractObjectType.WaterNut,
		new[] { CreatureTemplate.Type.Centipede, CreatureTemplate.Type.Scavenger }
	};

	public EndgameTracker GetTracker(EndgameID id, bool addIfMissing)
	{
		// Here a missing tracker of any ID is made as a GourFeastTracker. The game picks the
		// tracker class from the ID.
		EndgameTracker tracker = endgameTrackers.FirstOrDefault(t => t.ID == id);
		if (tracker == null && addIfMissing)
		{
			tracker = new GourFeastTracker(id, gourmandPassage.Length);
			endgameTrackers.Add(tracker);
		}
		return tracker;
	}

	public static int GourmandPassageCreaturesAtIndexContains(CreatureTemplate.Type type, int index)
		=> (gourmandPassage[index] as CreatureTemplate.Type[])?.Count(t => t == type) ?? 0;

	public static AbstractPhysicalObject.AbstractObjectType GourmandPassageRequirementAtIndex(int index)
		=> gourmandPassage[index] as AbstractPhysicalObject.AbstractObjectType;

	public class EndgameID : ExtEnum<EndgameID>
	{
		public EndgameID(string value, bool register = false) : base(value, register) { }
	}

	public class EndgameTracker
	{
		public EndgameID ID;
		public EndgameTracker(EndgameID ID) { this.ID = ID; }
	}

	public class GourFeastTracker : EndgameTracker
	{
		public int[] currentCycleProgress;
		public GourFeastTracker(EndgameID ID, int slots) : base(ID) { currentCycleProgress = new int[slots]; }
	}
}

public struct WorldCoordinate
{
	public int room, x, y, abstractNode;

	public WorldCoordinate(int room, int x, int y, int abstractNode)
	{
		this.room = room;
		this.x = x;
		this.y = y;
		this.abstractNode = abstractNode;
	}
}

public struct EntityID
{
	public int spawner, number;
	public EntityID(int spawner, int number) { this.spawner = spawner; this.number = number; }
}

public class World
{
	public RainWorldGame game { get; }
	public string name;
	public Region region;
	public RainCycle rainCycle = new RainCycle();
	public List<AbstractRoom> abstractRooms = new List<AbstractRoom>();

	public World(RainWorldGame game, string name)
	{
		this.game = game;
		this.name = name;
		region = new Region(name);
	}

	public AbstractRoom GetAbstractRoom(string name) => abstractRooms.FirstOrDefault(r => r.name == name);
}

public class Region
{
	public string name;
	public Region(string name) { this.name = name; }
}

public class RainCycle
{
	public int timer;
	public int cycleLength = 24000;
}

public class AbstractRoom
{
	public string name;
	public int index;
	public World world;
	public bool gate, shelter, isAncientShelter;
	public Room realizedRoom;
	public List<AbstractWorldEntity> entities = new List<AbstractWorldEntity>();

	public AbstractRoom(string name, World world)
	{
		this.name = name;
		this.world = world;
		index = world.abstractRooms.Count;
		world.abstractRooms.Add(this);
	}

	public void AddEntity(AbstractWorldEntity ent)
	{
		entities.Add(ent);
		ent.pos.room = index;
	}
}

public class Room
{
	public RainWorldGame game;
	public World world;
	public AbstractRoom abstractRoom;
	public List<PhysicalObject>[] physicalObjects = { new List<PhysicalObject>(), new List<PhysicalObject>(), new List<PhysicalObject>() };
	public List<UpdatableAndDeletable> updateList = new List<UpdatableAndDeletable>();
	public List<SoundID> soundsPlayed = new List<SoundID>();
	public bool readyForAI = true;
	public float gravity = 1f;
	public AImap aimap = new AImap();
	public ShortcutData[] shortcuts = { new ShortcutData(new IntVector2(0, 0)), new ShortcutData(new IntVector2(28, 33)) };

	public Room(RainWorldGame game, World world, AbstractRoom abstractRoom)
	{
		this.game = game;
		this.world = world;
		this.abstractRoom = abstractRoom;
		abstractRoom.realizedRoom = this;
	}

	public List<Player> PlayersInRoom => updateList.OfType<Player>().ToList();

	public void AddObject(UpdatableAndDeletable obj)
	{
		updateList.Add(obj);
		obj.room = this;
		if (obj is PhysicalObject physicalObject)
		{
			// Here every physical object lands in list 1, while the game files it under the
			// object's own collision layer.
			physicalObjects[1].Add(physicalObject);
		}
	}

	/// <summary>
	/// Sounds are only recorded in soundsPlayed here; the game plays them.
	/// </summary>
	public void PlaySound(SoundID soundId, BodyChunk chunk) => soundsPlayed.Add(soundId);
	public void PlaySound(SoundID soundId, BodyChunk chunk, bool loop, float vol, float pitch) => soundsPlayed.Add(soundId);
	public void PlaySound(SoundID soundId, float pan, float vol, float pitch) => soundsPlayed.Add(soundId);
	public void ScreenMovement(Vector2? pos, Vector2 bump, float shake) { }
	/// <summary>
	/// This is always true here; the game checks the tiles between the two points.
	/// </summary>
	public bool VisualContact(Vector2 a, Vector2 b) => true;
	public IntVector2 GetTilePosition(Vector2 pos) => new IntVector2((int)(pos.x / 20f), (int)(pos.y / 20f));
	public Vector2 MiddleOfTile(int x, int y) => new Vector2(x * 20f + 10f, y * 20f + 10f);
	public WorldCoordinate GetWorldCoordinate(Vector2 pos) => new WorldCoordinate(abstractRoom.index, (int)(pos.x / 20f), (int)(pos.y / 20f), -1);
	public WorldCoordinate ToWorldCoordinate(Vector2 pos) => GetWorldCoordinate(pos);
	public ShortcutData ShortcutLeadingToNode(int node) => shortcuts[node];
}

public class AImap
{
	public AItile getAItile(Vector2 pos) => new AItile();
}

public class AItile
{
	public bool narrowSpace;
}

public struct ShortcutData
{
	public IntVector2 StartTile;
	public ShortcutData(IntVector2 startTile) { StartTile = startTile; }
}

public struct RoomPalette
{
	public Color fogColor;
}

public class RoomCamera
{
	public RainWorldGame game;
	public AbstractCreature followAbstractCreature;
	public HUD.HUD hud;
	public RoomPalette currentPalette = new RoomPalette { fogColor = Color.gray };

	public RoomCamera(RainWorldGame game, int cameraNumber)
	{
		this.game = game;
	}

	// Made when a graphics module enters the camera: it builds the sprites and colours them.
	public class SpriteLeaser
	{
		public FSprite[] sprites;

		public SpriteLeaser(GraphicsModule obj, RoomCamera rCam)
		{
			obj.InitiateSprites(this, rCam);
			obj.ApplyPalette(this, rCam, rCam.currentPalette);
		}
	}
}

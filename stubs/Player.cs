// Stand-in for the game's own slugcat classes: SlugcatStats with its class names and base stats,
// Player, and PlayerGraphics with its sprites (plain state, the least each method says).
using System.Linq;
using MoreSlugcats;
using RWCustom;
using UnityEngine;

/// <summary>
/// Imitates the game's slugcat stats, player and player graphics as plain state. Nearly every
/// public method hands a default body to the hook runner, so a plugin's hooks wrap that default.
/// SlugcatStats fills its factors from the class name in Init. Player picks its stats from the
/// session. PlayerGraphics sizes its sprite array by class and reaches the player through its
/// owner.
/// </summary>
public class SlugcatStats
{
	public Name name;
	public bool malnourished;
	public float lungsFac = 1f, runspeedFac = 1f, poleClimbSpeedFac = 1f, corridorClimbSpeedFac = 1f;
	public float bodyWeightFac = 1f, generalVisibilityBonus, visualStealthInSneakMode = 0.5f, loudnessFac = 1f;
	public int throwingSkill = 1;

	public SlugcatStats(Name slugcat, bool malnourished)
	{
		On.SlugcatStats.ctorHooks.Run((self, s, m) => self.Init(s, m))(this, slugcat, malnourished);
	}

	// The classes' base stats, as the plugin restores them.
	private void Init(Name slugcat, bool malnourished)
	{
		name = slugcat;
		this.malnourished = malnourished;
		lungsFac = slugcat == Name.Yellow ? (MMF.cfgMonkBreathTime.Value ? 0.8f : 1.2f)
			: slugcat == MoreSlugcatsEnums.SlugcatStatsName.Rivulet ? 0.15f : 1f;
		if (slugcat == Name.Red || slugcat == MoreSlugcatsEnums.SlugcatStatsName.Artificer || slugcat == MoreSlugcatsEnums.SlugcatStatsName.Spear)
		{
			runspeedFac = 1.2f;
			poleClimbSpeedFac = 1.25f;
			corridorClimbSpeedFac = 1.2f;
			throwingSkill = 2;
		}
		else if (slugcat == MoreSlugcatsEnums.SlugcatStatsName.Gourmand)
		{
			poleClimbSpeedFac = 0.8f;
			corridorClimbSpeedFac = 0.86f;
		}
		else if (slugcat == MoreSlugcatsEnums.SlugcatStatsName.Slugpup)
		{
			runspeedFac = poleClimbSpeedFac = corridorClimbSpeedFac = 0.8f;
		}
		if (malnourished)
		{
			bool gourmand = slugcat == MoreSlugcatsEnums.SlugcatStatsName.Gourmand;
			runspeedFac = 0.875f;
			poleClimbSpeedFac = gourmand ? 0.75f : 0.8f;
			corridorClimbSpeedFac = gourmand ? 0.81f : 0.86f;
		}
	}

	public static bool HiddenOrUnplayableSlugcat(Name i) => On.SlugcatStats.HiddenOrUnplayableSlugcatHooks.Run(c =>
		c == Name.Night || c == MoreSlugcatsEnums.SlugcatStatsName.Sofanthiel || c == MoreSlugcatsEnums.SlugcatStatsName.Slugpup)(i);

	/// <summary>
	/// This gives the raw enum value, such as White, unlike the game, which gives the class's
	/// display name.
	/// </summary>
	public static string getSlugcatName(Name i) => On.SlugcatStats.getSlugcatNameHooks.Run(c => c.value)(i);

	public static bool SlugcatCanMaul(Name slugcatNum) => On.SlugcatStats.SlugcatCanMaulHooks.Run(c =>
		c == MoreSlugcatsEnums.SlugcatStatsName.Artificer || c == MoreSlugcatsEnums.SlugcatStatsName.Gourmand)(slugcatNum);

	public static bool SlugcatUnlocked(Name i, RainWorld rainWorld) => !rainWorld.progression.lockedSlugcats.Contains(i);

	// The classes in their fixed order: the game's four, then the More Slugcats ones.
	public class Name : ExtEnum<Name>
	{
		public static readonly Name White = new Name("White", true);
		public static readonly Name Yellow = new Name("Yellow", true);
		public static readonly Name Red = new Name("Red", true);
		public static readonly Name Night = new Name("Night", true);

		static Name()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(MoreSlugcatsEnums.SlugcatStatsName).TypeHandle);
		}

		public Name(string value, bool register = false) : base(value, register) { }

		public static Name ArenaColor(int playerIndex) => new[] { White, Yellow, Red, Night }[playerIndex];
	}
}

public interface IOwnAHUD { }

public class Player : Creature, IOwnAHUD
{
	public PlayerState playerState;
	public SlugcatStats.Name SlugCatClass;
	public SlugcatStats npcStats;
	public object AI;
	public object controller;
	public InputPackage[] input = new InputPackage[10];
	public BodyModeIndex bodyMode = BodyModeIndex.Default;
	public AnimationIndex animation = AnimationIndex.None;
	public Tongue tongue;
	public SpearOnBack spearOnBack;
	public AbstractPhysicalObject objectInStomach;
	public bool Malnourished, DreamState, standing = true, corridorDrop, submerged, monkAscension;
	public bool forceBurst, killPressed, godRecharging, wormCutsceneLockon, hideGodPips;
	public int sleepCounter, flipDirection = 1, touchedNoInputCounter, canJump, wantToJump, eatMeat;
	public int gourmandAttackNegateTime, cantBeGrabbedCounter, forceSleepCounter, timeSinceInCorridorMode = 100;
	public int voidSceneTimer, karmaCharging, rollDirection, showKarmaFoodRainTime;
	/// <summary>
	/// Here this is a fixed 7 for every class. In the game, stomach size comes from the class's
	/// stats, so AddFood caps every class at 7 in this stub.
	/// </summary>
	public int MaxFoodInStomach = 7;
	public float sleepCurlUp, pyroJumpCooldown, godTimer, maxGodTime = 400f, godDeactiveTimer, godWarmup;
	public float burstX, burstY, burstVelX, burstVelY, killFac, lastKillFac, killWait, lastKillWait;
	public Vector2 wormCutsceneTarget;

	public Player(AbstractCreature abstractCreature, World world) : base(abstractCreature, world, 2)
	{
		playerState = abstractCreature.state as PlayerState;
		SlugCatClass = isNPC ? MoreSlugcatsEnums.SlugcatStatsName.Slugpup : playerState.slugcatCharacter;
		if (isSlugpup)
		{
			npcStats = new SlugcatStats(MoreSlugcatsEnums.SlugcatStatsName.Slugpup, false);
		}
		if (SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Saint)
		{
			tongue = new Tongue(this, 0);
		}
		godTimer = maxGodTime;
		On.Player.ctorHooks.Run((self, a, w) => self.orig_ctor(a, w))(this, abstractCreature, world);
	}

	// An Artificer starts a story session with no karma.
	private void orig_ctor(AbstractCreature abstractCreature, World world)
	{
		if (SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Artificer && abstractCreature.world.game.session is StoryGameSession)
		{
			(this.abstractCreature.world.game.session as StoryGameSession).saveState.deathPersistentSaveData.karma = 0;
			(this.abstractCreature.world.game.session as StoryGameSession).saveState.deathPersistentSaveData.karmaCap = 0;
		}
	}

	public bool isNPC => abstractCreature.creatureTemplate.type == MoreSlugcatsEnums.CreatureTemplateType.SlugNPC;
	public bool isSlugpup => SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Slugpup;
	public bool Sleeping => sleepCounter != 0;
	public int FoodInStomach => playerState.foodInStomach;
	public int Karma => (abstractCreature.world.game.session as StoryGameSession)?.saveState.deathPersistentSaveData.karma ?? 0;
	public int KarmaCap => (abstractCreature.world.game.session as StoryGameSession)?.saveState.deathPersistentSaveData.karmaCap ?? 0;

	// A pup has its own stats; a player has its arena or co-op stats where the session has them.
	public SlugcatStats slugcatStats => HookGen.Get(this, nameof(slugcatStats), self => self.isSlugpup ? self.npcStats
		: (self.abstractCreature.world.game.session as ArenaGameSession)?.characterStats_Mplayer[self.playerState.playerNumber]
		?? (self.abstractCreature.world.game.session as StoryGameSession)?.characterStatsJollyplayer?[self.playerState.playerNumber]
		?? self.abstractCreature.world.game.session.characterStats);

	public bool isRivulet => HookGen.Get(this, nameof(isRivulet), self => self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Rivulet);

	public bool PainJumps => HookGen.Get(this, nameof(PainJumps), self => self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Sofanthiel);

	public override void Update(bool eu) => On.Player.UpdateHooks.Run((self, e) => { })(this, eu);

	public void SuperHardSetPosition(Vector2 pos)
	{
		foreach (BodyChunk chunk in bodyChunks)
		{
			chunk.pos = chunk.lastPos = pos;
		}
	}

	public void AddFood(int add) => playerState.foodInStomach = Mathf.Min(playerState.foodInStomach + add, MaxFoodInStomach);

	public void SubtractFood(int sub) => playerState.foodInStomach = Mathf.Max(playerState.foodInStomach - sub, 0);

	public void AddQuarterFood()
	{
		if (++playerState.quarterFoodPoints >= 4)
		{
			playerState.quarterFoodPoints -= 4;
			AddFood(1);
		}
	}

	public void Regurgitate()
	{
		objectInStomach.pos = abstractCreature.pos;
		abstractCreature.Room.AddEntity(objectInStomach);
		objectInStomach = null;
	}

	public void ActivateAscension() => monkAscension = true;

	public void DeactivateAscension() => monkAscension = false;

	public bool SaintTongueCheck() => On.Player.SaintTongueCheckHooks.Run(self =>
		self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Saint && self.tongue != null && self.tongue.mode == Tongue.Mode.Retracted)(this);

	// Red, Gourmand, Artificer and Inv eat the meat of dead creatures.
	public bool CanEatMeat(Creature crit) => On.Player.CanEatMeatHooks.Run((self, c) => c.dead && !(c is IPlayerEdible) && !(c is Player)
		&& (self.SlugCatClass == SlugcatStats.Name.Red || self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Gourmand
		|| self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Artificer || self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Sofanthiel))(this, crit);

	// Each bite (every 15 updates past 40) takes a piece of meat and gives a full pip.
	public void EatMeatUpdate(int graspIndex) => On.Player.EatMeatUpdateHooks.Run((self, g) =>
	{
		self.eatMeat++;
		Creature crit = self.grasps[g].grabbed as Creature;
		if (self.eatMeat > 40 && self.eatMeat % 15 == 3 && crit.State.meatLeft > 0)
		{
			crit.State.meatLeft--;
			self.AddFood(1);
		}
	})(this, graspIndex);

	public bool SlugSlamConditions(PhysicalObject otherObject) => On.Player.SlugSlamConditionsHooks.Run((self, o) =>
		self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Gourmand)(this, otherObject);

	public void ClassMechanicsSaint() => On.Player.ClassMechanicsSaintHooks.Run(self => { })(this);

	public void ClassMechanicsArtificer() => On.Player.ClassMechanicsArtificerHooks.Run(self => self.orig_ClassMechanicsArtificer())(this);

	private void orig_ClassMechanicsArtificer()
	{
		if (pyroJumpCooldown > 0f)
		{
			pyroJumpCooldown -= 1f;
		}
	}

	public void ThrownSpear(Spear spear) => On.Player.ThrownSpearHooks.Run((self, s) => s.spearDamageBonus = 1f)(this, spear);

	public ObjectGrabability Grabability(PhysicalObject obj) => On.Player.GrababilityHooks.Run((self, o) =>
		o is Weapon ? ObjectGrabability.BigOneHand : ObjectGrabability.OneHand)(this, obj);

	public AbstractPhysicalObject.AbstractObjectType CraftingResults() => On.Player.CraftingResultsHooks.Run(self =>
		GourmandCombos.CraftingResults_ObjectData(self.grasps[0], self.grasps[1],
		self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Gourmand))(this);

	public bool GraspsCanBeCrafted() => On.Player.GraspsCanBeCraftedHooks.Run(self =>
		(self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Artificer || self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Gourmand)
		&& self.CraftingResults() != null)(this);

	public override void Collide(PhysicalObject otherObject, int myChunk, int otherChunk)
		=> On.Player.CollideHooks.Run((self, o, m, c) => { })(this, otherObject, myChunk, otherChunk);

	public struct InputPackage
	{
		public int x, y;
		public bool jmp, pckp, thrw;
	}

	public enum ObjectGrabability { CantGrab, OneHand, BigOneHand, TwoHands, Drag }

	public class BodyModeIndex : ExtEnum<BodyModeIndex>
	{
		public static readonly BodyModeIndex Default = new BodyModeIndex("Default", true);
		public static readonly BodyModeIndex Crawl = new BodyModeIndex("Crawl", true);
		public static readonly BodyModeIndex CorridorClimb = new BodyModeIndex("CorridorClimb", true);
		public static readonly BodyModeIndex ClimbIntoShortCut = new BodyModeIndex("ClimbIntoShortCut", true);
		public static readonly BodyModeIndex WallClimb = new BodyModeIndex("WallClimb", true);
		public static readonly BodyModeIndex Swimming = new BodyModeIndex("Swimming", true);
		public BodyModeIndex(string value, bool register = false) : base(value, register) { }
	}

	public class AnimationIndex : ExtEnum<AnimationIndex>
	{
		public static readonly AnimationIndex None = new AnimationIndex("None", true);
		public static readonly AnimationIndex VineGrab = new AnimationIndex("VineGrab", true);
		public static readonly AnimationIndex ZeroGPoleGrab = new AnimationIndex("ZeroGPoleGrab", true);
		public static readonly AnimationIndex ZeroGSwim = new AnimationIndex("ZeroGSwim", true);
		public static readonly AnimationIndex ClimbOnBeam = new AnimationIndex("ClimbOnBeam", true);
		public static readonly AnimationIndex GetUpOnBeam = new AnimationIndex("GetUpOnBeam", true);
		public static readonly AnimationIndex HangFromBeam = new AnimationIndex("HangFromBeam", true);
		public static readonly AnimationIndex BeamTip = new AnimationIndex("BeamTip", true);
		public static readonly AnimationIndex AntlerClimb = new AnimationIndex("AntlerClimb", true);
		public static readonly AnimationIndex BellySlide = new AnimationIndex("BellySlide", true);
		public static readonly AnimationIndex CorridorTurn = new AnimationIndex("CorridorTurn", true);
		public static readonly AnimationIndex CrawlTurn = new AnimationIndex("CrawlTurn", true);
		public static readonly AnimationIndex Roll = new AnimationIndex("Roll", true);
		public AnimationIndex(string value, bool register = false) : base(value, register) { }
	}

	public class SpearOnBack
	{
		public Player owner;
		public SpearOnBack(Player owner) { this.owner = owner; }
	}

	// The grappling tongue: its rope runs from the body (position 0) to the tip (the last position).
	public class Tongue
	{
		public Player player;
		public Mode mode = Mode.Retracted;
		public Rope rope = new Rope();

		public Tongue(Player player, int tongueNum) { this.player = player; }

		public bool Attached => mode == Mode.AttachedToTerrain;
		public bool Free => mode == Mode.ShootingOut;
		public void Release() => mode = Mode.Retracted;

		/// <summary>
		/// The dir argument is ignored and only the mode changes. The game's tongue flies off along
		/// dir.
		/// </summary>
		public void Shoot(Vector2 dir) => mode = Mode.ShootingOut;

		public class Mode : ExtEnum<Mode>
		{
			public static readonly Mode Retracted = new Mode("Retracted", true);
			public static readonly Mode ShootingOut = new Mode("ShootingOut", true);
			public static readonly Mode AttachedToTerrain = new Mode("AttachedToTerrain", true);
			public Mode(string value, bool register = false) : base(value, register) { }
		}
	}
}

public class Rope
{
	public System.Collections.Generic.List<Vector2> positions = new System.Collections.Generic.List<Vector2>();
	public int TotalPositions => positions.Count;
	public Vector2 GetPosition(int index) => positions[index];
}

public class GraphicsModule
{
	public PhysicalObject owner;

	public GraphicsModule(PhysicalObject owner, bool internalContainers) { this.owner = owner; }

	public virtual void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam) { }
	public virtual void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) { }

	public virtual void AddToContainer(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContainer) { }
}

public class PlayerGraphics : GraphicsModule
{
	public static Color[] customColors;
	public bool useJollyColor;
	public float malnourished, lastStretch, stretch, darkenFactor;
	public float rubberMouseX, rubberMouseY, rubberMarkX, rubberMarkY, rubberRadius, rubberAlphaEmblem, rubberAlphaPips;
	public int numGodPips = 12;
	public int tentaclesVisible;
	public Tentacle[] tentacles;
	public SpriteGroup gills, tailSpecks;
	public CosmeticPearl bodyPearl;
	public RopeSegment[] ropeSegments;

	public PlayerGraphics(PhysicalObject ow) : base(ow, false)
	{
		On.PlayerGraphics.ctorHooks.Run((self, o) => self.Init())(this, ow);
	}

	private void Init()
	{
		useJollyColor = ModManager.CoopAvailable && Custom.rainWorld.options.jollyColorMode != Options.JollyColorMode.DEFAULT;
		malnourished = player.Malnourished ? 1f : 0f;
		if (player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Saint)
		{
			tentacles = new[] { new Tentacle(), new Tentacle(), new Tentacle(), new Tentacle() };
		}
		if (player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Rivulet)
		{
			gills = new SpriteGroup(6);
		}
		if (player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Spear)
		{
			tailSpecks = new SpriteGroup(5);
			bodyPearl = new CosmeticPearl(this, 13 + tailSpecks.numberOfSprites);
		}
	}

	public Player player => owner as Player;
	public SlugcatStats.Name CharacterForColor => player.SlugCatClass;
	public float RopeStretchFac => Mathf.InverseLerp(0f, 200f, Vector2.Distance(player.mainBodyChunk.pos, ropeSegments[0].pos));

	/// <summary>
	/// Hue is spread by the name's registration index here (an index of 3 gives hue 0.25), unlike
	/// the game, where each class has its own fixed color.
	/// </summary>
	public static Color SlugcatColor(SlugcatStats.Name i) => Custom.HSL2RGB(i.Index / 12f, 0.7f, 0.6f);
	public static Color JollyColor(int playerNumber, int colorIndex) => colorIndex == 1 ? new Color(0.1f, 0.1f, 0.1f) : Custom.HSL2RGB(playerNumber / 4f, 1f, 0.5f);
	public static bool CustomColorsEnabled() => customColors != null;
	public static Color CustomColorSafety(int staticColorIndex) => customColors[staticColorIndex];

	public Color HypothermiaColorBlend(Color color) => Color.Lerp(color, new Color(0.6f, 0.8f, 1f), 0.3f * player.Hypothermia);

	public override void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
		=> On.PlayerGraphics.InitiateSpritesHooks.Run((self, s, c) => self.orig_InitiateSprites(s, c))(this, sLeaser, rCam);

	// Sizes the sprites for the class and leaves no slot empty.
	private void orig_InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
	{
		// Slot 0 is the body and every other slot is a plain white sprite. The game gives each
		// slot its own element.
		sLeaser.sprites = new FSprite[SpriteCount()];
		sLeaser.sprites[0] = new FSprite("BodyA", true);
		for (int i = 1; i < sLeaser.sprites.Length; i++)
		{
			sLeaser.sprites[i] = new FSprite("Futile_White", true);
		}
		this.AddToContainer(sLeaser, rCam, null);
	}

	private int SpriteCount()
	{
		if (player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Rivulet)
		{
			return 13 + gills.numberOfSprites;
		}
		if (player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Saint)
		{
			return 17 + numGodPips + tentacles.Length * 2;
		}
		if (player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Spear)
		{
			return 13 + tailSpecks.numberOfSprites + bodyPearl.numberOfSprites;
		}
		return player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Artificer && !player.DreamState ? 14 : 13;
	}

	public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
		=> On.PlayerGraphics.ApplyPaletteHooks.Run((self, s, c, p) =>
		{
			// The palette argument is ignored, and the whole body takes one color with only slot 9
			// set apart. The game colors each part separately and blends in the room palette.
			Color body = self.useJollyColor ? JollyColor(self.player.playerState.playerNumber, 0) : SlugcatColor(self.CharacterForColor);
			foreach (FSprite sprite in s.sprites)
			{
				sprite.color = body;
			}
			s.sprites[9].color = self.useJollyColor ? JollyColor(self.player.playerState.playerNumber, 1) : Color.black;
		})(this, sLeaser, rCam, palette);

	public void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
		=> On.PlayerGraphics.DrawSpritesHooks.Run((self, s, c, t, cam) =>
		{
			foreach (FSprite sprite in s.sprites)
			{
				// Every sprite is placed at the main body chunk's position minus the camera
				// offset, and timeStacker is ignored. The game places each sprite at its own body
				// part and interpolates between frames.
				sprite.x = self.player.mainBodyChunk.pos.x - cam.x;
				sprite.y = self.player.mainBodyChunk.pos.y - cam.y;
			}
		})(this, sLeaser, rCam, timeStacker, camPos);

	public void Reset() => On.PlayerGraphics.ResetHooks.Run(self => { })(this);

	public void MSCUpdate() => On.PlayerGraphics.MSCUpdateHooks.Run(self => { })(this);

	// Places the rope segment at that fraction of the rope's length.
	public void AlignRope(float fraction, Vector2 pos)
	{
		RopeSegment segment = ropeSegments[Mathf.Clamp((int)(fraction * (ropeSegments.Length - 1) + 0.5f), 0, ropeSegments.Length - 1)];
		segment.pos = pos;
		segment.claimedForBend = true;
	}

	public void ConnectRopeSegments(int a, int b)
	{
		if (!ropeSegments[a].claimedForBend)
		{
			ropeSegments[a].pos = Vector2.Lerp(ropeSegments[a].pos, ropeSegments[b].pos, 0.5f);
		}
	}

	public class SpriteGroup
	{
		public int numberOfSprites;
		public SpriteGroup(int numberOfSprites) { this.numberOfSprites = numberOfSprites; }
	}

	public class Tentacle
	{
		public Vector2 pos;
		public void Reset(Vector2 resetPos) => pos = resetPos;
	}

	public class RopeSegment
	{
		public int index;
		public PlayerGraphics pGraphics;
		public Vector2 pos, lastPos, vel;
		public bool claimedForBend;

		public RopeSegment(int index, PlayerGraphics pGraphics)
		{
			this.index = index;
			this.pGraphics = pGraphics;
		}

		public void Update()
		{
			lastPos = pos;
			pos += vel;
		}
	}

	// The pearl worn on the body: a pearl and its highlight, drawn from startSprite on.
	public class CosmeticPearl
	{
		public PlayerGraphics pGraphics;
		public int startSprite;
		public int numberOfSprites = 2;
		public Vector2 pos;

		public CosmeticPearl(PlayerGraphics pGraphics, int startSprite)
		{
			this.pGraphics = pGraphics;
			this.startSprite = startSprite;
		}

		public void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
		{
			sLeaser.sprites[startSprite] = new FSprite("Pearl", true);
			sLeaser.sprites[startSprite + 1] = new FSprite("PearlHighlight", true);
		}

		public void Update() => pos = pGraphics.player.mainBodyChunk.pos;
	}
}

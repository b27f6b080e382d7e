/*
 * Checks events in Saint's and Spearmaster's campaigns when they are played by other classes.
 * Covered are the Saint intro script with a non-Saint first player, the rope tongue and its
 * colours, ascension near temple guards or in the final room, the void sea ending, and
 * Spearmaster's oracle meeting, which hands over the pearl and pushes partners out. Sprites and
 * Hud attach fresh graphics or a single-player HUD to a player on the first camera, and sprite
 * assertions count offsets from the end of the sprite array.
 */
using System.Linq;
using MoreSlugcats;
using UnityEngine;
using Xunit;

namespace UnshackledCoop.Tests;

public class SaintAndSpearTests
{
	private static readonly SlugcatStats.Name Saint = MoreSlugcatsEnums.SlugcatStatsName.Saint;
	private static readonly SlugcatStats.Name White = SlugcatStats.Name.White;

	/// <summary>
	/// A fresh PlayerGraphics replaces any earlier module, so each call reads sprite counts and
	/// rope or pearl state from a new module.
	/// </summary>
	private static RoomCamera.SpriteLeaser Sprites(Game g, Player p)
	{
		p.graphicsModule = new PlayerGraphics(p);
		return new RoomCamera.SpriteLeaser(p.graphicsModule, g.game.cameras[0]);
	}

	private static HUD.HUD Hud(Game g, Player p)
	{
		HUD.HUD hud = new HUD.HUD(p, RWCustom.Custom.rainWorld);
		hud.InitSinglePlayerHud(g.game.cameras[0]);
		return hud;
	}

	[Fact]
	public void SaintsIntroPutsANonSaintFirstPlayerToSleepUntilItReachesANewRoom()
	{
		Host.Start();
		Game g = Game.Story(Saint, "SI", "SI_SAINTINTRO");
		Player first = g.AddPlayer(White);
		Player partner = g.AddPlayer(SlugcatStats.Name.Red);
		HUD.HUD hud = Hud(g, first);
		RoomCamera cam = g.game.cameras[0];
		cam.followAbstractCreature = partner.abstractCreature;
		g.game.rainWorld.progression.miscProgressionData.saintStomachRolloverObject = "0<oA>WaterNut<oA>0";
		partner.Hypothermia = 0.5f;
		MSCRoomSpecificScript.SI_SAINTINTRO_tut intro = new MSCRoomSpecificScript.SI_SAINTINTRO_tut(g.room);
		// One Update with a non-Saint first player does several things. The camera switches from
		// the partner to player one, a water nut is placed in its stomach, it falls asleep, the
		// rain timer passes the cycle length, and the partner's hypothermia drops from 0.5 to
		// 0.15.
		intro.Update(false);
		Assert.Same(first.abstractCreature, cam.followAbstractCreature);
		Assert.Equal(AbstractPhysicalObject.AbstractObjectType.WaterNut, first.objectInStomach.type);
		Assert.True(first.Sleeping);
		Assert.True(g.world.rainCycle.timer > g.world.rainCycle.cycleLength);
		Assert.Equal(0.15f, partner.Hypothermia);
		// Moving player one's abstract creature into another room lets the next Update end the
		// script. It shows the hypothermia tutorial with one prompt message and puts a dead
		// scavenger and a lantern in the new room.
		Room next = new Room(g.game, g.world, new AbstractRoom("SI_B01", g.world));
		next.abstractRoom.AddEntity(first.abstractCreature);
		intro.Update(false);
		Assert.True(intro.slatedForDeletion && hud.HypoMeter.tutorialShown);
		Assert.Single(hud.textPrompt.messages);
		Assert.Contains(next.updateList, o => o is Scavenger s && s.dead);
		Assert.Contains(next.updateList, o => (o as PhysicalObject)?.abstractPhysicalObject.type == AbstractPhysicalObject.AbstractObjectType.Lantern);
	}

	[Fact]
	public void SaintsIntroWithASaintFirstPlayerIsTheGames()
	{
		Host.Start();
		Game g = Game.Story(Saint, "SI", "SI_SAINTINTRO");
		Player saint = g.AddPlayer(Saint);
		g.game.cameras[0].followAbstractCreature = saint.abstractCreature;
		g.game.rainWorld.progression.miscProgressionData.saintStomachRolloverObject = "0<oA>WaterNut<oA>0";
		MSCRoomSpecificScript.SI_SAINTINTRO_tut intro = new MSCRoomSpecificScript.SI_SAINTINTRO_tut(g.room);
		// With a Saint first player, the script only advances its counter to 1, leaves the stomach
		// empty and keeps the Saint awake.
		intro.Update(false);
		Assert.Equal(1, intro.counter);
		Assert.False(intro.setStomach || saint.Sleeping);
		Assert.Null(saint.objectInStomach);
	}

	[Fact]
	public void ANonSaintInSaintsRegionsFiresATongueDrawnAsARope()
	{
		Host.Start().AllTongueSaintEx.Value = true;
		Game g = Game.Story(Saint, "UG");
		Player p = g.AddPlayer(White);
		Assert.True(p.SaintTongueCheck());
		p.input[0].jmp = true;
		p.ClassMechanicsSaint();
		Assert.True(p.tongue.Free);
		Vector2 tip = new Vector2(300f, 400f);
		// The rope holds the body position first, then the tip. Reset first stacks all segments on
		// the body. After MSCUpdate and drawing, the 20 segments run the other way, with index 0
		// at the tip and index 19 at the body.
		p.tongue.rope.positions.AddRange(new[] { p.mainBodyChunk.pos, tip });
		RoomCamera.SpriteLeaser s = Sprites(g, p);
		PlayerGraphics pg = (PlayerGraphics)p.graphicsModule;
		pg.Reset();
		Assert.All(pg.ropeSegments, r => Assert.Equal(p.mainBodyChunk.pos, r.pos));
		pg.MSCUpdate();
		pg.DrawSprites(s, g.game.cameras[0], 1f, Vector2.zero);
		Assert.Equal(20, pg.ropeSegments.Length);
		Assert.Equal(tip, pg.ropeSegments[0].pos);
		Assert.Equal(p.mainBodyChunk.pos, pg.ropeSegments[19].pos);
		TriangleMesh rope = Assert.IsType<TriangleMesh>(s.sprites[s.sprites.Length - 2]);
		Assert.True(rope.isVisible);
		// The rope is the second-to-last sprite, and releasing the tongue hides it on the next
		// draw.
		p.tongue.Release();
		pg.DrawSprites(s, g.game.cameras[0], 1f, Vector2.zero);
		Assert.False(rope.isVisible);
	}

	[Fact]
	public void TheRopeTakesAJollyColourAsACustomOneAsHueSaturationAndLightness()
	{
		Color[] RopeColours(bool jolly)
		{
			Host.Start().AllTongueSaintEx.Value = true;
			if (jolly)
			{
				RWCustom.Custom.rainWorld.options.jollyColorMode = Options.JollyColorMode.AUTO;
			}
			else
			{
				// The third slot of the custom colour array holds JollyColor(0, 2). AUTO jolly
				// mode must give the same vertex colours, and the middle vertex, at index Length /
				// 2, must be strongly red and low in blue.
				PlayerGraphics.customColors = new[] { Color.white, Color.black, PlayerGraphics.JollyColor(0, 2) };
			}
			Game g = Game.Story(Saint, "CL");
			RoomCamera.SpriteLeaser s = Sprites(g, g.AddPlayer(White));
			return ((TriangleMesh)s.sprites[s.sprites.Length - 2]).verticeColors;
		}
		Color[] jollyRope = RopeColours(true);
		Assert.Equal(RopeColours(false), jollyRope);
		Color middle = jollyRope[jollyRope.Length / 2];
		Assert.True(middle.r > 0.8f && middle.b < 0.4f, middle.ToString());
	}

	[Theory]
	[InlineData("Saint", "HR")]
	[InlineData("White", "SU")]
	public void NoPluginTongueForASaintOrOutsideUgClAndHr(string slugcat, string region)
	{
		Host.Start().AllTongueSaintEx.Value = true;
		Game g = Game.Story(Saint, region);
		Player p = g.AddPlayer(new SlugcatStats.Name(slugcat));
		// A Saint in HR keeps its own tongue and tongue check, and a White in SU gets neither. In
		// both cases no rope segments or mesh are drawn.
		bool saint = p.SlugCatClass == Saint;
		Assert.Equal(saint, p.SaintTongueCheck());
		Assert.Equal(saint, p.tongue != null);
		RoomCamera.SpriteLeaser s = Sprites(g, p);
		Assert.Null(((PlayerGraphics)p.graphicsModule).ropeSegments);
		Assert.DoesNotContain(s.sprites, x => x is TriangleMesh);
	}

	[Fact]
	public void PlayerOneAscendsAmongGuardiansBurstsAndShowsItsGodPips()
	{
		Host.Start();
		Game g = Game.Story(Saint, "HR", "HR_C01");
		Player p = g.AddPlayer(White);
		// The guard is placed far off at (900, 900) while the scavenger stays near the player, so
		// the bursts must kill only the near creature.
		g.AddCreature(CreatureTemplate.Type.TempleGuard).mainBodyChunk.pos = new Vector2(900f, 900f);
		Creature near = g.AddCreature(CreatureTemplate.Type.Scavenger);
		HUD.HUD hud = Hud(g, p);
		p.wantToJump = 1;
		p.input[0].pckp = true;
		p.ClassMechanicsSaint();
		Assert.True(p.monkAscension);
		Assert.True(p.godTimer < p.maxGodTime);
		p.wantToJump = 0;
		p.input[0] = new Player.InputPackage { thrw = true };
		// Throw input repeats for up to 100 updates until the near scavenger dies. The guard,
		// added second to the room's update list, must survive.
		for (int i = 0; i < 100 && !near.dead; i++)
		{
			p.ClassMechanicsSaint();
		}
		Assert.True(near.dead);
		Assert.False(((Creature)g.room.updateList[1]).dead);
		Assert.Contains(SoundID.Firecracker_Bang, g.room.soundsPlayed);
		// A new jump ends ascension on the following update, after which godTimer refills above
		// the drained value.
		p.wantToJump = 1;
		p.ClassMechanicsSaint();
		float drained = p.godTimer;
		p.ClassMechanicsSaint();
		Assert.False(p.monkAscension);
		Assert.True(p.godTimer > drained);
		Assert.InRange(hud.textPrompt.messages.Count, 0, 1);
		// At half godTimer, the sprites 15, 14 and 13 from the end are a FlatLight, the guardEye
		// element and a full-scale sprite, and the second-to-last sprite has scale 0.
		p.godTimer = p.maxGodTime / 2f;
		RoomCamera.SpriteLeaser s = Sprites(g, p);
		((PlayerGraphics)p.graphicsModule).DrawSprites(s, g.game.cameras[0], 1f, Vector2.zero);
		int n = s.sprites.Length;
		Assert.Equal("guardEye", s.sprites[n - 14].element.name);
		Assert.Equal("FlatLight", s.sprites[n - 15].shader.name);
		Assert.Equal(1f, s.sprites[n - 13].scale);
		Assert.Equal(0f, s.sprites[n - 2].scale);
	}

	[Theory]
	[InlineData("HR_C01", true, true, false)]
	[InlineData("HR_C01", false, false, false)]
	[InlineData("HR_FINAL", false, true, false)]
	[InlineData("HR_FINAL", false, false, true)]
	public void PlayerOneAscendsWithGuardiansOrInTheFinalRoomAndNoSaintPlayer(string room, bool guard, bool saintPartner, bool ascends)
	{
		Host.Start();
		Game g = Game.Story(Saint, "HR", room);
		Player p = g.AddPlayer(White);
		// An unrealized second White is present in every case and does not stop ascension in the
		// final room.
		g.AddPlayer(White, realized: false);
		if (saintPartner)
		{
			g.AddPlayer(Saint);
		}
		if (guard)
		{
			g.AddCreature(CreatureTemplate.Type.TempleGuard);
		}
		Hud(g, p);
		p.wantToJump = 1;
		p.input[0].pckp = true;
		p.ClassMechanicsSaint();
		Assert.Equal(ascends, p.monkAscension);
		// Ascending adds 15 sprites, giving 28 instead of 13. Ascension happens in HR_FINAL when
		// there is no Saint player, while a Saint partner blocks it even beside a guard.
		Assert.Equal(ascends ? 28 : 13, Sprites(g, p).sprites.Length);
	}

	[Fact]
	public void SaintsEndingLetsANonSaintPlayerThrough()
	{
		Host.Start();
		Game g = Game.Story(Saint, "SB", "SB_L01");
		Player p = g.AddPlayer(White);
		p.graphicsModule = new PlayerGraphics(p);
		VoidSea.VoidSeaScene scene = new VoidSea.VoidSeaScene(g.room);
		scene.SaintEndUpdate();
		Assert.Equal(scene.saintEndPos, p.mainBodyChunk.pos);
	}

	[Fact]
	public void SpearmastersCampaignGivesPlayerOneThePearlAndPullsPartnersOut()
	{
		Host.Start();
		Game g = Game.Story(MoreSlugcatsEnums.SlugcatStatsName.Spear, "SS", "SS_AI");
		Player p = g.AddPlayer(White);
		Player partner = g.AddPlayer(SlugcatStats.Name.Red);
		Player other = g.AddPlayer(SlugcatStats.Name.Yellow);
		AbstractPhysicalObject nut = new AbstractPhysicalObject(g.world, AbstractPhysicalObject.AbstractObjectType.WaterNut, null, default, g.game.GetNewID());
		p.objectInStomach = nut;
		g.room.gravity = 0f;
		AbstractPhysicalObject ai = new AbstractPhysicalObject(g.world, AbstractPhysicalObject.AbstractObjectType.Creature, null, default, g.game.GetNewID());
		SSOracleBehavior owner = new SSOracleBehavior(new Oracle(ai, g.room), p) { action = MoreSlugcatsEnums.SSOracleBehaviorAction.MeetPurple_Init };
		SSOracleBehavior.SSOracleMeetPurple meet = new SSOracleBehavior.SSOracleMeetPurple(owner);
		// With a water nut swallowed, the Init update swaps it for a Spearmaster pearl and drops
		// the nut into the room's entities.
		meet.Update();
		Assert.Equal(MoreSlugcatsEnums.AbstractObjectType.Spearmasterpearl, p.objectInStomach.type);
		Assert.Contains(nut, g.room.abstractRoom.entities);
		owner.action = MoreSlugcatsEnums.SSOracleBehaviorAction.MeetPurple_getout;
		owner.inActionCounter = 150;
		// The Yellow player, placed at tile (28, 32), is sent into the shortcut to node 1. The Red
		// partner is only pushed up and right, and player one does not enter a shortcut.
		other.SuperHardSetPosition(g.room.MiddleOfTile(28, 32));
		meet.Update();
		Assert.True(partner.mainBodyChunk.vel.x > 0f && partner.mainBodyChunk.vel.y > 0f);
		Assert.Equal(g.room.ShortcutLeadingToNode(1).StartTile, other.enteringShortCut);
		Assert.Null(p.enteringShortCut);
		RoomCamera.SpriteLeaser s = Sprites(g, p);
		PlayerGraphics pg = (PlayerGraphics)p.graphicsModule;
		// Player one carries the body pearl. Its sprite uses the Pearl element and follows the
		// body after MSCUpdate, while a partner's new graphics get no pearl.
		Assert.Equal(15, s.sprites.Length);
		Assert.Equal("Pearl", s.sprites[pg.bodyPearl.startSprite].element.name);
		pg.MSCUpdate();
		Assert.Equal(p.mainBodyChunk.pos, pg.bodyPearl.pos);
		Assert.Null(new PlayerGraphics(partner).bodyPearl);
	}

	[Theory]
	[InlineData("Spear", false, false)]
	[InlineData("White", true, false)]
	[InlineData("White", false, true)]
	public void NoNewPearlForSpearmasterOrWhenOneIsInTheRoomOrSwallowed(string slugcat, bool inRoom, bool swallowed)
	{
		Host.Start();
		Game g = Game.Story(MoreSlugcatsEnums.SlugcatStatsName.Spear, "SS", "SS_AI");
		Player p = g.AddPlayer(new SlugcatStats.Name(slugcat));
		// One pearl is put in the room, swallowed, or neither. In every case the Init update
		// leaves the stomach as it was: a Spearmaster player gets no pearl, a pearl already in the
		// room blocks a new one, and a swallowed pearl stays.
		AbstractPhysicalObject pearl = new SpearMasterPearl.AbstractSpearMasterPearl(g.world, null, default, g.game.GetNewID(), -1, -1, null);
		if (inRoom)
		{
			g.room.AddObject(new SpearMasterPearl(pearl));
		}
		p.objectInStomach = swallowed ? pearl : null;
		AbstractPhysicalObject ai = new AbstractPhysicalObject(g.world, AbstractPhysicalObject.AbstractObjectType.Creature, null, default, g.game.GetNewID());
		new SSOracleBehavior.SSOracleMeetPurple(new SSOracleBehavior(new Oracle(ai, g.room), p)
			{ action = MoreSlugcatsEnums.SSOracleBehaviorAction.MeetPurple_Init }).Update();
		Assert.Equal(swallowed ? pearl : null, p.objectInStomach);
	}
}

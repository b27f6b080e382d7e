/*
 * Drives the plugin's story-campaign options through the game's own classes and checks the
 * results. Each test calls Host.Start to reset the options and held input, and turns on the one
 * option it checks before Game.Story builds the session. It then adds players and creatures and
 * asserts on stats, HUD, gates, save data and positions. Move and the two Tick helpers stand in
 * for a region gate and for frame updates, and Item realizes a loose object in the current room.
 * The tests share static state such as Custom.rainWorld and Input, and the assembly turns off
 * parallel runs.
 */
using System.Linq;
using MoreSlugcats;
using RWCustom;
using UnityEngine;
using Xunit;
using MS = MoreSlugcats.MSCRoomSpecificScript;
using N = MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName;

namespace UnshackledCoop.Tests;

public class CampaignTests
{
	private static readonly SlugcatStats.Name White = SlugcatStats.Name.White;

	// Moves the players into a fresh room of another region, as a gate does.
	private static void Move(Game g, string region, Player[] ps)
	{
		g.Enter(region, null);
		foreach (Player p in ps)
		{
			// Enter replaces g.world and g.room, so each player's abstract creature is re-pointed
			// at the new world and entered into both the new abstract room and the new realized
			// room.
			p.abstractCreature.world = g.world;
			g.room.abstractRoom.AddEntity(p.abstractCreature);
			g.room.AddObject(p);
		}
	}

	private static void Tick(Player[] ps, int n)
	{
		// Updates only the players, each in turn, n times; other objects in the room do not move.
		for (int i = 0; i < n; i++)
		{
			foreach (Player p in ps)
			{
				p.Update(false);
			}
		}
	}

	// Updates all that the room holds, as the game does each frame.
	private static void Tick(Room room, int n)
	{
		for (int i = 0; i < n; i++)
		{
			// The update list is copied with ToList first, so an object that adds to or removes
			// from the room during its Update does not change the list being walked.
			room.updateList.ToList().ForEach(u => u.Update(false));
		}
	}

	/// <summary>
	/// Realizes a new object of the given type with a default position and returns its realized
	/// body; GetNewID gives each object its own id.
	/// </summary>
	private static PhysicalObject Item(Game g, AbstractPhysicalObject.AbstractObjectType type)
	{
		AbstractPhysicalObject o = new AbstractPhysicalObject(g.world, type, null, default, g.game.GetNewID());
		g.room.abstractRoom.AddEntity(o);
		o.RealizeInRoom();
		return o.realizedObject;
	}

	[Fact]
	public void GourmandsFeastCountsWhatPartnersEat()
	{
		Host.Start();
		Game g = Game.Story(N.Gourmand);
		Player gourmand = g.AddPlayer(N.Gourmand);
		Player white = g.AddPlayer(White);
		new HUD.HUD(gourmand, Custom.rainWorld).InitSinglePlayerHud(g.game.cameras[0]);
		Assert.Single(g.game.cameras[0].hud.parts.OfType<GourmandMeter>());
		// The test expects a meal recorded for player 0, the Gourmand, to leave no Gourmand
		// tracker in the save, so the asserts below come only from player 1's record.
		new PlayerSessionRecord(0).AddEat(g.AddCreature(CreatureTemplate.Type.Scavenger, true));
		Assert.Null(g.Save.winState.GetTracker(MoreSlugcatsEnums.EndgameID.Gourmand, false));
		PlayerSessionRecord record = new PlayerSessionRecord(1);
		record.AddEat(g.AddCreature(CreatureTemplate.Type.Scavenger, true));
		// Two of the four meals are WaterNuts, yet the test expects four progress entries of 1 and
		// four discovery sounds, one for each recorded meal.
		record.AddEat(Item(g, AbstractPhysicalObject.AbstractObjectType.SLOracleSwarmer));
		record.AddEat(Item(g, AbstractPhysicalObject.AbstractObjectType.WaterNut));
		record.AddEat(Item(g, AbstractPhysicalObject.AbstractObjectType.WaterNut));
		WinState.GourFeastTracker tracker = (WinState.GourFeastTracker)g.Save.winState.GetTracker(MoreSlugcatsEnums.EndgameID.Gourmand, false);
		Assert.Equal(new[] { 1, 1, 1, 1 }, tracker.currentCycleProgress);
		Assert.Equal(4, g.room.soundsPlayed.Count(s => s == MoreSlugcatsEnums.MSCSoundID.Karma_Pitch_Discovery));
		// Only the eater, White, is expected to have its timer set to 300; the Gourmand's stays at
		// 0.
		Assert.Equal(300, white.showKarmaFoodRainTime);
		Assert.Equal(0, gourmand.showKarmaFoodRainTime);
	}

	[Theory]
	[InlineData("Yellow", true)]
	[InlineData("Red", false)]
	public void PlayerOneEatsMeatOnlyWhenNoPartnerCould(string partner, bool quarter)
	{
		Host.Start().NonGourmandEat.Value = true;
		Game g = Game.Story(N.Gourmand);
		Player p1 = g.AddPlayer(White);
		g.AddPlayer(White, realized: false);
		g.AddPlayer(new SlugcatStats.Name(partner));
		Creature meat = g.AddCreature(CreatureTemplate.Type.Scavenger, true);
		// With a Yellow partner p1 may eat the dead scavenger; with Red it may not. A living
		// scavenger is refused in both rows.
		Assert.Equal(quarter, p1.CanEatMeat(meat));
		Assert.False(p1.CanEatMeat(g.AddCreature(CreatureTemplate.Type.Scavenger)));
		p1.graphicsModule = new PlayerGraphics(p1);
		p1.Grab(meat, 0);
		// eatMeat is set straight to 47, so a single EatMeatUpdate(0) call is all that runs before
		// food is read: the Yellow row expects a quarter pip and no full one, and the Red row
		// expects a full pip and no quarter.
		p1.eatMeat = 47;
		p1.EatMeatUpdate(0);
		Assert.Equal(quarter ? 0 : 1, p1.FoodInStomach);
		Assert.Equal(quarter ? 1 : 0, p1.playerState.quarterFoodPoints);
	}

	/// <summary>
	/// Builds an Artificer story in the given region with saved karma 4 of cap 5 and a HUD on the
	/// Artificer. An unrealized White comes second, and a second White holds a dead scavenger of
	/// karmic potential 2 in grasp 1. Returns the game, the holder and the scavenger.
	/// </summary>
	private static (Game, Player, Scavenger) ScavengerCarried(string region)
	{
		Game g = Game.Story(N.Artificer, region);
		Player arti = g.AddPlayer(N.Artificer);
		g.AddPlayer(White, realized: false);
		Player white = g.AddPlayer(White);
		g.Save.karma = 4;
		g.Save.karmaCap = 5;
		new HUD.HUD(arti, Custom.rainWorld).InitSinglePlayerHud(g.game.cameras[0]);
		Scavenger scav = (Scavenger)g.AddCreature(CreatureTemplate.Type.Scavenger, true);
		scav.abstractCreature.karmicPotential = 2;
		white.Grab(scav, 1);
		return (g, white, scav);
	}

	[Fact]
	public void ACarriedDeadScavengerRaisesTheShownKarmaAndOpensGates()
	{
		Host.Start().NonArtiScavKarma.Value = true;
		(Game g, Player white, Scavenger scav) = ScavengerCarried("SU");
		HUD.KarmaMeter meter = g.game.cameras[0].hud.karmaMeter;
		// One update of the holder, not of the Artificer, is expected to move the shown karma from
		// the saved 4 of 5 to 6 of 6 and to pick the matching small sprite.
		white.Update(false);
		Assert.Equal(new IntVector2(6, 6), meter.displayKarma);
		Assert.Equal("smallKarma6-6", meter.karmaSprite.element.name);
		scav.Update(false);
		Assert.Equal(new[] { 0.05f, 0.05f, 0.01f }, scav.bodyChunks.Select(c => c.mass));
		RegionGate.GateRequirement seven = new RegionGate.GateRequirement("7");
		// A gate asking 7 on both sides is expected to open while the dead scavenger is held and
		// to shut once grasp 1 lets go. This shows the requirement is read from what is carried
		// when the check runs.
		RegionGate gate = new RegionGate(g.room) { karmaRequirements = new[] { seven, seven } };
		Assert.True(gate.MeetRequirement);
		white.ReleaseGrasp(1);
		Assert.False(gate.MeetRequirement);
		// A living scavenger of the same potential, held in grasp 0, is expected to bring the
		// shown karma back to the saved 4 of 5 and to flash the scavenger marker once.
		Creature living = g.AddCreature(CreatureTemplate.Type.Scavenger);
		living.abstractCreature.karmicPotential = 2;
		white.Grab(living, 0);
		white.Update(false);
		Assert.Equal(new IntVector2(4, 5), meter.displayKarma);
		Assert.Equal(1, meter.scavengerFlashes);
	}

	[Theory]
	[InlineData(true, "8", "SU", false)]
	[InlineData(true, "R", "SU", true)]
	[InlineData(true, "R", "MS", false)]
	[InlineData(false, "7", "SU", false)]
	public void AGateWeighsTheCarriedScavenger(bool option, string need, string region, bool open)
	{
		// Each row gives the option, the gate code, the region and whether the gate should open.
		// For example, with the option on, code R opens in SU but not in MS, and 8 stays shut.
		// With the option off even 7 stays shut, and the shown karma x reads 0 instead of 6.
		Host.Start().NonArtiScavKarma.Value = option;
		(Game g, Player white, Scavenger scav) = ScavengerCarried(region);
		// Both flags are set before the gate is built, so the rows differ only in option, gate
		// code and region.
		g.Save.theMark = g.game.GetStorySession.saveState.hasRobo = true;
		RegionGate.GateRequirement req = new RegionGate.GateRequirement(need);
		Assert.Equal(open, new RegionGate(g.room) { karmaRequirements = new[] { req, req } }.MeetRequirement);
		white.Update(false);
		Assert.Equal(option ? 6 : 0, g.game.cameras[0].hud.karmaMeter.displayKarma.x);
	}

	[Fact]
	public void NonRivuletPlayersGetShortLungsInMS()
	{
		Host.Start().NonRivuletMSLung.Value = true;
		Game g = Game.Story(N.Rivulet);
		Player[] ps = { g.AddPlayer(N.Rivulet), g.AddPlayer(White), g.AddPlayer(SlugcatStats.Name.Yellow) };
		// Forty updates run in the starting SU room before the first region change.
		Tick(ps, 40);
		Move(g, "MS", ps);
		Tick(ps, 1);
		// Rivulet keeps 0.15 in both regions, while White and Yellow drop to 0.23 and 0.27 in MS
		// and go back to 1 and 1.2 in SU.
		Assert.Equal(new[] { 0.15f, 0.23f, 0.27f }, ps.Select(p => p.slugcatStats.lungsFac));
		// A SlugcatStats made fresh while the world is MS is expected to carry the MS value too,
		// and 1 once the world is SU.
		Assert.Equal(0.23f, new SlugcatStats(White, false).lungsFac);
		Move(g, "SU", ps);
		Tick(ps, 1);
		Assert.Equal(new[] { 0.15f, 1f, 1.2f }, ps.Select(p => p.slugcatStats.lungsFac));
		Assert.Equal(1f, new SlugcatStats(White, false).lungsFac);
	}

	[Fact]
	public void ANewSessionForgetsTheLastOnesRegions()
	{
		Host.Start().NonRivuletMSLung.Value = true;
		Game g = Game.Story(N.Rivulet, "MS");
		Tick(new[] { g.AddPlayer(N.Rivulet), g.AddPlayer(White) }, 3);
		// The first session, built straight in MS with the option on, is shut down before a White
		// story starts in the default SU. The three expected 1s are the new session's own
		// character stats followed by both players' stats, none left at an MS value.
		g.game.ShutDownProcess();
		g = Game.Story(White);
		Player[] ps = { g.AddPlayer(White), g.AddPlayer(SlugcatStats.Name.Red) };
		Assert.Equal(new[] { 1f, 1f, 1f }, ps.Select(p => p.slugcatStats.lungsFac).Prepend(g.game.session.characterStats.lungsFac));
	}

	/// <summary>
	/// The three speed factors in the order run, pole climb, corridor climb.
	/// </summary>
	private static float[] Agility(Player p)
		=> new[] { p.slugcatStats.runspeedFac, p.slugcatStats.poleClimbSpeedFac, p.slugcatStats.corridorClimbSpeedFac };

	[Fact]
	public void NonRivuletPlayersRunFastInRM()
	{
		Host.Start().RMHighAgility.Value = true;
		Game g = Game.Story(White);
		Player[] ps = { g.AddPlayer(White), g.AddPlayer(N.Gourmand), g.AddPlayer(N.Rivulet) };
		// The Gourmand is malnourished before the move, so its RM and SU rows are its malnourished
		// values.
		ps[1].Malnourished = true;
		Tick(ps, 40);
		Move(g, "RM", ps);
		Tick(ps, 1);
		Assert.Equal(new[] { 1.75f, 1.8f, 1.6f }, Agility(ps[0]));
		Assert.Equal(new[] { 1.27f, 1.1f, 1.2f }, Agility(ps[1]));
		// The Rivulet player reads 1 for all three in RM, yet every player, Rivulet included, is
		// expected to count as isRivulet there.
		Assert.Equal(new[] { 1f, 1f, 1f }, Agility(ps[2]));
		Assert.All(ps, p => Assert.True(p.isRivulet));
		Move(g, "SU", ps);
		Tick(ps, 1);
		Assert.Equal(new[] { 1f, 1f, 1f }, Agility(ps[0]));
		Assert.Equal(new[] { 0.875f, 0.75f, 0.81f }, Agility(ps[1]));
		Assert.False(ps[0].isRivulet);
		// An arena player moved into an RM room is expected not to become isRivulet, so the test
		// expects the change only in a story session.
		Game arena = Game.Arena(White);
		Player a = arena.AddPlayer(White);
		Move(arena, "RM", new[] { a });
		Assert.False(a.isRivulet);
	}

	[Fact]
	public void HeartwarpSendsPartnersToBitterstart()
	{
		Host.Start();
		Game g = Game.Story(N.Rivulet, "MS", "MS_HEART");
		// Made in g.world before the warp runs; the asserts map a player in this room to its x
		// tile and any other player to 0.
		AbstractRoom bitter = new AbstractRoom("MS_bitterstart", g.world);
		Player[] ps = { g.AddPlayer(N.Rivulet), g.AddPlayer(White), g.AddPlayer(SlugcatStats.Name.Yellow) };
		g.AddPlayer(White, realized: false);
		MS.MS_HEARTWARP warp = new MS.MS_HEARTWARP(g.room) { player = ps[0] };
		g.room.AddObject(warp);
		// Rivulet and White start level at 3800, with White rising at 9. After one room update
		// White is expected at 3880 with no speed, and Yellow, never moved by the test, at 100.
		ps[0].mainBodyChunk.pos.y = ps[1].mainBodyChunk.pos.y = 3800f;
		ps[1].mainBodyChunk.vel.y = 9f;
		Tick(g.room, 1);
		Assert.Equal(new[] { 3800f, 3880f, 100f }, ps.Select(p => p.mainBodyChunk.pos.y));
		Assert.Equal(0f, ps[1].mainBodyChunk.vel.y);
		Assert.NotNull(warp.fadeOut);
		Tick(g.room, 200);
		// After 200 more updates the partners are expected in bitterstart at x 21 and 23, while
		// Rivulet, the warp's own player, is not there.
		Assert.Equal(new[] { 0, 21, 23 }, ps.Select(p => p.abstractCreature.pos.room == bitter.index ? p.abstractCreature.pos.x : 0));
		ps[0].Die();
		foreach (Player p in ps)
		{
			p.abstractCreature.pos = default;
		}
		// Rivulet then dies and every position is cleared. Forty updates of the bitterstart script
		// are expected to put Rivulet at 21, leave White out and put Yellow at 23.
		MS.MS_bitterstart start = new MS.MS_bitterstart(new Room(g.game, g.world, bitter));
		for (int i = 0; i < 40; i++)
		{
			start.Update(false);
		}
		Assert.Equal(new[] { 21, 0, 23 }, ps.Select(p => p.abstractCreature.pos.room == bitter.index ? p.abstractCreature.pos.x : 0));
	}

	[Theory]
	[InlineData(0, false, -500f, 2000f)]
	[InlineData(0, true, 300f, 2000f)]
	[InlineData(1, false, 2600f, 1200f)]
	[InlineData(2, false, -500f, 350f)]
	public void RivEndingsHoldEveryPlayerAtTheSpot(int script, bool faded, float x, float y)
	{
		Host.Start();
		Game g = Game.Story(N.Rivulet);
		Player[] ps = { g.AddPlayer(N.Rivulet), g.AddPlayer(White) };
		foreach (BodyChunk c in ps.SelectMany(p => p.bodyChunks))
		{
			// Every chunk of both players gets a speed the script is expected to replace with (5,
			// -5).
			c.vel = new Vector2(20f, -30f);
		}
		// For example, the comms ending with a full fade expects every chunk at (300, 2000), and
		// without one at (-500, 2000).
		UpdatableAndDeletable s = script == 0 ? new MS.MS_COMMS_RivEnding(g.room)
			{ fadeOut = faded ? new FadeOut(g.room, Color.black, 1f, false) { fade = 1f } : null }
			: script == 1 ? new MS.GW_E02_RivEnding(g.room) : new MS.SI_A07_RivEnding(g.room);
		s.Update(false);
		// The tuple comparison goes through Vector2.Equals, which is exact, so the positions must
		// match to the bit.
		Assert.All(ps.SelectMany(p => p.bodyChunks), c => Assert.Equal((new Vector2(x, y), new Vector2(5f, -5f)), (c.pos, c.vel)));
	}
}

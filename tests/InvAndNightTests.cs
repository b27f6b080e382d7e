/*
 * Checks the InvCC and SuperNight options and the colours of slugpups. Each test resets options
 * with Host.Start and turns on what it checks. It then builds a story or arena session and asserts
 * on pain jumps, shelter bombs, a Nightcat's stats, kit and attacks, or the colours drawn on a
 * pup's sprites. Make realizes a loose object in the current room, Bomb uses it for a
 * SingularityBomb, and Draw attaches graphics and draws them once so that sprite colours can be
 * read.
 */
using System.Linq;
using MoreSlugcats;
using RWCustom;
using UnityEngine;
using Xunit;

namespace UnshackledCoop.Tests;

public class InvAndNightTests
{
	private static readonly SlugcatStats.Name Night = SlugcatStats.Name.Night, White = SlugcatStats.Name.White;
	private static readonly SlugcatStats.Name Inv = MoreSlugcatsEnums.SlugcatStatsName.Sofanthiel, Pup = MoreSlugcatsEnums.SlugcatStatsName.Slugpup;

	/// <summary>
	/// Realizes a new object with a default position and casts the realized body to T; the cast
	/// throws if the object realizes as another type.
	/// </summary>
	private static T Make<T>(Game g, AbstractPhysicalObject.AbstractObjectType type) where T : PhysicalObject
	{
		AbstractPhysicalObject o = new AbstractPhysicalObject(g.world, type, null, default, g.game.GetNewID());
		g.room.abstractRoom.AddEntity(o);
		o.RealizeInRoom();
		return (T)o.realizedObject;
	}

	private static SingularityBomb Bomb(Game g) => Make<SingularityBomb>(g, MoreSlugcatsEnums.AbstractObjectType.SingularityBomb);

	// Builds the graphics as the camera does (InitiateSprites, ApplyPalette), then draws them once.
	private static FSprite[] Draw(Player p, Game g)
	{
		PlayerGraphics pg = new PlayerGraphics(p);
		p.graphicsModule = pg;
		// The sprites are read after a single DrawSprites with timeStacker 1 and no camera offset.
		RoomCamera.SpriteLeaser s = new RoomCamera.SpriteLeaser(pg, g.game.cameras[0]);
		pg.DrawSprites(s, g.game.cameras[0], 1f, Vector2.zero);
		return s.sprites;
	}

	[Theory]
	[InlineData("Sofanthiel")]
	[InlineData("Night")]
	public void AnInvPlayerHasNoPainJumpsAndItOrASuperNightcatZeroesAShelterBomb(string slugcat)
	{
		UnshackledCoopOptions o = Host.Start();
		o.InvCC.Value = o.SuperNight.Value = true;
		Game g = Game.Story(White);
		// The shelter flag is set before the player and the bomb are added. With both options on,
		// either slugcat is expected to lose pain jumps and to make a new bomb in the shelter
		// start in zero mode.
		g.room.abstractRoom.shelter = true;
		Assert.False(g.AddPlayer(new SlugcatStats.Name(slugcat)).PainJumps);
		Assert.True(Bomb(g).zeroMode);
	}

	[Theory]
	[InlineData("Sofanthiel", true, 0)]
	[InlineData("White", false, 0)]
	[InlineData("White", true, 40)]
	public void ABombStaysLiveInInvsCampaignOutsideShelterOrAfterFortyUpdates(string campaign, bool shelter, int timeSpent)
	{
		Host.Start().InvCC.Value = true;
		Game g = Game.Story(new SlugcatStats.Name(campaign));
		g.room.abstractRoom.shelter = shelter;
		Player inv = g.AddPlayer(Inv);
		// timeSpentHere is set before the bomb exists; at 40 the shelter bomb is expected to stay
		// live, while the test above, which leaves it unset, gets zero mode.
		inv.abstractCreature.timeSpentHere = timeSpent;
		// Pain jumps are expected only in Inv's own campaign: true for the Sofanthiel row, false
		// for both White rows.
		Assert.Equal(campaign == "Sofanthiel", inv.PainJumps);
		Assert.False(Bomb(g).zeroMode);
	}

	[Fact]
	public void ASuperNightcatHasNightsStatsAndKit()
	{
		Host.Start().SuperNight.Value = true;
		Game g = Game.Story(White);
		Player night = g.AddPlayer(Night);
		// s is the player's own stats and m a fresh malnourished set for Night; both rows list the
		// values expected with SuperNight on.
		SlugcatStats s = night.slugcatStats, m = new SlugcatStats(Night, true);
		Assert.Equal(new[] { 0.15f, 1.8f, 1.6f, 1.35f, -0.1f, 0.6f, 0.75f, 1.75f, 2f }, new[] { s.lungsFac, s.poleClimbSpeedFac,
			s.corridorClimbSpeedFac, s.bodyWeightFac, s.generalVisibilityBonus, s.visualStealthInSneakMode, s.loudnessFac, s.runspeedFac, s.throwingSkill });
		Assert.Equal(new[] { 1.27f, 1.2f, 1.1f, 1.15f }, new[] { m.runspeedFac, m.corridorClimbSpeedFac, m.poleClimbSpeedFac, m.bodyWeightFac });
		Assert.True(SlugcatStats.SlugcatCanMaul(Night));
		Assert.True(night.isRivulet);
		// Adding the player is expected to put exactly one SingularityBomb in the room's update
		// list and to give the player a back spear and a tongue.
		Assert.Single(g.room.updateList.OfType<SingularityBomb>());
		Assert.NotNull(night.spearOnBack);
		Assert.NotNull(night.tongue);
		Spear spear = Make<Spear>(g, AbstractPhysicalObject.AbstractObjectType.Spear);
		night.ThrownSpear(spear);
		Assert.Equal(3f, spear.spearDamageBonus);
		Assert.Equal(Player.ObjectGrabability.OneHand, night.Grabability(spear));
		// A spear in hand 0 and a lantern in hand 1 are expected to craft only while the player
		// holds up, with input[0].y at 1.
		night.Grab(spear, 0);
		night.Grab(Make<PhysicalObject>(g, AbstractPhysicalObject.AbstractObjectType.Lantern), 1);
		Assert.False(night.GraspsCanBeCrafted());
		night.input[0].y = 1;
		Assert.True(night.GraspsCanBeCrafted());
		Assert.True(night.CanEatMeat(g.AddCreature(CreatureTemplate.Type.Centipede, dead: true)));
	}

	[Fact]
	public void ANightcatWithoutSuperNightKeepsTheGamesRules()
	{
		// The checks mirror the SuperNight test with the option off: no bomb is added, a shelter
		// bomb stays live, run speed is 1, there is no maul and no tongue, and a roll stuns
		// nothing.
		Host.Start();
		Game g = Game.Story(White);
		g.room.abstractRoom.shelter = true;
		Player night = g.AddPlayer(Night);
		Assert.Empty(g.room.updateList.OfType<SingularityBomb>());
		Assert.False(Bomb(g).zeroMode);
		Assert.Equal(1f, night.slugcatStats.runspeedFac);
		Assert.False(SlugcatStats.SlugcatCanMaul(Night));
		Assert.False(night.isRivulet);
		Assert.Null(night.tongue);
		night.animation = Player.AnimationIndex.Roll;
		Creature scav = g.AddCreature(CreatureTemplate.Type.Scavenger);
		night.Collide(scav, 0, 0);
		Assert.Equal(0, scav.stun);
	}

	[Theory]
	[InlineData(false, false, true)]
	[InlineData(true, false, false)]
	[InlineData(true, true, true)]
	public void ARollingNightcatHitsACreatureAndAPlayerOnlyWithFriendlyFire(bool player, bool friendlyFire, bool hit)
	{
		Host.Start().SuperNight.Value = true;
		Custom.rainWorld.options.friendlyFire = friendlyFire;
		Game g = Game.Story(White);
		Player night = g.AddPlayer(Night);
		Creature other = player ? g.AddPlayer(White) : g.AddCreature(CreatureTemplate.Type.Scavenger);
		night.animation = Player.AnimationIndex.Roll;
		// A scavenger is expected to be hit with friendly fire off, and a player only when it is
		// on.
		night.Collide(other, 0, 0);
		Assert.Equal(hit, other.stun > 0);
		Assert.Equal(hit, g.room.soundsPlayed.Contains(SoundID.Slugcat_Terrain_Impact_Hard));
		// A hit is expected to set gourmandAttackNegateTime to 20, play the hard impact sound and
		// end the roll.
		Assert.Equal(hit ? 20 : 0, night.gourmandAttackNegateTime);
		Assert.Equal(hit ? Player.AnimationIndex.None : Player.AnimationIndex.Roll, night.animation);
	}

	[Theory]
	[InlineData(true, 0f, true)]
	[InlineData(false, -12f, true)]
	[InlineData(false, -5f, false)]
	public void ASuperNightcatSlamsWhenSlidingOrFallingFast(bool slide, float fall, bool slams)
	{
		Host.Start().SuperNight.Value = true;
		Game g = Game.Story(White);
		Player night = g.AddPlayer(Night);
		night.canJump = 0;
		night.animation = slide ? Player.AnimationIndex.BellySlide : Player.AnimationIndex.None;
		// Both body chunks share the row's vertical speed. Without a belly slide, -12 is expected
		// to slam and -5 not, and a slide slams even at 0.
		night.bodyChunks[0].vel = night.bodyChunks[1].vel = new Vector2(0f, fall);
		Assert.Equal(slams, night.SlugSlamConditions(g.AddCreature(CreatureTemplate.Type.Scavenger)));
	}

	[Fact]
	public void AStoryPupTakesItsCustomJollyColours()
	{
		Host.Start();
		Custom.rainWorld.options.jollyColorMode = Options.JollyColorMode.CUSTOM;
		// Slot 0's custom colours are set before the pup is added as player 0; sprite 0 is read
		// for the body and sprite 9 for the face.
		Custom.rainWorld.options.jollyPlayerOptionsArray[0].bodyColor = new Color(1f, 0f, 0f);
		Custom.rainWorld.options.jollyPlayerOptionsArray[0].faceColor = new Color(0f, 0f, 1f);
		Game g = Game.Story(White);
		FSprite[] s = Draw(g.AddPlayer(Pup), g);
		Assert.Equal(new Color(1f, 0f, 0f), s[0].color);
		Assert.Equal(new Color(0f, 0f, 1f), s[9].color);
	}

	[Fact]
	public void AnNpcPupKeepsTheGamesJollyColour()
	{
		Host.Start();
		Custom.rainWorld.options.jollyColorMode = Options.JollyColorMode.CUSTOM;
		Game g = Game.Story(White);
		// An NPC is not added to game.Players, so its playerNumber is the count at creation, 0
		// here, and its body is expected to carry JollyColor(0, 0).
		Player npc = g.AddPlayer(Pup, npc: true);
		Assert.Equal(PlayerGraphics.JollyColor(npc.playerState.playerNumber, 0), Draw(npc, g)[0].color);
	}

	[Theory]
	[InlineData(0, false)]
	[InlineData(3, true)]
	public void AnArenaPupTakesItsNumbersColourAndATintWhenMalnourished(int number, bool malnourished)
	{
		Host.Start();
		Game g = Game.Arena(White, White, White, White);
		Player pup = null;
		// Pups are added in turn, so the last one's playerNumber equals number; for 3, four pups
		// are made and the fourth is read.
		for (int i = 0; i <= number; i++)
		{
			pup = g.AddPlayer(Pup);
		}
		pup.Malnourished = malnourished;
		FSprite[] s = Draw(pup, g);
		Color body = PlayerGraphics.SlugcatColor(SlugcatStats.Name.ArenaColor(number));
		// Only player number 3 is expected to have a white face.
		Color face = number == 3 ? Color.white : Custom.hexToColor("101010");
		if (malnourished)
		{
			// Malnourishment is expected to pull the body 40% toward gray and the face 20% toward
			// the midpoint of white and the fog colour; a body channel at 1 becomes 1 + (0.5 - 1)
			// × 0.4 = 0.8.
			body = Color.Lerp(body, Color.gray, 0.4f);
			face = Color.Lerp(face, Color.Lerp(Color.white, g.game.cameras[0].currentPalette.fogColor, 0.5f), 0.2f);
		}
		// Assert.Equal goes through Color.Equals, which is exact in the stub, so any rounding that
		// differs from the expected Lerp chain fails the test.
		Assert.Equal(body, s[0].color);
		Assert.Equal(face, s[9].color);
	}
}

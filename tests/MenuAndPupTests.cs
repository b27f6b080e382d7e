/*
 * Checks where a pup player's stats come from, that co-op runs with MoreSlugcats and hides no
 * class, the class names shown in lists and jolly menus, backward class cycling in the co-op and
 * arena menus, and that Expedition mode turns off the cross-class abilities. Hold sets up the keys
 * and mouse buttons that the cycling tests read.
 */
using System.Linq;
using JollyCoop.JollyMenu;
using Menu;
using MoreSlugcats;
using UnityEngine;
using Xunit;

namespace UnshackledCoop.Tests;

public class MenuAndPupTests
{
	private static SlugcatStats.Name N(string name) => new SlugcatStats.Name(name);

	private static ProcessManager Manager => new ProcessManager(RWCustom.Custom.rainWorld);

	[Theory]
	[InlineData("arena")]
	[InlineData("jolly")]
	[InlineData("story")]
	[InlineData("npc")]
	public void APlayerPupTakesTheSessionsStats(string kind)
	{
		Host.Start();
		Game g = kind == "arena" ? Game.Arena(SlugcatStats.Name.White, MoreSlugcatsEnums.SlugcatStatsName.Slugpup) : Game.Story(SlugcatStats.Name.White);
		Player first = g.AddPlayer(SlugcatStats.Name.White);
		Player pup = g.AddPlayer(MoreSlugcatsEnums.SlugcatStatsName.Slugpup, kind == "npc");
		StoryGameSession story = g.game.GetStorySession;
		SlugcatStats firstStats = kind == "arena" ? ((ArenaGameSession)g.game.session).characterStats_Mplayer[0] : story.characterStatsJollyplayer[0];
		Assert.Same(firstStats, first.slugcatStats);
		if (kind == "story")
		{
			story.characterStatsJollyplayer = null;
		}
		// Expected source for each kind: the arena session's per-player stats at index 1, the
		// jolly per-player stats at index 1, the story session's single stats once the jolly array
		// is nulled, or the pup's own npcStats when it is added as an NPC.
		SlugcatStats expected = kind switch
		{
			"arena" => ((ArenaGameSession)g.game.session).characterStats_Mplayer[1],
			"jolly" => story.characterStatsJollyplayer[1],
			"story" => story.characterStats,
			_ => pup.npcStats
		};
		Assert.Same(expected, pup.slugcatStats);
	}

	[Fact]
	public void CoopRunsWithMoreSlugcats()
	{
		Host.Start();
		Assert.True(JollyCoop.JollyCustom.ForceActivateWithMSC());
	}

	[Fact]
	public void NoClassIsHidden()
	{
		Host.Start();
		Assert.All(Enumerable.Range(0, ExtEnum<SlugcatStats.Name>.values.Count),
			i => Assert.False(SlugcatStats.HiddenOrUnplayableSlugcat(N(ExtEnum<SlugcatStats.Name>.values.GetEntry(i)))));
	}

	[Theory]
	[InlineData("Enot", "Enot")]
	[InlineData("Paincat", "Sofanthiel")]
	public void ClassesHaveNamesAndInvShowsItsOwnInTheMenus(string invName, string shown)
	{
		UnshackledCoopOptions o = Host.Start();
		o.InvName.Value = invName;
		// Index 9 must show whatever InvName holds, and index 10 shows Pup.
		Assert.Equal(new[] { "White", "Yellow", "Red", "Nightcat", "Gourmand", "Artificer", "Rivulet", "Spear", "Saint", invName, "Pup" },
			Enumerable.Range(0, 11).Select(i => SlugcatStats.getSlugcatName(N(ExtEnum<SlugcatStats.Name>.values.GetEntry(i)))));
		// Slot 1 is Sofanthiel. With InvName set to Enot the menus show Enot, but with Paincat
		// they show Sofanthiel, even though the name list above shows Paincat.
		RWCustom.Custom.rainWorld.options.jollyPlayerOptionsArray[1].playerClass = MoreSlugcatsEnums.SlugcatStatsName.Sofanthiel;
		JollyPlayerSelector selector = new JollyPlayerSelector(new JollySetupDialog(Manager, SlugcatStats.Name.White), 1);
		selector.Update();
		SlugcatSelectMenu menu = new SlugcatSelectMenu(Manager) { slugcatColorOrder = { SlugcatStats.Name.Red } };
		menu.playerSummaries.AddRange(new[] { new MenuLabel(), new MenuLabel() });
		menu.RefreshJollySummary();
		Assert.Equal(shown, selector.classButton.menuLabel.text);
		Assert.Equal(new[] { "Red", shown }, menu.playerSummaries.Select(l => l.text));
	}

	// held: 0 none, 1 right mouse button, 2 the BackInput key (G); F, its default, is held throughout.
	[Theory]
	[InlineData(0, "White", "", "Yellow")]
	[InlineData(1, "Gourmand", "", "Night")]
	[InlineData(2, "Red", "Yellow", "White")]
	[InlineData(1, "White", "", "Sofanthiel")]
	[InlineData(1, null, "", "Sofanthiel")]
	[InlineData(1, "Slugpup", "", "Sofanthiel")]
	[InlineData(1, "Yellow", "White", "Sofanthiel")]
	[InlineData(1, "White", "Sofanthiel", "Saint")]
	public void CoopMenuCyclesBackToThePreviousUnlockedClass(int held, string cur, string locked, string expected)
	{
		Hold(Host.Start(), held);
		RWCustom.Custom.rainWorld.progression.lockedSlugcats.Add(N(locked));
		JollySlidingMenu menu = new JollySlidingMenu(new JollySetupDialog(Manager, SlugcatStats.Name.White));
		// Worked cases: F alone steps forward, from White to Yellow. A back input from Gourmand
		// gives Night. From Red with Yellow locked, back gives White. Back from White, Slugpup or
		// null wraps to Sofanthiel, and if Sofanthiel is locked it goes on to Saint.
		Assert.Equal(expected, menu.NextClass(cur == null ? null : N(cur)).value);
	}

	[Theory]
	[InlineData(0, "Yellow", "Red", "Red")]
	[InlineData(1, "Gourmand", "", "Yellow")]
	[InlineData(2, "Gourmand", "Night", "Night")]
	[InlineData(1, "White", "Sofanthiel", "Sofanthiel")]
	public void ArenaMenuCyclesBackToThePreviousAllowedClass(int held, string cur, string unlocked, string expected)
	{
		Hold(Host.Start(), held);
		// Only one class is listed as unlocked. Going back from Gourmand passes Nightcat and Red
		// when they are unlisted and returns Yellow, but it stops at Nightcat when Nightcat is
		// listed.
		MultiplayerMenu menu = new MultiplayerMenu(Manager) { multiplayerUnlocks = { unlockedClasses = { unlocked } } };
		Assert.Equal(expected, menu.NextClass(N(cur)).value);
	}

	private static void Hold(UnshackledCoopOptions o, int held)
	{
		// G is bound as BackInput so that case 2 can press it. F is held in every case, so case 0
		// shows that F alone does not reverse the cycling.
		o.BackInput.Value = KeyCode.G;
		Input.heldKeys.Add(KeyCode.F);
		if (held == 1)
		{
			Input.heldMouseButtons.Add(1);
		}
		if (held == 2)
		{
			Input.heldKeys.Add(KeyCode.G);
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ExpeditionLeavesTheGamesAnswers(bool expedition)
	{
		UnshackledCoopOptions o = Host.Start();
		o.SuperNight.Value = o.RMHighAgility.Value = true;
		RWCustom.Custom.rainWorld.ExpeditionMode = expedition;
		Game g = Game.Story(SlugcatStats.Name.White, "RM");
		Player night = g.AddPlayer(SlugcatStats.Name.Night);
		Player white = g.AddPlayer(SlugcatStats.Name.White);
		Creature scav = g.AddCreature(CreatureTemplate.Type.Scavenger, true);
		// With Expedition off, isRivulet is true for both players in RM, and the Nightcat gets a
		// tongue, can eat the scavenger and passes the Saint tongue check. With Expedition on, all
		// five checks are false.
		Assert.Equal(!expedition, night.isRivulet);
		Assert.Equal(!expedition, white.isRivulet);
		Assert.Equal(!expedition, night.tongue != null);
		Assert.Equal(!expedition, night.CanEatMeat(scav));
		Assert.Equal(!expedition, night.SaintTongueCheck());
	}
}

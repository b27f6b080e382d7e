/*
 * Extends Rain World co-op so that players whose slugcat differs from the campaign's character can
 * take part in that campaign's region traits, scripted warps and endings, menus and drawing. The
 * constructor builds the options object. OnEnable detours four property getters and hooks mod
 * initialisation, which then registers every On and IL hook once, guarded by IsInit. Instance
 * hooks read USCOptions live on each call. The static getter hooks read static copies that
 * GameSessionOnCtor refreshes at each new session. Region counters and warp flags are instance
 * fields shared by all players, and ClearMemory resets them at session start and at game shutdown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BepInEx;
using JollyCoop.JollyMenu;
using Mono.Cecil.Cil;
using MonoMod.Cil;
using MonoMod.RuntimeDetour;
using MoreSlugcats;
using UnityEngine;

namespace UnshackledCoop
{
/// <summary>
/// The GUID string here is also the key passed to MachineConnector.SetRegisteredOI in
/// RainWorldOnOnModsInit, so both strings must stay identical for the options menu to attach to
/// this plugin.
/// </summary>
[BepInPlugin("zalnovia.unshackledcoop", "Unshackled Co-op", "1.2.3")]
public class UnshackledCoop : BaseUnityPlugin
{
	/// <summary>
	/// Built once in the constructor; instance hooks read its .Value fields on every call, so
	/// option changes apply without restarting a session.
	/// </summary>
	private UnshackledCoopOptions USCOptions;
	/// <summary>
	/// Set only after every hook in RainWorldOnOnModsInit has been added, so a later call of
	/// OnModsInit returns before subscribing the same handlers a second time.
	/// </summary>
	private bool IsInit;
	/// <summary>
	/// Set when the heartwarp hook warps the partners and cleared by the bitterstart hook once its
	/// waitCounter reaches zero, so the warp runs once per fade.
	/// </summary>
	private bool partnersWarped;
	/// <summary>
	/// Cleared by the heartwarp hook when it warps partners, so the bitterstart hook lays out their
	/// abstract positions exactly once afterwards.
	/// </summary>
	private bool partnersPlaced;
	/// <summary>
	/// Each entered/exited pair bounds how many hook calls keep writing region stats: entering a
	/// region writes for up to 40 counted calls and zeroes the exit counter, leaving does the
	/// reverse. The counters are shared, so every player's update advances the same count.
	/// </summary>
	private int enteredMS;
	private int exitedMS;
	private int enteredRM;
	private int exitedRM;
	private int enteredST;
	private int exitedST;
	/// <summary>
	/// Makes the ascension hint in the Saint mechanics hook appear once per session; ClearMemory
	/// resets it.
	/// </summary>
	private bool nonSaintAscendTut;
	/// <summary>
	/// True means no graphics rebuild is pending. Adding a tongue sets it false, and the next
	/// shortcut entry in a gate room rebuilds PlayerGraphics and sets it back to true.
	/// </summary>
	private bool reInitGraphics = true;

	/// <summary>
	/// Exceptions from building the options are logged through the plugin logger and then rethrown,
	/// so the load still fails visibly instead of leaving USCOptions null for every hook.
	/// </summary>
	public UnshackledCoop()
	{
		try
		{
			USCOptions = new UnshackledCoopOptions(this, Logger);
		}
		catch (Exception ex)
		{
			Logger.LogError(ex);
			throw;
		}
	}

	/// <summary>
	/// Used to look up the public instance properties whose getters OnEnable detours.
	/// </summary>
	private BindingFlags propFlags
		= BindingFlags.Public | BindingFlags.Instance;
	/// <summary>
	/// Used to find the public static replacement methods by name; renaming one of them without
	/// updating the string in OnEnable makes GetMethod return null there.
	/// </summary>
	private BindingFlags myMethodFlags
		= BindingFlags.Public | BindingFlags.Static;

	/// <summary>
	/// Runs when the plugin is enabled, before mod initialisation. Besides subscribing the init
	/// hook, it builds four RuntimeDetour Hook objects, each pairing a property getter with a
	/// static method whose first parameter is a delegate for calling that getter.
	/// </summary>
	private void OnEnable()
	{
		On.RainWorld.OnModsInit += RainWorldOnOnModsInit;
		new Hook(typeof(Player).GetProperty("slugcatStats", propFlags).GetGetMethod(),
			typeof(UnshackledCoop).GetMethod("Player_slugcatStats_get", myMethodFlags));
		new Hook(typeof(RegionGate).GetProperty("MeetRequirement", propFlags).GetGetMethod(),
			typeof(UnshackledCoop).GetMethod("RegionGate_MeetRequirement_get", myMethodFlags));
		new Hook(typeof(Player).GetProperty("isRivulet", propFlags).GetGetMethod(),
			typeof(UnshackledCoop).GetMethod("Player_IsRivulet_get", myMethodFlags));
		new Hook(typeof(Player).GetProperty("PainJumps", propFlags).GetGetMethod(),
			typeof(UnshackledCoop).GetMethod("Player_PainJumps_get", myMethodFlags));
	}

	//hook
	public delegate SlugcatStats orig_slugcatStats(Player self);
	/// <summary>
	/// Player-controlled slugpups take their stats from the session instead of their own class.
	/// Arena games with MoreSlugcats use the per-player arena stats array, story co-op uses the
	/// jolly per-player array when it exists, and otherwise the session-wide stats apply. NPC pups
	/// and every other player fall through to the original getter.
	/// </summary>
	public static SlugcatStats Player_slugcatStats_get(orig_slugcatStats orig, Player self)
	{
		if (self.isSlugpup && !self.isNPC)
		{
			if (ModManager.MSC && !self.abstractCreature.world.game.IsStorySession)
			{
				return (self.abstractCreature.world.game.session as
					ArenaGameSession).characterStats_Mplayer[self.playerState.playerNumber];
			}
			if (ModManager.CoopAvailable
				&& self.abstractCreature.world.game.IsStorySession)
			{
				StoryGameSession session = self.abstractCreature.world.game.session as StoryGameSession;
				// The jolly stats array can be null, and then the session-wide characterStats
				// below is returned.
				if (session.characterStatsJollyplayer != null)
				{
					return session.characterStatsJollyplayer[self.playerState.playerNumber];
				}
			}
			return self.abstractCreature.world.game.session.characterStats;
		}
		return orig(self);
	}
	/// <summary>
	/// The static fields below mirror options for the static getter hooks, which have no plugin
	/// instance to read USCOptions from. GameSessionOnCtor copies them, so they hold the values
	/// from the start of the current session.
	/// </summary>
	public delegate bool orig_isRivulet(Player self);
	public static bool NonArtiScavKarma;
	public static bool RMHighAgility;
	public static bool InvCC;
	public static bool SuperNight;
	/// <summary>
	/// Decides whether a player counts as Rivulet. Expedition mode always defers to the original.
	/// With SuperNight a Night player always counts. With RMHighAgility any non-Rivulet player in a
	/// story session counts while in world "RM". Otherwise the original result stands; for example
	/// a Survivor in RM with the option on returns true.
	/// </summary>
	public static bool Player_IsRivulet_get(orig_isRivulet orig, Player self)
	{
		if (ModManager.Expedition
			&& RWCustom.Custom.rainWorld.ExpeditionMode)
		{
			return orig(self);
		}
		if (SuperNight && self.SlugCatClass == SlugcatStats.Name.Night)
		{
			return true;
		}
		return (RMHighAgility && self.abstractCreature.world.game.IsStorySession
			&& self.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Rivulet
			&& self.abstractCreature.world.name == "RM") || orig(self);
	}

	//hook
	private void HUDOnInitSinglePlayerHud(On.HUD.HUD.orig_InitSinglePlayerHud orig, HUD.HUD self, RoomCamera cam)
	{
		// The original HUD is built first, then a Gourmand meter is added for a player-owned HUD
		// in a Gourmand story campaign, whatever the owner's own class is.
		orig(self, cam);
		if (self.owner != null
			&& (self.owner as Player).abstractCreature.world.game.IsStorySession
			&& (self.owner as Player).abstractCreature.world.game.StoryCharacter
			== MoreSlugcatsEnums.SlugcatStatsName.Gourmand)
		{
			self.AddPart(new GourmandMeter(self, self.fContainers[1]));
		}
	}

	/// <summary>
	/// Always reports true without calling the original, so jolly co-op treats MoreSlugcats as
	/// forcing activation.
	/// </summary>
	private bool JollyCustomOnForceActivateWithMSC(
		On.JollyCoop.JollyCustom.orig_ForceActivateWithMSC orig)
	{
		return true;
	}

	/// <summary>
	/// After the original update sets the class button label, a Sofanthiel selection is relabelled
	/// through getSlugcatName, which the getSlugcatName hook answers with the InvName option. The
	/// label is left alone when InvName is "Paincat".
	/// </summary>
	private void JollyPlayerSelectorOnUpdate(
		On.JollyCoop.JollyMenu.JollyPlayerSelector.orig_Update orig,
		JollyPlayerSelector self)
	{
		orig(self);
		SlugcatStats.Name playerClass = JollyCoop.JollyCustom.SlugClassMenu(
			self.index, self.dialog.currentSlugcatPageName);
		if (playerClass == MoreSlugcatsEnums.SlugcatStatsName.Sofanthiel
			&& !USCOptions.InvName.Value.Equals("Paincat"))
		{
			self.classButton.menuLabel.text = self.menu.Translate(
				SlugcatStats.getSlugcatName(playerClass));
		}
	}

	//hook
	private SlugcatStats.Name JollySlidingMenuOnNextClass(
		On.JollyCoop.JollyMenu.JollySlidingMenu.orig_NextClass orig,
		JollySlidingMenu self, SlugcatStats.Name curClass)
	{
		//right click or the back key cycles backwards
		if (UnityEngine.Input.GetMouseButton(1) || UnityEngine.Input.GetKey(USCOptions.BackInput.Value))
		{
			// Picks the class before curClass. A null current class starts from the entry before
			// the last in the name list. A class at index 0, or at the last index or above,
			// restarts through NextClass(null). Example: with 10 entries, index 0 recurses with
			// null and lands on entry 8 while the back input is still held.
			SlugcatStats.Name previousClass;
			if (curClass == null)
			{
				previousClass = new SlugcatStats.Name(ExtEnum<SlugcatStats.Name>.values.GetEntry(
					ExtEnum<SlugcatStats.Name>.values.Count - 2), false);
			}
			else
			{
				if (curClass.Index >= ExtEnum<SlugcatStats.Name>.values.Count - 1 || curClass.Index == 0)
				{
					return self.NextClass(null);
				}
				previousClass = new SlugcatStats.Name(ExtEnum<SlugcatStats.Name>.values.GetEntry(
					curClass.Index - 1), false);
			}
			// NextClass goes back through this hook, so while right click or the back key is still
			// down a hidden class makes it step back once more from previousClass.
			if (SlugcatStats.HiddenOrUnplayableSlugcat(previousClass))
			{
				return self.NextClass(previousClass);
			}
			// Locked classes are skipped the same way, by stepping back again from previousClass.
			if (!SlugcatStats.SlugcatUnlocked(previousClass, self.menu.manager.rainWorld))
			{
				return self.NextClass(previousClass);
			}
			return previousClass;
		}
		return orig(self, curClass);
	}

	//hook
	private SlugcatStats.Name MultiplayerMenuOnNextClass(
		On.Menu.MultiplayerMenu.orig_NextClass orig,
		Menu.MultiplayerMenu self, SlugcatStats.Name curClass)
	{
		//right click or the back key cycles backwards
		if (UnityEngine.Input.GetMouseButton(1) || UnityEngine.Input.GetKey(USCOptions.BackInput.Value))
		{
			// Same backward stepping as the jolly menu hook, but unlock status comes from the
			// multiplayer unlocks.
			SlugcatStats.Name previousClass;
			if (curClass == null)
			{
				previousClass = new SlugcatStats.Name(ExtEnum<SlugcatStats.Name>.values.GetEntry(
					ExtEnum<SlugcatStats.Name>.values.Count - 2), false);
			}
			else
			{
				if (curClass.Index >= ExtEnum<SlugcatStats.Name>.values.Count - 1 || curClass.Index == 0)
				{
					return self.NextClass(null);
				}
				previousClass = new SlugcatStats.Name(ExtEnum<SlugcatStats.Name>.values.GetEntry(
					curClass.Index - 1), false);
			}
			if (SlugcatStats.HiddenOrUnplayableSlugcat(previousClass))
			{
				return self.NextClass(previousClass);
			}
			// White and Yellow are accepted without asking ClassUnlocked; any other locked class
			// is skipped by stepping back again.
			if (previousClass != SlugcatStats.Name.White
				&& previousClass != SlugcatStats.Name.Yellow
				&& !self.multiplayerUnlocks.ClassUnlocked(previousClass))
			{
				return self.NextClass(previousClass);
			}
			return previousClass;
		}
		return orig(self, curClass);
	}

	//hook
	private void SlugcatSelectMenuOnRefreshJollySummary(
		On.Menu.SlugcatSelectMenu.orig_RefreshJollySummary orig,
		Menu.SlugcatSelectMenu self)
	{
		// The original builds the summaries; then each player's class is resolved for the current
		// page's slugcat, and Sofanthiel entries are relabelled unless InvName is "Paincat",
		// matching the selector hook.
		orig(self);
		for (int i = 0; i < self.playerSummaries.Count; i++)
		{
			SlugcatStats.Name playerClass = JollyCoop.JollyCustom.SlugClassMenu(
				i, self.colorFromIndex(self.slugcatPageIndex));
			if (playerClass == MoreSlugcatsEnums.SlugcatStatsName.Sofanthiel
				&& !USCOptions.InvName.Value.Equals("Paincat"))
			{
				self.playerSummaries[i].text = self.Translate(
					SlugcatStats.getSlugcatName(playerClass));
			}
		}
	}

	//hook
	private void MSCRoomSpecificMS_HEARTWARPOnUpdate(
		On.MoreSlugcats.MSCRoomSpecificScript.MS_HEARTWARP.orig_Update orig,
		MSCRoomSpecificScript.MS_HEARTWARP self, bool eu)
	{
		// The original heartwarp script runs first. Then every other player who rises above y 3780
		// is held at 3880 with no vertical speed, and one 60-frame black fade starts if none
		// exists yet.
		orig(self, eu);
		foreach (Player player in self.room.PlayersInRoom)
		{
			if (player != self.player && player != null && player.mainBodyChunk.pos.y > 3780f)
			{
				player.mainBodyChunk.pos.y = 3880f;
				player.mainBodyChunk.vel.y = 0f;
				if (self.fadeOut == null)
				{
					self.fadeOut = new MoreSlugcats.FadeOut(self.room, Color.black, 60f, false);
					self.room.AddObject(self.fadeOut);
				}
			}
		}
		// partnersWarped makes the warp of the other players run once per fade. It is cleared
		// again by the bitterstart script when its wait ends.
		if (self.fadeOut != null && self.fadeOut.IsDoneFading() && !partnersWarped
			&& self.afterFadeTime > 120f)
		{
			// Partners are laid out two tiles apart from tile x 21 on row 13 of MS_bitterstart;
			// with three partners they land at x 21, 23 and 25.
			int offset = 0;
			partnersWarped = true;
			// Re-arms the bitterstart hook so it places the abstract partners again after this
			// warp.
			partnersPlaced = false;
			foreach (AbstractCreature abstractPlayer in self.room.game.Players)
			{
				if (abstractPlayer.realizedCreature != null
					&& (abstractPlayer.realizedCreature as Player) != self.player)
				{
					// The script's own player is excluded here because the original heartwarp
					// handles that player.
					MSCRoomSpecificScript.RoomWarp(abstractPlayer.realizedCreature as Player,
						self.room, "MS_bitterstart",
						new WorldCoordinate(self.room.world.GetAbstractRoom("MS_bitterstart").index,
						21 + offset, 13, -1), true);
					offset += 2;
				}
			}
		}
	}

	//hook
	private void MSCRoomSpecificMS_bitterstartOnUpdate(
		On.MoreSlugcats.MSCRoomSpecificScript.MS_bitterstart.orig_Update orig,
		MSCRoomSpecificScript.MS_bitterstart self, bool eu)
	{
		// Once per warp, every abstract player except the first alive one gets the same tile
		// layout as the heartwarp hook, starting at x 21 on row 13.
		orig(self, eu);
		if (!partnersPlaced)
		{
			int offset = 0;
			partnersPlaced = true;
			foreach (AbstractCreature abstractPlayer in self.room.game.Players)
			{
				if (abstractPlayer != self.room.game.FirstAlivePlayer)
				{
					abstractPlayer.pos = new WorldCoordinate(
						self.room.world.GetAbstractRoom("MS_bitterstart").index, 21 + offset, 13, -1);
					offset += 2;
				}
			}
		}
		// The end of bitterstart's wait clears partnersWarped, which lets a later heartwarp fade
		// warp partners again.
		if (self.waitCounter <= 0)
		{
			partnersWarped = false;
		}
	}

	//hook
	private void MSCRoomSpecificMS_COMMS_RivEndingOnUpdate(
		On.MoreSlugcats.MSCRoomSpecificScript.MS_COMMS_RivEnding.orig_Update orig,
		MSCRoomSpecificScript.MS_COMMS_RivEnding self, bool eu)
	{
		// Runs before the original ending script so the script sees every realized player already
		// pinned at (-500, 2000) each frame, with each body chunk's velocity clamped to plus or
		// minus 5 on both axes.
		foreach (AbstractCreature abstractPlayer in self.room.game.Players)
		{
			if (abstractPlayer != null && abstractPlayer.realizedCreature != null)
			{
				(abstractPlayer.realizedCreature as Player).SuperHardSetPosition(new Vector2(-500f, 2000f));
				for (int i = 0; i < abstractPlayer.realizedCreature.bodyChunks.Length; i++)
				{
					abstractPlayer.realizedCreature.bodyChunks[i].vel.y = Mathf.Clamp(
						abstractPlayer.realizedCreature.bodyChunks[i].vel.y, -5f, 5f);
					abstractPlayer.realizedCreature.bodyChunks[i].vel.x = Mathf.Clamp(
						abstractPlayer.realizedCreature.bodyChunks[i].vel.x, -5f, 5f);
				}
			}
		}
		// Once the fade has finished the players are moved again in the same frame, so their final
		// position becomes (300, 2000) before the original runs.
		if (self.fadeOut != null && self.fadeOut.IsDoneFading())
		{
			foreach (AbstractCreature abstractPlayer in self.room.game.Players)
			{
				if (abstractPlayer != null && abstractPlayer.realizedCreature != null)
				{
					(abstractPlayer.realizedCreature as Player).SuperHardSetPosition(new Vector2(300f, 2000f));
					for (int i = 0; i < abstractPlayer.realizedCreature.bodyChunks.Length; i++)
					{
						abstractPlayer.realizedCreature.bodyChunks[i].vel.y = Mathf.Clamp(
							abstractPlayer.realizedCreature.bodyChunks[i].vel.y, -5f, 5f);
						abstractPlayer.realizedCreature.bodyChunks[i].vel.x = Mathf.Clamp(
							abstractPlayer.realizedCreature.bodyChunks[i].vel.x, -5f, 5f);
					}
				}
			}
		}
		orig(self, eu);
	}

	//hook
	private void MSCRoomSpecificGW_E02_RivEndingOnUpdate(
		On.MoreSlugcats.MSCRoomSpecificScript.GW_E02_RivEnding.orig_Update orig,
		MSCRoomSpecificScript.GW_E02_RivEnding self, bool eu)
	{
		// Like the MS ending, every realized player is pinned, here at (2600, 1200), with chunk
		// speeds clamped to plus or minus 5 before the original script runs.
		foreach (AbstractCreature abstractPlayer in self.room.game.Players)
		{
			if (abstractPlayer != null && abstractPlayer.realizedCreature != null)
			{
				(abstractPlayer.realizedCreature as Player).SuperHardSetPosition(new Vector2(2600f, 1200f));
				for (int i = 0; i < abstractPlayer.realizedCreature.bodyChunks.Length; i++)
				{
					abstractPlayer.realizedCreature.bodyChunks[i].vel.y = Mathf.Clamp(
						abstractPlayer.realizedCreature.bodyChunks[i].vel.y, -5f, 5f);
					abstractPlayer.realizedCreature.bodyChunks[i].vel.x = Mathf.Clamp(
						abstractPlayer.realizedCreature.bodyChunks[i].vel.x, -5f, 5f);
				}
			}
		}
		orig(self, eu);
	}

	//hook
	private void MSCRoomSpecificSI_A07_RivEndingOnUpdate(
		On.MoreSlugcats.MSCRoomSpecificScript.SI_A07_RivEnding.orig_Update orig,
		MSCRoomSpecificScript.SI_A07_RivEnding self, bool eu)
	{
		// Pins every realized player at (-500, 350) with clamped chunk speeds before the original
		// SI ending script runs.
		foreach (AbstractCreature abstractPlayer in self.room.game.Players)
		{
			if (abstractPlayer != null && abstractPlayer.realizedCreature != null)
			{
				(abstractPlayer.realizedCreature as Player).SuperHardSetPosition(new Vector2(-500f, 350f));
				for (int i = 0; i < abstractPlayer.realizedCreature.bodyChunks.Length; i++)
				{
					abstractPlayer.realizedCreature.bodyChunks[i].vel.y = Mathf.Clamp(
						abstractPlayer.realizedCreature.bodyChunks[i].vel.y, -5f, 5f);
					abstractPlayer.realizedCreature.bodyChunks[i].vel.x = Mathf.Clamp(
						abstractPlayer.realizedCreature.bodyChunks[i].vel.x, -5f, 5f);
				}
			}
		}
		orig(self, eu);
	}

	//hook
	private void MSCRoomSpecificSI_SAINTINTRO_tutOnUpdate(
		On.MoreSlugcats.MSCRoomSpecificScript.SI_SAINTINTRO_tut.orig_Update orig,
		MSCRoomSpecificScript.SI_SAINTINTRO_tut self, bool eu)
	{
		// Replaces the Saint intro script while the camera follows a realized non-Saint player.
		// The original runs only when no followed creature exists, it is not realized, or it is
		// Saint. The camera is first retargeted to the first player, so that player decides which
		// path runs.
		RoomCamera camera = self.room.game.cameras[0];
		//the camera follows the first player
		if (camera.followAbstractCreature != null
			&& camera.followAbstractCreature != self.room.game.FirstAnyPlayer)
		{
			camera.followAbstractCreature = self.room.game.FirstAnyPlayer;
		}
		if (camera.followAbstractCreature != null
			&& camera.followAbstractCreature.realizedCreature != null
			&& (camera.followAbstractCreature.realizedCreature as Player).SlugCatClass
			!= MoreSlugcatsEnums.SlugcatStatsName.Saint)
		{
			if (camera.hud != null && camera.hud.textPrompt != null
				&& camera.hud.textPrompt.subregionTracker != null)
			{
				// Hides the cycle number and sets both region markers to 1 on the subregion
				// tracker.
				camera.hud.textPrompt.subregionTracker.showCycleNumber = false;
				camera.hud.textPrompt.subregionTracker.lastRegion = 1;
				camera.hud.textPrompt.subregionTracker.lastShownRegion = 1;
			}
			if (camera.followAbstractCreature != null
				&& camera.followAbstractCreature.realizedCreature != null)
			{
				Player player = camera.followAbstractCreature.realizedCreature as Player;
				// Done once per script. The stored rollover string is parsed as an object when it
				// contains "<oA>" or as a creature when it contains "<cA>", and the result is
				// placed at the player's position.
				if (!self.setStomach)
				{
					string stomachObject = self.room.game.rainWorld.progression
						.miscProgressionData.saintStomachRolloverObject;
					if (stomachObject.Contains("<oA>"))
					{
						player.objectInStomach = SaveState.AbstractPhysicalObjectFromString(
							self.room.world, stomachObject);
					}
					else if (stomachObject.Contains("<cA>"))
					{
						player.objectInStomach = SaveState.AbstractCreatureFromString(
							self.room.world, stomachObject, false);
					}
					if (player.objectInStomach != null)
					{
						player.objectInStomach.pos = player.abstractCreature.pos;
					}
					self.setStomach = true;
				}
				// For the first 200 counts hypothermia is held at zero. During the first 40, a
				// player whose sleepCounter drops under 10 is put back to sleep at (360, 90),
				// lower chunk 3 units to the right, with both chunks stopped. Later counts only
				// keep sleepCounter at 99. The rain timer is set 200 past the cycle length.
				if (self.counter < 200)
				{
					player.Hypothermia = 0f;
					if (self.counter < 40)
					{
						if (player.sleepCounter < 10)
						{
							player.sleepCounter = 99;
							player.SuperHardSetPosition(new Vector2(360f, 90f));
							player.bodyChunks[1].pos.x = player.bodyChunks[0].pos.x + 3f;
							player.bodyChunks[1].pos.y = player.bodyChunks[0].pos.y;
							player.bodyChunks[0].vel *= 0f;
							player.bodyChunks[1].vel *= 0f;
						}
					}
					else
					{
						player.sleepCounter = 99;
					}
					self.room.world.rainCycle.timer = self.room.world.rainCycle.cycleLength + 200;
				}
				// Any nonzero sleepCounter forces the curled, non-standing sleep pose facing
				// right.
				if (player.sleepCounter != 0)
				{
					player.standing = false;
					player.flipDirection = 1;
					player.touchedNoInputCounter = 10;
					player.sleepCurlUp = 1f;
				}
				// awakeCounter advances on every call while the followed player is awake.
				if (!player.Sleeping)
				{
					self.awakeCounter++;
				}
			}
			if (camera.followAbstractCreature != null)
			{
				// Caps each alive, realized player's abstract hypothermia at 0.15 once their body
				// hypothermia exceeds it.
				foreach (AbstractCreature abstractPlayer in self.room.game.AlivePlayers)
				{
					if (abstractPlayer != null && abstractPlayer.realizedCreature != null
						&& (abstractPlayer.realizedCreature as Player).Hypothermia > 0.15)
					{
						abstractPlayer.Hypothermia = 0.15f;
					}
				}
				AbstractRoom followedRoom = camera.followAbstractCreature.Room;
				// When the followed player reaches another realized room that is ready for AI, the
				// room is set up once and the script is destroyed. A cold-and-hunger tutorial
				// shows when karmaCap is under 9. A dead frozen scavenger and a lantern spawn at
				// (1789, 169). The first closed seed cob gets a frozen time of cycle length plus
				// 200 plus 0 to 99.
				if (followedRoom != self.room.abstractRoom && followedRoom.realizedRoom != null
					&& followedRoom.realizedRoom.readyForAI)
				{
					if (self.room.game.GetStorySession.saveState.deathPersistentSaveData.karmaCap < 9)
					{
						camera.hud.textPrompt.AddMessage(self.room.game.rainWorld.inGameTranslator.Translate(
							"You are cold and hungry. Find shelter from the storm soon, or you will pass out from the cold."),
							20, 300, true, true);
						camera.hud.HypoMeter.ShowTutorial();
					}
					AbstractCreature deadScavenger = new AbstractCreature(self.room.world,
						StaticWorld.GetCreatureTemplate(CreatureTemplate.Type.Scavenger), null,
						followedRoom.realizedRoom.ToWorldCoordinate(new Vector2(1789f, 169f)),
						self.room.world.game.GetNewID());
					deadScavenger.Die();
					deadScavenger.Hypothermia = 3f;
					followedRoom.AddEntity(deadScavenger);
					deadScavenger.RealizeInRoom();
					AbstractPhysicalObject lantern = new AbstractPhysicalObject(self.room.world,
						AbstractPhysicalObject.AbstractObjectType.Lantern, null,
						followedRoom.realizedRoom.ToWorldCoordinate(new Vector2(1789f, 169f)),
						self.room.world.game.GetNewID());
					followedRoom.AddEntity(lantern);
					lantern.RealizeInRoom();
					self.Destroy();
					foreach (PhysicalObject physicalObject in followedRoom.realizedRoom.physicalObjects[1])
					{
						if (physicalObject is SeedCob && (physicalObject as SeedCob).open == 0f)
						{
							(physicalObject as SeedCob).AllPlantsFrozenCycleTime
								= self.room.world.rainCycle.cycleLength + 200 + UnityEngine.Random.Range(0, 100);
							return;
						}
					}
					return;
				}
				// While the player stays in the intro room, the rain timer is kept 20 past the
				// cycle length.
				self.room.world.rainCycle.timer = self.room.world.rainCycle.cycleLength + 20;
			}
			// The counter only advances on calls that return here, and these calls never reach
			// orig below.
			self.counter++;
			return;
		}
		orig(self, eu);
	}

	//hook
	private void PlayerOnUpdate(On.Player.orig_Update orig, Player self, bool eu)
	{
		// The original update runs first; every block below then adjusts region stats or the karma
		// display afterwards, outside Expedition mode.
		orig(self, eu);
		//if not expedition
		if (!(ModManager.Expedition
			&& RWCustom.Custom.rainWorld.ExpeditionMode))
		{
			// In a Rivulet campaign, non-Rivulet players in MS get lungsFac 0.23, or for Monk 0.18
			// or 0.27 depending on the MMF breath-time option. Outside MS, Monk gets 0.8 or 1.2
			// and others 1.0. Each side writes only until its shared counter reaches 40, after
			// which lungsFac is left alone.
			if (USCOptions.NonRivuletMSLung.Value
				&& self.abstractCreature.world.game.StoryCharacter
				== MoreSlugcatsEnums.SlugcatStatsName.Rivulet
				&& self.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Rivulet)
			{
				if (self.abstractCreature.world.name == "MS")
				{
					if (enteredMS < 40)
					{
						if (self.SlugCatClass == SlugcatStats.Name.Yellow)
						{
							self.slugcatStats.lungsFac = (MoreSlugcats.MMF.cfgMonkBreathTime.Value ?
								0.18f : 0.27f);
						}
						else
						{
							self.slugcatStats.lungsFac = 0.23f;
						}
						enteredMS++;
						exitedMS = 0;
					}
				}
				else if (exitedMS < 40)
				{
					if (self.SlugCatClass == SlugcatStats.Name.Yellow)
					{
						self.slugcatStats.lungsFac = (MoreSlugcats.MMF.cfgMonkBreathTime.Value ?
							0.8f : 1.2f);
					}
					else
					{
						self.slugcatStats.lungsFac = 1.0f;
					}
					exitedMS++;
					enteredMS = 0;
				}
			}
			// Non-Rivulet players in RM run and climb at 1.75, 1.8 and 1.6, or 1.27, 1.1 and 1.2
			// when malnourished. The condition on the next line reduces to "SuperNight is off or
			// this is not Night", so SuperNight Night keeps the stats set by the SlugcatStats
			// constructor hook.
			if (USCOptions.RMHighAgility.Value
				&& self.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Rivulet)
			{
				if (!USCOptions.SuperNight.Value || (USCOptions.SuperNight.Value
					&& self.SlugCatClass != SlugcatStats.Name.Night))
                {
					if (self.abstractCreature.world.name == "RM")
					{
						if (enteredRM < 40)
						{
							self.slugcatStats.runspeedFac = 1.75f;
							self.slugcatStats.poleClimbSpeedFac = 1.8f;
							self.slugcatStats.corridorClimbSpeedFac = 1.6f;
							if (self.Malnourished)
							{
								self.slugcatStats.runspeedFac = 1.27f;
								self.slugcatStats.poleClimbSpeedFac = 1.1f;
								self.slugcatStats.corridorClimbSpeedFac = 1.2f;
							}
							enteredRM++;
							exitedRM = 0;
						}
					}
					else if (exitedRM < 40)
					{
						// Outside RM, the class values below are written for up to 40 counted
						// calls. Base 1, 1, 1. Red, Artificer and Spear 1.2, 1.25, 1.2. Gourmand
						// climbs at 0.8 and 0.86. Slugpup uses 0.8 for all three.
						self.slugcatStats.runspeedFac = 1f;
						self.slugcatStats.poleClimbSpeedFac = 1f;
						self.slugcatStats.corridorClimbSpeedFac = 1f;
						if (self.SlugCatClass == SlugcatStats.Name.Red
							|| self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Artificer
							|| self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Spear)
						{
							self.slugcatStats.runspeedFac = 1.2f;
							self.slugcatStats.poleClimbSpeedFac = 1.25f;
							self.slugcatStats.corridorClimbSpeedFac = 1.2f;
						}
						else if (self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Gourmand)
						{
							self.slugcatStats.poleClimbSpeedFac = 0.8f;
							self.slugcatStats.corridorClimbSpeedFac = 0.86f;
						}
						else if (self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Slugpup)
						{
							self.slugcatStats.poleClimbSpeedFac = 0.8f;
							self.slugcatStats.corridorClimbSpeedFac = 0.8f;
							self.slugcatStats.runspeedFac = 0.8f;
						}
						// Malnourishment overrides the class values above with 0.875, 0.8 and
						// 0.86, and Gourmand's climbing drops further to 0.75 and 0.81.
						if (self.Malnourished)
						{
							self.slugcatStats.runspeedFac = 0.875f;
							self.slugcatStats.poleClimbSpeedFac = 0.8f;
							self.slugcatStats.corridorClimbSpeedFac = 0.86f;
							if (self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Gourmand)
							{
								self.slugcatStats.runspeedFac = 0.875f;
								self.slugcatStats.poleClimbSpeedFac = 0.75f;
								self.slugcatStats.corridorClimbSpeedFac = 0.81f;
							}
						}
						exitedRM++;
						enteredRM = 0;
					}
				}
			}
			// In UG, CL or HR, non-Saint players (except SuperNight Night) get a tongue if they
			// have none. reInitGraphics is set false to request a graphics rebuild.
			if (USCOptions.AllTongueSaintEx.Value
				&& self.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Saint)
			{
				if (!USCOptions.SuperNight.Value || (USCOptions.SuperNight.Value
					&& self.SlugCatClass != SlugcatStats.Name.Night))
                {
					if (self.abstractCreature.world.name == "UG"
						|| self.abstractCreature.world.name == "CL" ||
						self.abstractCreature.world.name == "HR")
					{
						if (enteredST < 40)
						{
							if (self.tongue == null)
							{
								self.tongue = new Player.Tongue(self, 0);
								reInitGraphics = false;
							}
							enteredST++;
							exitedST = 0;
						}
						// The rebuild waits until the player is in a shortcut inside a gate room.
						// A new PlayerGraphics runs the constructor hook, which creates the rope
						// segments the tongue is drawn with.
						if (self.abstractCreature.Room.gate && self.inShortcut && !reInitGraphics)
						{
							self.graphicsModule = new PlayerGraphics(self);
							reInitGraphics = true;
						}
					}
					else if (exitedST < 40)
					{
						// Leaving these regions keeps a rebuild pending until the exit counter
						// reaches 40.
						exitedST++;
						enteredST = 0;
						reInitGraphics = false;
					}
				}
			}
			// Karma preview for the Artificer campaign. It runs only for non-NPC players with a
			// camera HUD that has a karma meter, and each null in that chain skips the block.
			if (self != null && self.room != null && self.room.game != null
				&& self.room.game.StoryCharacter != null
				&& self.room.game.StoryCharacter == MoreSlugcatsEnums.SlugcatStatsName.Artificer
				&& self.AI == null && self.room.game.cameras != null
				&& self.room.game.cameras.Count() != 0
				&& self.room.game.cameras[0] != null
				&& self.room.game.cameras[0].hud != null
				&& self.room.game.cameras[0].hud.karmaMeter != null)
			{
				if (USCOptions.NonArtiScavKarma.Value ||
					self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Artificer)
				{
					// Alive players are scanned from last to first for a dead held scavenger. The
					// break only leaves the grasp loop, so a player earlier in the list overrides
					// a later one's scavenger.
					Scavenger scav = null;
					if (self.room.game.AlivePlayers != null
						&& self.room.game.AlivePlayers.Count() != 0)
					{
						for (int e = self.room.game.AlivePlayers.Count - 1; e >= 0; e--)
						{
							if (self.room.game.AlivePlayers[e] != null
								&& self.room.game.AlivePlayers[e].realizedCreature != null)
							{
								Player plr = self.room.game.AlivePlayers[e].realizedCreature as Player;
								if (plr != null && plr.grasps != null && plr.grasps.Length != 0)
								{
									if (USCOptions.NonArtiScavKarma.Value || plr.SlugCatClass
										== MoreSlugcatsEnums.SlugcatStatsName.Artificer)
									{
										for (int i = 0; i < self.grasps.Length; i++)
										{
											if (plr.grasps[i] != null && plr.grasps[i]
												.grabbedChunk != null && plr.grasps[i]
												.grabbedChunk.owner != null && plr
												.grasps[i].grabbedChunk.owner is Scavenger
												&& (plr.grasps[i].grabbedChunk.owner as
												Scavenger).dead)
												{
												scav = plr.grasps[i].grabbedChunk.owner as Scavenger;
												break;
											}
										}
									}
								}
							}
						}
					}
					// A held dead scavenger keeps the karma meter visible for at least 40 more
					// ticks.
					if (scav != null && self.room.game.cameras[0].hud.karmaMeter.forceVisibleCounter < 40)
					{
						self.room.game.cameras[0].hud.karmaMeter.forceVisibleCounter = 40;
					}
					if (self.room.game.cameras[0].hud.karmaMeter.forceVisibleCounter > 0)
					{
						if (scav != null)
						{
							// Preview karma is current karma plus the scavenger's karmic
							// potential, clamped to 0 to 9. The cap starts at 5, rises to at least
							// 6 once the preview exceeds 4, is raised to the player's clamped cap,
							// and never sits below the preview. Example: karma 3, potential 2,
							// KarmaCap 4 gives preview 5 and display (5, 6).
							int previewKarma = Mathf.Clamp((self.abstractCreature.world.game
								.session as StoryGameSession).saveState.deathPersistentSaveData
								.karma + scav.abstractCreature.karmicPotential, 0, 9);
							int shownCap = 5;
							if (previewKarma > 4)
							{
								shownCap = Mathf.Max(6, previewKarma);
							}
							shownCap = Mathf.Max(shownCap, Mathf.Clamp(self.KarmaCap, 4, 9));
							if (previewKarma > shownCap)
							{
								shownCap = previewKarma;
							}
							self.room.game.cameras[0].hud.karmaMeter.ClearScavengerFlash();
							self.room.game.cameras[0].hud.karmaMeter.displayKarma
								= new RWCustom.IntVector2(previewKarma, shownCap);
						}
						else
						{
							// Without a scavenger the meter returns to real karma, limited by the
							// cap. A drop flash plays when the displayed value was higher, for
							// example falling from a previewed 5 back to 3 with cap 6.
							int shownKarma = self.room.game.cameras[0].hud.karmaMeter.displayKarma.x;
							int karma = Mathf.Min(self.Karma, self.KarmaCap);
							if (shownKarma > karma)
							{
								self.room.game.cameras[0].hud.karmaMeter.DropScavengerFlash();
							}
							self.room.game.cameras[0].hud.karmaMeter.displayKarma
								= new RWCustom.IntVector2(karma, Mathf.Clamp(self.KarmaCap, 4, 9));
						}
						// The symbol sprite is looked up from the displayKarma just written, so
						// the drawn symbol matches it.
						var karmaSymbol = HUD.KarmaMeter.KarmaSymbolSprite(true,
							self.room.game.cameras[0].hud.karmaMeter.displayKarma);
						self.room.game.cameras[0].hud.karmaMeter.karmaSprite.element
							= Futile.atlasManager.GetElementWithName(karmaSymbol);
					}
				}
			}
		}
	}

	//hook
	private bool PlayerOnSaintTongueCheck(On.Player.orig_SaintTongueCheck orig, Player self)
	{
		//if not expedition
		if (!(ModManager.Expedition
			&& RWCustom.Custom.rainWorld.ExpeditionMode))
		{
			// Can only widen the original check: either rule that passes returns true, and all
			// other cases, including failed checks, still fall back to orig. SuperNight Night
			// passes anywhere, other non-Saint players only in UG, CL or HR.
			if (USCOptions.SuperNight.Value && self.SlugCatClass == SlugcatStats.Name.Night
				&& NonSaintTongueCheck(self))
			{
				return true;
			}
			if (USCOptions.AllTongueSaintEx.Value
				&& self.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Saint)
			{
				if (self.abstractCreature.world.name == "UG"
					|| self.abstractCreature.world.name == "CL"
					|| self.abstractCreature.world.name == "HR")
				{
					if (NonSaintTongueCheck(self))
					{
						return true;
					}
				}
			}
		}
		return orig(self);
	}

	/// <summary>
	/// Shared tongue readiness test for non-Saint players. A null tongue yields false through the
	/// short-circuit. The player must also be conscious, out of corridors, shortcuts, wall climbs,
	/// water, vine and zero-g pole grabs, not ascending, and outside gate rooms.
	/// </summary>
	private bool NonSaintTongueCheck(Player self)
	{
		//pick up is needed for crafting, so it blocks the tongue
		if (self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Artificer)
		{
			if (self.input[0].pckp || self.input[1].pckp)
			{
				return false;
			}
		}
		// Pickup held on this or the previous input also blocks a SuperNight Night, as it does for
		// Artificer.
		if (USCOptions.SuperNight.Value && self.SlugCatClass == SlugcatStats.Name.Night)
		{
			if (self.input[0].pckp || self.input[1].pckp)
			{
				return false;
			}
		}
		return self.Consious && self.tongue != null
			&& self.tongue.mode == Player.Tongue.Mode.Retracted
			&& self.bodyMode != Player.BodyModeIndex.CorridorClimb
			&& !self.corridorDrop
			&& self.bodyMode != Player.BodyModeIndex.ClimbIntoShortCut
			&& self.bodyMode != Player.BodyModeIndex.WallClimb
			&& self.bodyMode != Player.BodyModeIndex.Swimming
			&& self.animation != Player.AnimationIndex.VineGrab
			&& self.animation != Player.AnimationIndex.ZeroGPoleGrab
			&& !self.monkAscension
			&& !self.abstractCreature.Room.gate;
	}

	//hook
	private bool PlayerOnCanEatMeat(On.Player.orig_CanEatMeat orig, Player self, Creature crit)
	{
		//if not expedition
		if (!(ModManager.Expedition
			&& RWCustom.Custom.rainWorld.ExpeditionMode))
		{
			// SuperNight Night may eat any dead creature that is neither a player nor an
			// IPlayerEdible, while its pyroJumpCooldown is 60 or less.
			if (USCOptions.SuperNight.Value && self.SlugCatClass == SlugcatStats.Name.Night
				&& !(crit is IPlayerEdible) && crit.dead && !(crit is Player)
				&& self.pyroJumpCooldown <= 60f)
			{
				return true;
			}
			// Player 0 in a Gourmand campaign may eat meat only when MeatCheck finds no other
			// player able to eat this creature and player 0 is not a carnivore class.
			if (USCOptions.NonGourmandEat.Value && self.playerState.playerNumber == 0
				&& self.room.world.game.StoryCharacter == MoreSlugcatsEnums.SlugcatStatsName.Gourmand
				&& !MeatCheck(self, crit) && !(crit is IPlayerEdible) && crit.dead
				&& !(crit is Player) && self.pyroJumpCooldown <= 60f)
			{
				return true;
			}
		}
		return orig(self, crit);
	}

	//hook
	private void PlayerOnEatMeatUpdate(On.Player.orig_EatMeatUpdate orig, Player self, int graspIndex)
	{
		orig(self, graspIndex);
		//if not expedition
		if (!(ModManager.Expedition
			&& RWCustom.Custom.rainWorld.ExpeditionMode))
		{
			// After the original bite update, and only for the player-0 case granted in
			// PlayerOnCanEatMeat, each bite past eatMeat 40 with eatMeat % 15 == 3 (48, 63, 78 and
			// so on) swaps a full pip for a quarter. The stomach must not be full and meat must
			// remain; centipedes are excluded.
			if (USCOptions.NonGourmandEat.Value && self.playerState.playerNumber == 0
				&& self.room.world.game.StoryCharacter == MoreSlugcatsEnums.SlugcatStatsName.Gourmand
				&& !MeatCheck(self, self.grasps[graspIndex].grabbed as Creature)
				&& self.eatMeat > 20 && self.graphicsModule != null
				&& (self.grasps[graspIndex].grabbed as Creature).State.meatLeft > 0
				&& self.FoodInStomach < self.MaxFoodInStomach
				&& self.eatMeat > 40 && self.eatMeat % 15 == 3
				&& !(self.grasps[graspIndex].grabbed is Centipede))
			{
				//meat gives a quarter instead of a full pip
				self.SubtractFood(1);
				self.AddQuarterFood();
			}
		}
	}

	/// <summary>
	/// True when another realized player's CanEatMeat accepts the creature, which goes back through
	/// the CanEatMeat hook for them. Also true when self is Red, Gourmand, Artificer, Sofanthiel,
	/// or Night with SuperNight on. Unrealized players are skipped.
	/// </summary>
	private bool MeatCheck(Player self, Creature crit)
	{
		foreach (AbstractCreature abstractPlayer in self.room.world.game.Players)
		{
			Player player = abstractPlayer.realizedCreature as Player;
			if (player != self)
			{
				if (player != null && player.CanEatMeat(crit))
				{
					return true;
				}
				continue;
			}
			if (player.SlugCatClass == SlugcatStats.Name.Red
				|| player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Gourmand
				|| player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Artificer
				|| player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Sofanthiel
				|| USCOptions.SuperNight.Value && player.SlugCatClass == SlugcatStats.Name.Night)
			{
				return true;
			}
		}
		return false;
	}

	//hook
	private bool PlayerOnSlugSlamConditions(On.Player.orig_SlugSlamConditions orig, Player self, PhysicalObject otherObject)
	{
		//if not expedition
		if (!(ModManager.Expedition
			&& RWCustom.Custom.rainWorld.ExpeditionMode))
		{
			// For SuperNight Night the whole slam decision is made here and orig is never called.
			// Slug NPCs can only be slammed when they are players with friendly fire on. Then each
			// blocker returns false: attack cooldown, zero gravity, grab or sleep counters, recent
			// corridor mode, being submerged, entering a shortcut, standing on ground unless
			// belly-sliding, and climbing or turning animations.
			if (USCOptions.SuperNight.Value && self.SlugCatClass == SlugcatStats.Name.Night)
			{
				if ((otherObject as Creature).abstractCreature.creatureTemplate.type
					== MoreSlugcatsEnums.CreatureTemplateType.SlugNPC)
				{
					if (!(otherObject is Player))
					{
						return false;
					}
					return RWCustom.Custom.rainWorld.options.friendlyFire;
				}
				if (self.gourmandAttackNegateTime > 0)
				{
					return false;
				}
				if (self.gravity == 0f)
				{
					return false;
				}
				if (self.cantBeGrabbedCounter > 0)
				{
					return false;
				}
				if (self.forceSleepCounter > 0)
				{
					return false;
				}
				if (self.timeSinceInCorridorMode < 5)
				{
					return false;
				}
				if (self.submerged)
				{
					return false;
				}
				if (self.enteringShortCut.HasValue
					|| (self.animation != Player.AnimationIndex.BellySlide && self.canJump >= 5))
				{
					return false;
				}
				if (self.animation == Player.AnimationIndex.CorridorTurn
					|| self.animation == Player.AnimationIndex.CrawlTurn
					|| self.animation == Player.AnimationIndex.ZeroGSwim
					|| self.animation == Player.AnimationIndex.ZeroGPoleGrab
					|| self.animation == Player.AnimationIndex.GetUpOnBeam
					|| self.animation == Player.AnimationIndex.ClimbOnBeam
					|| self.animation == Player.AnimationIndex.AntlerClimb
					|| self.animation == Player.AnimationIndex.BeamTip)
				{
					return false;
				}
				// Uses the slower of the two body chunks. Outside a belly slide, the slam needs
				// that chunk falling faster than 10 downward or moving above 25 in total; for
				// example (0, -12) passes and (5, -8) does not.
				Vector2 slowestVel = self.bodyChunks[0].vel;
				if (self.bodyChunks[1].vel.magnitude < slowestVel.magnitude)
				{
					slowestVel = self.bodyChunks[1].vel;
				}
				if (self.animation != Player.AnimationIndex.BellySlide
					&& slowestVel.y >= -10f && slowestVel.magnitude <= 25f)
				{
					return false;
				}
				// A pacifying grasp on self, or being held by the target, prevents the slam, and
				// players are hit only with friendly fire on.
				Creature otherCreature = otherObject as Creature;
				foreach (Creature.Grasp grasp in self.grabbedBy)
				{
					if (grasp.pacifying || grasp.grabber == otherCreature)
					{
						return false;
					}
				}
				return !(otherObject is Player) || RWCustom.Custom.rainWorld.options.friendlyFire;
			}
		}
		return orig(self, otherObject);
	}

	//hook
	private void PlayerOnClassMechanicsSaint(On.Player.orig_ClassMechanicsSaint orig, Player self)
	{
		//if not expedition
		if (!(ModManager.Expedition
			&& RWCustom.Custom.rainWorld.ExpeditionMode))
		{
			// SuperNight Night can fire the tongue on every Saint mechanics call, whatever the
			// campaign.
			if (USCOptions.SuperNight.Value && self.SlugCatClass == SlugcatStats.Name.Night)
			{
				SaintTongueGO(self);
			}
			if (self.abstractCreature.world.game.IsStorySession
				&& self.abstractCreature.world.game.StoryCharacter == MoreSlugcatsEnums.SlugcatStatsName.Saint
				&& self.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Saint)
			{
				// With the tongue option, non-Saint players in a Saint campaign fire it only in
				// UG, CL or HR.
				if (USCOptions.AllTongueSaintEx.Value)
				{
					if (self.abstractCreature.world.name == "UG"
						|| self.abstractCreature.world.name == "CL"
						|| self.abstractCreature.world.name == "HR")
					{
						SaintTongueGO(self);
					}
				}
				//ascension for the first player
				if (self.abstractCreature.world.name == "HR"
					&& self.playerState.playerNumber == 0 && AscendCheck(self))
				{
					// The lines from here give player 0 in HR a copy of Saint's ascension when
					// AscendCheck allows it. The hint is shown once per session.
					if (!nonSaintAscendTut)
					{
						self.abstractCreature.world.game.cameras[0].hud.textPrompt.AddMessage(
							"Player 1 can ascend while guardians are present if no player (dead or alive) is Saint.",
							80, 240, true, true);
						nonSaintAscendTut = true;
					}
					// During the void scene, ascension is kept on and god time stays full. After
					// 60 frames the burst is forced and centred, and killWait ramps by 0.035 per
					// frame up to 1.
					if (self.voidSceneTimer > 0)
					{
						self.voidSceneTimer++;
						if (!self.monkAscension)
						{
							self.ActivateAscension();
						}
						self.godTimer = self.maxGodTime;
						if (self.voidSceneTimer > 60)
						{
							if (!self.forceBurst)
							{
								self.burstX = 0f;
								self.burstY = 0f;
							}
							self.forceBurst = true;
							self.killWait = Mathf.Min(self.killWait + 0.035f, 1f);
						}
					}
					if (self.room.world.name == "HR")
					{
						self.maxGodTime = 560f;
					}
					// Jump while ascending ends ascension. Jump with pickup held, in the air,
					// outside the listed modes, conscious, unstunned and with god time left starts
					// it. With the tongue option on, a player with an attached tongue cannot start
					// it.
					if (self.wantToJump > 0 && self.monkAscension)
					{
						self.DeactivateAscension();
						self.wantToJump = 0;
					}
					else if (self.wantToJump > 0 && self.input[0].pckp && self.canJump <= 0
						&& !self.monkAscension
						&& self.bodyMode != Player.BodyModeIndex.Crawl
						&& self.bodyMode != Player.BodyModeIndex.CorridorClimb
						&& self.bodyMode != Player.BodyModeIndex.ClimbIntoShortCut
						&& self.animation != Player.AnimationIndex.HangFromBeam
						&& self.animation != Player.AnimationIndex.ClimbOnBeam
						&& self.bodyMode != Player.BodyModeIndex.WallClimb
						&& self.bodyMode != Player.BodyModeIndex.Swimming
						&& self.Consious && !self.Stunned && self.godTimer > 0f
						&& self.animation != Player.AnimationIndex.AntlerClimb
						&& self.animation != Player.AnimationIndex.VineGrab
						&& self.animation != Player.AnimationIndex.ZeroGPoleGrab)
					{
						if (!USCOptions.AllTongueSaintEx.Value
							|| USCOptions.AllTongueSaintEx.Value && !self.tongue.Attached)
						{
							self.ActivateAscension();
						}
					}
					// The previous kill values are stored before this frame changes them, so
					// DrawSprites can interpolate between them with timeStacker.
					self.lastKillFac = self.killFac;
					self.lastKillWait = self.killWait;
					// Each pending karma charge refills one unit of god time per call, up to
					// maxGodTime.
					if (self.karmaCharging > 0)
					{
						self.godTimer = Mathf.Min(self.godTimer + 1f, self.maxGodTime);
						self.karmaCharging--;
					}
					// While ascending, the player floats with no animation and releases any
					// attached tongue. godWarmup counts down to -20, and godTimer drains by one
					// per frame once warmup reaches zero unless the setup grants infinite power.
					// Death, stun of 20 or more, or an empty timer ends ascension; an empty timer
					// also starts recharging at -15.
					if (self.monkAscension)
					{
						self.buoyancy = 0f;
						self.godDeactiveTimer = 0f;
						self.animation = Player.AnimationIndex.None;
						self.bodyMode = Player.BodyModeIndex.Default;
						if (self.tongue != null && self.tongue.Attached)
						{
							self.tongue.Release();
						}
						if (self.godWarmup > -20f)
						{
							self.godWarmup--;
						}
						if (self.room == null || !self.room.game.setupValues.saintInfinitePower)
						{
							if (self.karmaCharging == 0 && self.godWarmup <= 0f)
							{
								self.godTimer--;
							}
						}
						if (self.dead || self.stun >= 20)
						{
							self.DeactivateAscension();
						}
						if (self.godTimer <= 0f)
						{
							self.godRecharging = true;
							self.godTimer = -15f;
							self.DeactivateAscension();
						}
						else
						{
							self.godRecharging = false;
						}
						// Each held direction adds 2.75 to the upper chunk and 1.75 to the lower
						// one. Once killWait reaches 0.2 outside a forced burst, steering stops
						// and the upper chunk jitters at up to 20 times killWait.
						self.gravity = 0f;
						self.airFriction = 0.7f;
						float flySpeed = 2.75f;
						if (self.killWait >= 0.2f && !self.forceBurst)
						{
							self.airFriction = 0.1f;
							self.bodyChunks[0].vel = RWCustom.Custom.RNV() * Mathf.Lerp(0f, 20f, self.killWait);
							flySpeed = 0f;
						}
						if (self.input[0].y > 0)
						{
							self.bodyChunks[0].vel.y += flySpeed;
							self.bodyChunks[1].vel.y += flySpeed - 1f;
						}
						else if (self.input[0].y < 0)
						{
							self.bodyChunks[0].vel.y -= flySpeed;
							self.bodyChunks[1].vel.y -= flySpeed - 1f;
						}
						if (self.input[0].x > 0)
						{
							self.bodyChunks[0].vel.x += flySpeed;
							self.bodyChunks[1].vel.x += flySpeed - 1f;
						}
						else if (self.input[0].x < 0)
						{
							self.bodyChunks[0].vel.x -= flySpeed;
							self.bodyChunks[1].vel.x -= flySpeed - 1f;
						}
						// Limits for the burst cursor: speed within 10, offset within 400 of the
						// body, acceleration 1 and deceleration 2 per frame, and damping 0.7 when
						// released.
						float maxBurstVel = 10f;
						float maxBurstOffset = 400f;
						float burstAccel = 1f;
						float burstDecel = 2f;
						float burstDamping = 0.7f;
						// Releasing throw outside a forced burst damps the cursor and decays the
						// charge. The return here also skips the orig call at the end of the
						// method for this frame.
						if (!self.input[0].thrw && !self.forceBurst)
						{
							if (self.voidSceneTimer == 0)
							{
								self.burstX *= burstDamping;
								self.burstY *= burstDamping;
							}
							self.burstVelX *= burstDamping;
							self.burstVelY *= burstDamping;
							self.killPressed = false;
							self.killFac *= 0.8f;
							self.killWait *= 0.95f;
							return;
						}
						// Charging runs only while killPressed is false. killWait gains 0.035 per
						// frame and reaches 1 after 29 frames; from then on killFac gains 0.025
						// per frame, so a full burst takes about 40 more frames.
						if (!self.killPressed)
						{
							if (!self.forceBurst)
							{
								self.killWait = Mathf.Min(self.killWait + 0.035f, 1f);
								if (self.killWait == 1f)
								{
									self.killFac += 0.025f;
								}
							}
							// Horizontal input accelerates the cursor by 1 per frame within plus
							// or minus 10. Without input the speed falls by 2 toward zero and
							// snaps to zero inside 2, so 5 becomes 3, then 1, then 0.
							if (self.input[0].x != 0)
							{
								self.burstVelX = Mathf.Clamp(self.burstVelX + self.input[0].x * burstAccel,
									-maxBurstVel, maxBurstVel);
							}
							else if (self.burstVelX < -burstDecel)
							{
								self.burstVelX += burstDecel;
							}
							else if (self.burstVelX > burstDecel)
							{
								self.burstVelX -= burstDecel;
							}
							else
							{
								self.burstVelX = 0f;
							}
							if (self.input[0].y != 0)
							{
								self.burstVelY = Mathf.Clamp(self.burstVelY + self.input[0].y * burstAccel,
									-maxBurstVel, maxBurstVel);
							}
							else if (self.burstVelY < -burstDecel)
							{
								self.burstVelY += burstDecel;
							}
							else if (self.burstVelY > burstDecel)
							{
								self.burstVelY -= burstDecel;
							}
							else
							{
								self.burstVelY = 0f;
							}
							// Normally the cursor offset integrates its speed within plus or minus
							// 400. In a forced burst it instead homes on the cutscene target when
							// that is within 450, measured from a point 60 above the body plus the
							// offset.
							if (!self.forceBurst)
							{
								self.burstX = Mathf.Clamp(self.burstX + self.burstVelX, -maxBurstOffset, maxBurstOffset);
								self.burstY = Mathf.Clamp(self.burstY + self.burstVelY, -maxBurstOffset, maxBurstOffset);
							}
							else
							{
								float targetDX = self.wormCutsceneTarget.x - (self.mainBodyChunk.pos.x + self.burstX);
								float targetDY = self.wormCutsceneTarget.y - (self.mainBodyChunk.pos.y + self.burstY + 60f);
								if (RWCustom.Custom.DistLess(Vector2.zero, new Vector2(targetDX, targetDY), 450f))
								{
									// Each axis moves by 2 percent of the remaining distance (25
									// percent once locked on), at least 2.5 and at most 10 (100
									// locked). For example 200 away unlocked moves 4.
									float pull = 0.02f;
									if (self.wormCutsceneLockon)
									{
										pull = 0.25f;
									}
									if (targetDX > 0f)
									{
										self.burstX += Mathf.Clamp(targetDX * pull, 2.5f,
											self.wormCutsceneLockon ? 100f : 10f);
									}
									else
									{
										self.burstX += Mathf.Clamp(targetDX * pull,
											self.wormCutsceneLockon ? -100f : -10f, -2.5f);
									}
									if (targetDY > 0f)
									{
										self.burstY += Mathf.Clamp(targetDY * pull, 2.5f,
											self.wormCutsceneLockon ? 100f : 10f);
									}
									else
									{
										self.burstY += Mathf.Clamp(targetDY * pull,
											self.wormCutsceneLockon ? -100f : -10f, -2.5f);
									}
									// Within 40 of the target and fully charged, the charge grows
									// and the homing locks on.
									if (RWCustom.Custom.DistLess(Vector2.zero, new Vector2(targetDX, targetDY), 40f)
										&& self.killWait == 1f)
									{
										self.killFac += 0.025f;
										self.wormCutsceneLockon = true;
									}
								}
							}
						}
						// A full charge fires at the cursor, 60 above the body plus the offset.
						// Each visible body chunk within 60 plus its radius gets a random push of
						// 36, and its creature dies. Only creatures alive beforehand count as
						// killed.
						if (self.killFac >= 1f)
						{
							float burstRadius = 60f;
							Vector2 burstPos = new Vector2(self.mainBodyChunk.pos.x + self.burstX,
								self.mainBodyChunk.pos.y + self.burstY + 60f);
							bool killedSomething = false;
							for (int layer = 0; layer < self.room.physicalObjects.Length; layer++)
							{
								for (int j = self.room.physicalObjects[layer].Count - 1; j >= 0; j--)
								{
									// The list is walked backward, and j is pulled back into range
									// if the list shrank while the previous object was handled.
									if (j >= self.room.physicalObjects[layer].Count)
									{
										j = self.room.physicalObjects[layer].Count - 1;
									}
									PhysicalObject physicalObject = self.room.physicalObjects[layer][j];
									if (physicalObject != self)
									{
										foreach (BodyChunk chunk in physicalObject.bodyChunks)
										{
											if (RWCustom.Custom.DistLess(chunk.pos, burstPos, burstRadius + chunk.rad)
												&& self.room.VisualContact(chunk.pos, burstPos))
											{
												chunk.vel += RWCustom.Custom.RNV() * 36f;
												if (physicalObject is Creature)
												{
													if (!(physicalObject as Creature).dead)
													{
														killedSomething = true;
													}
													(physicalObject as Creature).Die();
												}
											}
										}
									}
								}
							}
							// Love objects within 100 of the burst that are not already rebooting
							// start a reboot and count as a kill.
							for (int k = 0; k < self.room.updateList.Count; k++)
							{
								if (self.room.updateList[k] is MoreSlugcats.Love)
								{
									MoreSlugcats.Love love = self.room.updateList[k] as MoreSlugcats.Love;
									if (love.animator != null && love.timeUntilReboot == 0
										&& RWCustom.Custom.DistLess(love.pos, burstPos, 100f))
									{
										love.InitiateReboot();
										killedSomething = true;
									}
								}
							}
							if (killedSomething || self.voidSceneTimer > 0)
							{
								self.room.PlaySound(SoundID.Firecracker_Bang, self.mainBodyChunk, false, 1f,
									0.75f + UnityEngine.Random.value);
								self.room.PlaySound(SoundID.SS_AI_Give_The_Mark_Boom, self.mainBodyChunk, false, 1f,
									0.5f + UnityEngine.Random.value * 0.5f);
							}
							else
							{
								self.room.PlaySound(SoundID.Snail_Pop, self.mainBodyChunk, false, 1f,
									1.5f + UnityEngine.Random.value);
							}
							for (int s = 0; s < 20; s++)
							{
								self.room.AddObject(new Spark(burstPos,
									RWCustom.Custom.RNV() * UnityEngine.Random.value * 40f,
									new Color(1f, 1f, 1f), null, 30, 120));
							}
							// Setting killPressed blocks the charging branch until throw is
							// released and reset below, so holding throw does not chain bursts.
							self.killFac = 0f;
							self.killWait = 0f;
							self.killPressed = true;
							// In the void scene the burst ends ascension, clears the controller
							// and the forced burst, and returns, which skips orig for this frame.
							if (self.voidSceneTimer > 0)
							{
								self.voidSceneTimer = 0;
								self.DeactivateAscension();
								self.controller = null;
								self.forceBurst = false;
								return;
							}
						}
					}
					else
					{
						// While grounded, godWarmup climbs back toward 60 once 200 inactive frames
						// have passed, the charge decays, and god time recharges by 0.15 ×
						// maxGodTime / 400 per call. With maxGodTime 560 that is 0.21, so
						// refilling from -15 takes about 2,740 calls.
						if (self.godWarmup < 60f && self.godDeactiveTimer > 200f)
						{
							self.godWarmup++;
						}
						self.godDeactiveTimer++;
						self.killPressed = false;
						self.killFac *= 0.8f;
						self.killWait *= 0.5f;
						float rechargeRate = 0.15f * (self.maxGodTime / 400f);
						if (self.godRecharging)
						{
							rechargeRate = 0.15f * (self.maxGodTime / 400f);
						}
						self.godTimer = Mathf.Min(self.godTimer + rechargeRate, self.maxGodTime);
					}
				}
			}
		}
		orig(self);
	}

	/// <summary>
	/// Its answer also decides whether the graphics hooks allocate, fill and draw the ascension
	/// sprites, so any change here affects all three.
	/// </summary>
	private bool AscendCheck(Player self)
	{
		//no ascension while any player is Saint
		foreach (AbstractCreature abstractPlayer in self.abstractCreature.world.game.Players)
		{
			// Unrealized players give null here, which never equals Saint, so only realized Saint
			// players block ascension.
			if ((abstractPlayer.realizedCreature as Player)?.SlugCatClass
				== MoreSlugcatsEnums.SlugcatStatsName.Saint)
			{
				return false;
			}
		}
		// With no Saint player, the final room allows ascension with or without guardians.
		if (self.abstractCreature.Room.name == "HR_FINAL")
		{
			return true;
		}
		//guardians must be in the room
		foreach (UpdatableAndDeletable roomObject in self.abstractCreature.Room.realizedRoom.updateList)
		{
			// Any realized creature in the room's update list whose template type is TempleGuard
			// enables ascension.
			if (roomObject != null && roomObject is Creature
				&& (roomObject as Creature).abstractCreature.creatureTemplate.type
				== CreatureTemplate.Type.TempleGuard)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Fires the tongue on a fresh jump press with no pickup, while airborne and not crawling or on
	/// beams or antlers, only when MMF's old-tongue option is off and the hooked SaintTongueCheck
	/// passes.
	/// </summary>
	private void SaintTongueGO(Player self)
	{
		if (!MoreSlugcats.MMF.cfgOldTongue.Value && self.input[0].jmp && !self.input[1].jmp
			&& !self.input[0].pckp && self.canJump <= 0
			&& self.bodyMode != Player.BodyModeIndex.Crawl
			&& self.animation != Player.AnimationIndex.ClimbOnBeam
			&& self.animation != Player.AnimationIndex.AntlerClimb
			&& self.animation != Player.AnimationIndex.HangFromBeam
			&& self.SaintTongueCheck())
		{
			// Aims forward and upward: facing right gives (1, 0.7) normalized, about (0.82, 0.57).
			// Holding up aims straight up. Then 20 percent of the movement direction is blended in
			// and renormalized.
			Vector2 direction = new Vector2(self.flipDirection, 0.7f).normalized;
			if (self.input[0].y > 0)
			{
				direction = new Vector2(0f, 1f);
			}
			direction = (direction + self.mainBodyChunk.vel.normalized * 0.2f).normalized;
			self.tongue.Shoot(direction);
		}
	}

	//il
	private void PlayerILClassMechanicsArtificer(ILContext il)
	{
	}

	//hook
	private void PlayerOnCtor(On.Player.orig_ctor orig, Player self, AbstractCreature abstractCreature, World world)
	{
		// The original constructor runs first so SlugCatClass and the tongue field are set before
		// these additions.
		orig(self, abstractCreature, world);
		//if not expedition
		if (!(ModManager.Expedition
			&& RWCustom.Custom.rainWorld.ExpeditionMode))
		{
			if (USCOptions.SuperNight.Value && self.SlugCatClass == SlugcatStats.Name.Night)
			{
				// In story sessions each SuperNight Night spawns with a singularity bomb realized
				// at its position; SingularityBombOnCtor may put that bomb into zero mode.
				if (abstractCreature.Room.world.game.IsStorySession)
				{
					AbstractPhysicalObject singularityBomb = new AbstractPhysicalObject(
						abstractCreature.Room.world, MoreSlugcatsEnums.AbstractObjectType.SingularityBomb,
						null, abstractCreature.pos,
						abstractCreature.Room.world.game.GetNewID());
					abstractCreature.Room.AddEntity(singularityBomb);
					singularityBomb.RealizeInRoom();
				}
				self.spearOnBack = new Player.SpearOnBack(self);
				self.tongue = new Player.Tongue(self, 0);
			}
			// The null check keeps an existing tongue, such as the one just given to Night, and
			// only adds one for non-Saint players spawning in UG, CL or HR.
			if (USCOptions.AllTongueSaintEx.Value
				&& self.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Saint
				&& self.tongue == null)
			{
				if (world.name == "UG" || world.name == "CL" || world.name == "HR")
				{
					self.tongue = new Player.Tongue(self, 0);
				}
			}
		}
	}

	//hook
	private void PlayerOnThrownSpear(On.Player.orig_ThrownSpear orig, Player self, Spear spear)
	{
		orig(self, spear);
		//if not expedition
		if (!(ModManager.Expedition
			&& RWCustom.Custom.rainWorld.ExpeditionMode))
		{
			if (USCOptions.SuperNight.Value && self.SlugCatClass == SlugcatStats.Name.Night)
			{
				// Set after the original throw, so every spear a SuperNight Night throws carries a
				// damage bonus of 3.
				spear.spearDamageBonus = 3f;
			}
		}
	}

	//hook
	private Player.ObjectGrabability PlayerOnGrabability(On.Player.orig_Grabability orig, Player self, PhysicalObject obj)
	{
		//if not expedition
		if (!(ModManager.Expedition
			&& RWCustom.Custom.rainWorld.ExpeditionMode))
		{
			// Any weapon is one-handed for SuperNight Night; other objects and players use the
			// original.
			if (USCOptions.SuperNight.Value && self.SlugCatClass == SlugcatStats.Name.Night
				&& obj is Weapon)
			{
				return Player.ObjectGrabability.OneHand;
			}
		}
		return orig(self, obj);
	}

	//hook
	private AbstractPhysicalObject.AbstractObjectType PlayerOnCraftingResults(On.Player.orig_CraftingResults orig, Player self)
	{
		//if not expedition
		if (!(ModManager.Expedition
			&& RWCustom.Custom.rainWorld.ExpeditionMode))
		{
			if (USCOptions.SuperNight.Value && self.SlugCatClass == SlugcatStats.Name.Night)
			{
				// SuperNight Night crafts from Gourmand's combination table using both grasps.
				return GourmandCombos.CraftingResults_ObjectData(self.grasps[0], self.grasps[1], true);
			}
		}
		return orig(self);
	}

	//hook
	private bool PlayerOnGraspsCanBeCrafted(On.Player.orig_GraspsCanBeCrafted orig, Player self)
	{
		//if not expedition
		if (!(ModManager.Expedition
			&& RWCustom.Custom.rainWorld.ExpeditionMode))
		{
			// Crafting is allowed when the hooked CraftingResults yields something and up is held;
			// otherwise the original decides.
			if (USCOptions.SuperNight.Value && self.SlugCatClass == SlugcatStats.Name.Night
				&& self.CraftingResults() != null && self.input[0].y == 1)
			{
				return true;
			}
		}
		return orig(self);
	}

	//hook
	private void PlayerOnCollide(On.Player.orig_Collide orig, Player self, PhysicalObject otherObject, int myChunk, int otherChunk)
	{
		//if not expedition
		if (!(ModManager.Expedition
			&& RWCustom.Custom.rainWorld.ExpeditionMode))
		{
			//rolling into creatures hits them
			if (USCOptions.SuperNight.Value && self.SlugCatClass == SlugcatStats.Name.Night
				&& otherObject is Creature && self.animation == Player.AnimationIndex.Roll
				&& self.gourmandAttackNegateTime <= 0)
			{
				// Other players are spared only when co-op is available and friendly fire is off;
				// dead creatures and slug NPCs are never hit.
				bool friendlyFireBlocked = otherObject is Player
					&& !RWCustom.Custom.rainWorld.options.friendlyFire;
				if (!(otherObject as Creature).dead
					&& (otherObject as Creature).abstractCreature.creatureTemplate.type
					!= MoreSlugcatsEnums.CreatureTemplateType.SlugNPC)
				{
					if (!ModManager.CoopAvailable || !friendlyFireBlocked)
					{
						// The hit shakes the screen in proportion to velocity and mass, deals 1
						// blunt damage with 120 stun, and knocks the target five times the
						// horizontal speed.
						self.room.ScreenMovement(self.bodyChunks[0].pos,
							self.mainBodyChunk.vel * self.bodyChunks[0].mass * 5f * 0.1f,
							Mathf.Max((self.bodyChunks[0].mass - 30f) / 50f, 0f));
						self.room.PlaySound(SoundID.Slugcat_Terrain_Impact_Hard, self.mainBodyChunk);
						(otherObject as Creature).SetKillTag(self.abstractCreature);
						(otherObject as Creature).Violence(self.mainBodyChunk,
							new Vector2(self.mainBodyChunk.vel.x * 5f, self.mainBodyChunk.vel.y),
							otherObject.firstChunk, null, Creature.DamageType.Blunt, 1f, 120f);
						// The roll ends, the roller bounces back at half speed, and the sound
						// depends on whether the hit left the target dead or at zero health.
						self.animation = Player.AnimationIndex.None;
						self.mainBodyChunk.vel.Scale(new Vector2(-0.5f, -0.5f));
						self.rollDirection = 0;
						if ((otherObject as Creature).State is HealthState
							&& ((otherObject as Creature).State as HealthState).ClampedHealth == 0f
							|| (otherObject as Creature).State.dead)
						{
							self.room.PlaySound(SoundID.Spear_Stick_In_Creature, self.mainBodyChunk, false, 1.7f, 1f);
						}
						else
						{
							self.room.PlaySound(SoundID.Big_Needle_Worm_Impale_Terrain, self.mainBodyChunk, false, 1.2f, 1f);
						}
						// The 20-tick attack cooldown stops the same roll from hitting again; the
						// condition at the top of this block checks it.
						self.gourmandAttackNegateTime = 20;
					}
				}
			}
		}
		orig(self, otherObject, myChunk, otherChunk);
	}

	//hook
	public delegate bool orig_PainJumps(Player self);
	/// <summary>
	/// With the InvCC flag from session start, a Sofanthiel player outside its own campaign never
	/// pain-jumps; all others use the original getter.
	/// </summary>
	public static bool Player_PainJumps_get(orig_PainJumps orig, Player self)
	{
		if (InvCC
			&& self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Sofanthiel
			&& self.abstractCreature.world.game.StoryCharacter
			!= MoreSlugcatsEnums.SlugcatStatsName.Sofanthiel)
		{
			return false;
		}
		return orig(self);
	}

	//il
	private void PlayerILCtor(ILContext il)
	{
		// Finds where the Player constructor sets story karma to 0. GotoNext throws when the
		// pattern is missing, which surfaces through the catch in RainWorldOnOnModsInit.
		ILCursor cursor = new ILCursor(il);
		cursor.GotoNext(
			Il => Il.MatchLdarg(0),
			Il => Il.MatchCall<Creature>("get_abstractCreature"),
			Il => Il.MatchLdfld<AbstractWorldEntity>("world"),
			Il => Il.MatchCallvirt<World>("get_game"),
			Il => Il.MatchLdfld<RainWorldGame>("session"),
			Il => Il.MatchIsinst<StoryGameSession>(),
			Il => Il.MatchLdfld<StoryGameSession>("saveState"),
			Il => Il.MatchLdfld<SaveState>("deathPersistentSaveData"),
			Il => Il.MatchLdcI4(0),
			Il => Il.MatchStfld<DeathPersistentSaveData>("karma"));
		// Removes 20 instructions from the start of the match, the ten matched and the ten that
		// follow, and replaces them with a delegate that receives the player.
		cursor.RemoveRange(20);
		cursor.Emit(OpCodes.Ldarg_0);
		cursor.EmitDelegate<Action<Player>>((Player selfIL) =>
		{
			// The karma and karma cap reset now happens only in the Artificer campaign, whatever
			// class the spawning player is.
			if (selfIL.abstractCreature.world.game.StoryCharacter
				== MoreSlugcatsEnums.SlugcatStatsName.Artificer)
			{
				(selfIL.abstractCreature.world.game.session as StoryGameSession)
					.saveState.deathPersistentSaveData.karma = 0;
				(selfIL.abstractCreature.world.game.session as StoryGameSession)
					.saveState.deathPersistentSaveData.karmaCap = 0;
			}
		});
	}

	//hook
	private void PlayerGraphicsOnApplyPalette(
		On.PlayerGraphics.orig_ApplyPalette orig, PlayerGraphics self,
		RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
	{
		// The original palette is applied first; these blocks then recolour player-controlled
		// slugpups and the tongue rope.
		orig(self, sLeaser, rCam, palette);
		if (self.player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Slugpup
			&& !self.player.isNPC 
			&& self.useJollyColor
			&& !self.player.abstractCreature.world.game.IsArenaSession)
		{
			Color color;
			// Outside arena, the body colour comes from the player's custom jolly colour or the
			// default jolly colour for that player number.
			if (RWCustom.Custom.rainWorld.options.jollyColorMode == Options.JollyColorMode.CUSTOM)
			{
				color = RWCustom.Custom.rainWorld.options.jollyPlayerOptionsArray[
					self.player.playerState.playerNumber].GetBodyColor();
			}
			else
			{
				color = PlayerGraphics.JollyColor(self.player.playerState.playerNumber, 0);
			}
			if (self.malnourished > 0f)
			{
				// Malnourishment greys the colour by up to 40 percent. After recovery the factor
				// shrinks by 0.005 per call until it reaches zero.
				float num = (self.player.Malnourished ? self.malnourished : Mathf.Max(0f, self.malnourished - 0.005f));
				color = Color.Lerp(color, Color.gray, 0.4f * num);
			}
			color = self.HypothermiaColorBlend(color);
			// Only non-AI players publish their body colour to the shared per-player colour array.
			if ((self.owner as Player).AI == null)
			{
				RainWorld.PlayerObjectBodyColors[self.player.playerState.playerNumber] = color;
			}
			// Every sprite except 9 takes the body colour; 11 is lightened 30 percent toward
			// white.
			for (int i = 0; i < sLeaser.sprites.Length; i++)
			{
				if (i != 9)
				{
					sLeaser.sprites[i].color = color;
				}
			}
			sLeaser.sprites[11].color = Color.Lerp(color, Color.white, 0.3f);
			sLeaser.sprites[10].color = color;
		}
		// In arena, player slugpups take the arena colour for their player number, with the same
		// malnourishment and hypothermia blending.
		if (self.player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Slugpup
			&& !self.player.isNPC && self.player.abstractCreature.world.game.IsArenaSession)
		{
			Color color = PlayerGraphics.SlugcatColor(SlugcatStats.Name.ArenaColor(
				self.player.playerState.playerNumber));
			if (self.malnourished > 0f)
			{
				float num = (self.player.Malnourished ? self.malnourished : Mathf.Max(0f, self.malnourished - 0.005f));
				color = Color.Lerp(color, Color.gray, 0.4f * num);
			}
			color = self.HypothermiaColorBlend(color);
			if ((self.owner as Player).AI == null)
			{
				RainWorld.PlayerObjectBodyColors[self.player.playerState.playerNumber] = color;
			}
			for (int i = 0; i < sLeaser.sprites.Length; i++)
			{
				if (i != 9)
				{
					sLeaser.sprites[i].color = color;
				}
			}
			sLeaser.sprites[11].color = Color.Lerp(color, Color.white, 0.3f);
			sLeaser.sprites[10].color = color;
		}
		// Tongue rope colours for non-Saint players with rope segments. Defaults are hue 0.95 to
		// 1, full saturation and lightness 0.75 to 0.9.
		if (self.ropeSegments != null && self.player.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Saint)
		{
			float hueStart = 0.95f;
			float hueEnd = 1f;
			float saturation = 1f;
			float lightStart = 0.75f;
			float lightEnd = 0.9f;
			// With custom or jolly colours, the ranges come from colour slot 2. The hue span of
			// 0.05 and the lightness span of 0.15 extend downward when they would pass 1; for
			// example hue 0.97 gives 0.92 to 0.97.
			if (PlayerGraphics.CustomColorsEnabled() || self.useJollyColor)
			{
				Vector3 hsl = Vector3.one;
				if (self.useJollyColor)
				{
					Color color = PlayerGraphics.JollyColor(self.player.playerState.playerNumber, 2);
					hsl = RWCustom.Custom.RGB2HSL(color);
				}
				else
				{
					hsl = RWCustom.Custom.RGB2HSL(PlayerGraphics.CustomColorSafety(2));
				}
				if (hsl.x > 0.95)
				{
					hueEnd = hsl.x;
					hueStart = hsl.x - 0.05f;
				}
				else
				{
					hueStart = hsl.x;
					hueEnd = hsl.x + 0.05f;
				}
				saturation = hsl.y;
				if (hsl.z > 0.85)
				{
					lightEnd = hsl.z;
					lightStart = hsl.z - 0.15f;
				}
				else
				{
					lightStart = hsl.z;
					lightEnd = hsl.z + 0.15f;
				}
			}
			// The vertex colours shade the rope across its length. The sine curve peaks in the
			// middle, so the colour rises from hueStart to hueEnd and falls back.
			for (int j = 0; j < (sLeaser.sprites[sLeaser.sprites.Length - 2]
				as TriangleMesh).verticeColors.Length; j++)
			{
				// Each vertex is blended 70 percent from the fog colour toward the rope colour.
				// Lightness follows the curve raised to 0.15, so it rises quickly near the ends.
				var curve = Mathf.Clamp(Mathf.Sin((float)j / ((sLeaser.sprites[sLeaser.sprites.Length - 2]
					as TriangleMesh).verticeColors.Length - 1) * Mathf.PI), 0f, 1f);
				(sLeaser.sprites[sLeaser.sprites.Length - 2] as TriangleMesh).verticeColors[j] = Color.Lerp(
					palette.fogColor, RWCustom.Custom.HSL2RGB(Mathf.Lerp(hueStart, hueEnd,
					curve), saturation, Mathf.Lerp(lightStart, lightEnd, Mathf.Pow(curve,
					0.15f))), 0.7f);
			}
		}
	}

	//hook
	private void PlayerGraphicsOnDrawSprites(
		On.PlayerGraphics.orig_DrawSprites orig, PlayerGraphics self,
		RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam,
		float timeStacker, Vector2 camPos)
	{
		// The original draw runs first; the code below then overrides face colour and positions
		// the extra sprites added at the end of the array.
		orig(self, sLeaser, rCam, timeStacker, camPos);
		if (self.player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Slugpup
			&& !self.player.isNPC && self.useJollyColor
			&& !self.player.abstractCreature.world.game.IsArenaSession)
		{
			Color color;
			// Sprite 9 takes the player's jolly face colour. Malnourishment blends it toward a
			// white and fog mix by 0.2 × factor², so half malnourishment gives 5 percent.
			if (RWCustom.Custom.rainWorld.options.jollyColorMode == Options.JollyColorMode.CUSTOM)
			{
				color = RWCustom.Custom.rainWorld.options.jollyPlayerOptionsArray[
					self.player.playerState.playerNumber].GetFaceColor();
			}
			else
			{
				color = PlayerGraphics.JollyColor(self.player.playerState.playerNumber, 1);
			}
			if (self.malnourished > 0f)
			{
				float num = (self.player.Malnourished ? self.malnourished : Mathf.Max( 0f, self.malnourished - 0.005f));
				color = Color.Lerp(color, Color.Lerp(Color.white,
					rCam.currentPalette.fogColor, 0.5f), 0.2f * num * num);
			}
			sLeaser.sprites[9].color = color;
		}
		if (self.player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Slugpup
			&& !self.player.isNPC && self.player.abstractCreature.world.game.IsArenaSession)
		{
			Color color;
			// Arena slugpups use a fixed face colour: white for player number 3 and the hex colour
			// below for everyone else.
			if (self.player.playerState.playerNumber != 3)
			{
				color = RWCustom.Custom.hexToColor("101010");
			}
			else
			{
				color = Color.white;
			}
			if (self.malnourished > 0f)
			{
				float num = (self.player.Malnourished ? self.malnourished : Mathf.Max( 0f, self.malnourished - 0.005f));
				color = Color.Lerp(color, Color.Lerp(Color.white,
					rCam.currentPalette.fogColor, 0.5f), 0.2f * num * num);
			}
			sLeaser.sprites[9].color = color;
		}
		if (self.player != null && self.player.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Saint)
		{
			// num3 counts the extra sprite slots at the end of the array, following the same rules
			// InitiateExtraSprites used when it filled them.
			int num3 = 0;
			if (self.ropeSegments != null)
			{
				num3++;
			}
			if (self.player.abstractCreature.world.name == "HR"
				&& self.player.playerState.playerNumber == 0 && AscendCheck(self.player))
			{
				// Ascension adds numGodPips + 3 slots. Counted from the end they hold a distortion
				// sprite, then a glow, then the emblem, then the pips.
				num3 += self.numGodPips + 3;
				// The distortion sprite sits on sprite 1 and grows to 15 × darkenFactor; at zero
				// darkening it is hidden.
				if (self.darkenFactor <= 0f)
				{
					sLeaser.sprites[sLeaser.sprites.Length - (num3 + 1)].isVisible = false;
				}
				else
				{
					sLeaser.sprites[sLeaser.sprites.Length - (num3 + 1)].isVisible = true;
					sLeaser.sprites[sLeaser.sprites.Length - (num3 + 1)].x
						= sLeaser.sprites[1].x;
					sLeaser.sprites[sLeaser.sprites.Length - (num3 + 1)].y
						= sLeaser.sprites[1].y;
					sLeaser.sprites[sLeaser.sprites.Length - (num3 + 1)].scale
						= 15f * self.darkenFactor;
				}
				// The glow sits at the burst cursor, shrinking from 50 to 2 as the charge's square
				// root rises, with alpha equal to the charge cubed. At charge 0.25 it has scale 26
				// and alpha about 0.016.
				if (self.player.killFac > 0f || self.player.forceBurst)
				{
					sLeaser.sprites[sLeaser.sprites.Length - num3].isVisible = true;
					sLeaser.sprites[sLeaser.sprites.Length - num3].x
						= sLeaser.sprites[3].x + self.player.burstX;
					sLeaser.sprites[sLeaser.sprites.Length - num3].y
						= sLeaser.sprites[3].y + self.player.burstY + 60f;
					float killFac = Mathf.Lerp(self.player.lastKillFac,
						self.player.killFac, timeStacker);
					sLeaser.sprites[sLeaser.sprites.Length - num3].scale
						= Mathf.Lerp(50f, 2f, Mathf.Pow(killFac, 0.5f));
					sLeaser.sprites[sLeaser.sprites.Length - num3].alpha
						= Mathf.Pow(killFac, 3f);
				}
				else
				{
					sLeaser.sprites[sLeaser.sprites.Length - num3].isVisible = false;
				}
				// While charging or forced, the emblem's mouth offset closes 30 percent of the gap
				// to the burst cursor per frame; otherwise it shrinks toward zero.
				if (self.player.killWait > self.player.lastKillWait
						|| self.player.killWait == 1f || self.player.forceBurst)
				{
					self.rubberMouseX += (self.player.burstX - self.rubberMouseX) * 0.3f;
					self.rubberMouseY += (self.player.burstY - self.rubberMouseY) * 0.3f;
				}
				else
				{
					self.rubberMouseX *= 0.15f;
					self.rubberMouseY *= 0.25f;
				}
				// The emblem's anchor trails sprite 3 smoothly but snaps to it when more than 100
				// away, for instance after a teleport.
				if (Mathf.Sqrt(Mathf.Pow(sLeaser.sprites[3].x - self.rubberMarkX, 2f)
					+ Mathf.Pow(sLeaser.sprites[3].y - self.rubberMarkY, 2f)) > 100f)
				{
					self.rubberMarkX = sLeaser.sprites[3].x;
					self.rubberMarkY = sLeaser.sprites[3].y;
				}
				else
				{
					self.rubberMarkX += (sLeaser.sprites[3].x - self.rubberMarkX) * 0.15f;
					self.rubberMarkY += (sLeaser.sprites[3].y - self.rubberMarkY) * 0.25f;
				}
				sLeaser.sprites[sLeaser.sprites.Length
					- num3 + 1].x = self.rubberMarkX;
				sLeaser.sprites[sLeaser.sprites.Length
					- num3 + 1].y = self.rubberMarkY + 60f;
				float emblemAlpha;
				// During ascension sprite 9 flashes a random colour each frame, sprites 10 and 11
				// are hidden, and the emblem copies sprite 9's colour.
				if (self.player.monkAscension)
				{
					sLeaser.sprites[9].color
						= RWCustom.Custom.HSL2RGB(UnityEngine.Random.value,
						UnityEngine.Random.value, UnityEngine.Random.value);
					sLeaser.sprites[10].alpha = 0f;
					sLeaser.sprites[11].alpha = 0f;
					sLeaser.sprites[sLeaser.sprites.Length
						- num3 + 1].color = sLeaser.sprites[9].color;
					emblemAlpha = 1f;
				}
				else
				{
					emblemAlpha = 0f;
				}
				float pipsAlpha;
				// Pips show while god time is below full or ascension is on, unless hideGodPips is
				// set. The ring radius eases 4.5 percent per frame toward 15 while ascending and 6
				// otherwise, and jumps straight to the target below 5.
				if (self.player.godTimer < self.player.maxGodTime || self.player.monkAscension)
				{
					if (!self.player.hideGodPips)
					{
						pipsAlpha = 1f;
						float targetRadius = 15f;
						if (!self.player.monkAscension)
						{
							targetRadius = 6f;
						}
						self.rubberRadius += (targetRadius - self.rubberRadius) * 0.045f;
						if (self.rubberRadius < 5f)
						{
							self.rubberRadius = targetRadius;
						}
						// Each pip fills its share of maxGodTime. With a share of 70 and godTimer
						// 175, pips 0 and 1 are full, pip 2 is at scale 0.5 and the rest are
						// empty.
						float pipShare = self.player.maxGodTime / self.numGodPips;
						for (int i = 0; i < self.numGodPips; i++)
						{
							float pipStart = pipShare * i;
							float pipEnd = pipShare * (i + 1);
							if (self.player.godTimer <= pipStart)
							{
								sLeaser.sprites[sLeaser.sprites.Length - num3 + i + 2].scale = 0f;
							}
							else if (self.player.godTimer >= pipEnd)
							{
								sLeaser.sprites[sLeaser.sprites.Length - num3 + i + 2].scale = 1f;
							}
							else
							{
								sLeaser.sprites[sLeaser.sprites.Length - num3 + i + 2].scale = (self.player.godTimer - pipStart) / pipShare;
							}
							if (self.player.karmaCharging > 0 && self.player.monkAscension)
							{
								sLeaser.sprites[sLeaser.sprites.Length - num3	+ i + 2].color
									= sLeaser.sprites[9].color;
							}
							else
							{
								sLeaser.sprites[sLeaser.sprites.Length - num3 + i + 2].color
									= PlayerGraphics.SlugcatColor(self.CharacterForColor);
							}
						}
					}
					else
					{
						pipsAlpha = 0f;
					}
				}
				else
				{
					pipsAlpha = 0f;
				}
				// Final emblem position: the anchor plus the mouth offset, 60 above, replacing the
				// position set earlier.
				sLeaser.sprites[sLeaser.sprites.Length - num3 + 1].x = self.rubberMarkX + self.rubberMouseX;
				sLeaser.sprites[sLeaser.sprites.Length - num3 + 1].y = self.rubberMarkY + 60f + self.rubberMouseY;
				// Emblem and pip alphas ease 5 percent per frame toward their targets, and visible
				// pips fade sprites 10 and 11.
				self.rubberAlphaEmblem += (emblemAlpha - self.rubberAlphaEmblem) * 0.05f;
				self.rubberAlphaPips += (pipsAlpha - self.rubberAlphaPips) * 0.05f;
				sLeaser.sprites[sLeaser.sprites.Length - num3 + 1].alpha = self.rubberAlphaEmblem;
				sLeaser.sprites[10].alpha *= 1f - self.rubberAlphaPips;
				sLeaser.sprites[11].alpha *= 1f - self.rubberAlphaPips;
				for (int j = sLeaser.sprites.Length - num3 + 2; j < sLeaser.sprites.Length - num3 + 2 + self.numGodPips; j++)
				{
					sLeaser.sprites[j].alpha = self.rubberAlphaPips;
					Vector2 vector2 = new Vector2(sLeaser.sprites[sLeaser.sprites.Length - num3 + 1].x,
						sLeaser.sprites[sLeaser.sprites.Length - num3 + 1].y);
					// Pips sit on a ring around the emblem, each rotated 360 / numGodPips degrees
					// further, starting from the Vector2.one direction scaled by the radius.
					vector2 += RWCustom.Custom.rotateVectorDeg(Vector2.one * self.rubberRadius, (j - 15) * (360f / self.numGodPips));
					sLeaser.sprites[j].x = vector2.x;
					sLeaser.sprites[j].y = vector2.y;
				}
			}
			// Builds the rope mesh as one quad per step, from the first rope segment to the face
			// sprite's world position, which anchors the last steps.
			if (self.player.room != null && self.ropeSegments != null)
			{
				float num5 = Mathf.Lerp(self.lastStretch, self.stretch, timeStacker);
				Vector2 vector = Vector2.Lerp(self.ropeSegments[0].lastPos, self.ropeSegments[0].pos, timeStacker);
				vector += RWCustom.Custom.DirVec(Vector2.Lerp(self.ropeSegments[1].lastPos,
					self.ropeSegments[1].pos, timeStacker), vector) * 1f;
				float num6 = 0f;
				for (int i = 1; i <= self.ropeSegments.Length + 1; i++)
				{
					float num9 = (float)i / (self.ropeSegments.Length - 1);
					Vector2 vector2;
					if (i >= self.ropeSegments.Length - 2)
					{
						vector2 = new Vector2(sLeaser.sprites[9].x + camPos.x, sLeaser.sprites[9].y + camPos.y);
					}
					else
					{
						vector2 = Vector2.Lerp(self.ropeSegments[i].lastPos, self.ropeSegments[i].pos, timeStacker);
					}
					Vector2 normalized = (vector - vector2).normalized;
					Vector2 vector3 = RWCustom.Custom.PerpendicularVector(normalized);
					// Width runs from 0.2 to 1.8. As stretch drops, the middle narrows more than
					// the ends, through the sine of the position along the rope.
					float num10 = 0.2f + 1.6f * Mathf.Lerp(1f, num5, Mathf.Pow(Mathf.Sin(num9 * Mathf.PI), 0.7f));
					Vector2 a = vector - vector3 * num10;
					Vector2 b = vector2 + vector3 * num10;
					float num11 = Mathf.Sqrt(Mathf.Pow(a.x - b.x, 2f) + Mathf.Pow(a.y - b.y, 2f));
					if (!float.IsNaN(num11))
					{
						num6 += num11;
					}
					// Each of the four vertex writes is bounds-checked, so steps past the mesh's
					// vertex count are dropped.
					if ((i - 1) * 4 < (sLeaser.sprites[sLeaser.sprites.Length - 2] as TriangleMesh).vertices.Length)
					{
						(sLeaser.sprites[sLeaser.sprites.Length - 2] as TriangleMesh).MoveVertice((i - 1) * 4, a - camPos);
					}
					if ((i - 1) * 4 + 1 < (sLeaser.sprites[sLeaser.sprites.Length - 2] as TriangleMesh).vertices.Length)
					{
						(sLeaser.sprites[sLeaser.sprites.Length - 2] as TriangleMesh).MoveVertice((i - 1) * 4 + 1, vector + vector3 * num10 - camPos);
					}
					if ((i - 1) * 4 + 2 < (sLeaser.sprites[sLeaser.sprites.Length - 2] as TriangleMesh).vertices.Length)
					{
						(sLeaser.sprites[sLeaser.sprites.Length - 2] as TriangleMesh).MoveVertice((i - 1) * 4 + 2, vector2 - vector3 * num10 - camPos);
					}
					if ((i - 1) * 4 + 3 < (sLeaser.sprites[sLeaser.sprites.Length - 2] as TriangleMesh).vertices.Length)
					{
						(sLeaser.sprites[sLeaser.sprites.Length - 2] as TriangleMesh).MoveVertice((i - 1) * 4 + 3, b - camPos);
					}
					vector = vector2;
				}
				// The rope mesh is visible only while the tongue is free or attached.
				if (self.player.tongue.Free || self.player.tongue.Attached)
				{
					sLeaser.sprites[sLeaser.sprites.Length - 2].isVisible = true;
				}
				else
				{
					sLeaser.sprites[sLeaser.sprites.Length - 2].isVisible = false;
				}
			}
		}
	}

	//hook
	private void PlayerGraphicsOnCtor(
		On.PlayerGraphics.orig_ctor orig, PlayerGraphics self,
		PhysicalObject ow)
	{
		// Twenty rope segments are created for SuperNight Night, and for non-Saint players built
		// in UG, CL or HR with the tongue option. Their presence is what the sprite, update and
		// draw hooks test for.
		orig(self, ow);
		if (USCOptions.SuperNight.Value && self.player.SlugCatClass == SlugcatStats.Name.Night
			|| USCOptions.AllTongueSaintEx.Value
			&& self.player.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Saint
			&& (self.player.abstractCreature.world.name == "UG"
			|| self.player.abstractCreature.world.name == "CL"
			|| self.player.abstractCreature.world.name == "HR"))
		{
			self.ropeSegments = new PlayerGraphics.RopeSegment[20];
			for (int i = 0; i < self.ropeSegments.Length; i++)
			{
				self.ropeSegments[i] = new PlayerGraphics.RopeSegment(i, self);
			}
		}
		// In a Spear campaign, non-Spear player 0 gets a body pearl. Its first sprite index
		// depends on the player's own class: 13 for Artificer, after the gills for Rivulet, after
		// pips and tentacles for Saint, 12 otherwise.
		if ((self.player.abstractCreature.world.game.IsStorySession
			&& self.player.abstractCreature.world.game.StoryCharacter
			== MoreSlugcatsEnums.SlugcatStatsName.Spear
			&& self.player.playerState.playerNumber == 0)
			&& self.player.slugcatStats.name != MoreSlugcatsEnums.SlugcatStatsName.Spear)
		{
			if (self.player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Artificer)
			{
				self.bodyPearl = new PlayerGraphics.CosmeticPearl(self, 13);
			}
			else if (self.player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Rivulet)
			{
				self.bodyPearl = new PlayerGraphics.CosmeticPearl(self, 12 + self.gills.numberOfSprites);
			}
			else if (self.player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Saint)
			{
				self.bodyPearl = new PlayerGraphics.CosmeticPearl(self, 15 + self.numGodPips + self.tentacles.Length * 2);
			}
			else
			{
				self.bodyPearl = new PlayerGraphics.CosmeticPearl(self, 12);
			}
		}
	}

	//hook
	private void PlayerGraphicsOnReset(On.PlayerGraphics.orig_Reset orig, PlayerGraphics self)
	{
		// After the original reset, rope segments are placed on the body with no velocity.
		orig(self);
		if (self.ropeSegments != null)
		{
			for (int i = 0; i < self.ropeSegments.Length; i++)
			{
				self.ropeSegments[i].pos = self.player.mainBodyChunk.pos;
				self.ropeSegments[i].lastPos = self.player.mainBodyChunk.pos;
				self.ropeSegments[i].vel *= 0f;
			}
		}
	}

	//il
	private void PlayerGraphicsILInitiateSprites(ILContext il)
	{
		// Finds where sprites[0] is about to be given its "BodyA" sprite. Index += 1 moves past
		// ldarg.1, and the emitted ldarg.0, ldarg.1 and delegate call leave the stack unchanged.
		// The delegate therefore swaps in a larger sprites array just before the game reads the
		// field.
		ILCursor cursor = new ILCursor(il);
		cursor.GotoNext(
			Il => Il.MatchLdarg(1),
			Il => Il.MatchLdfld<RoomCamera.SpriteLeaser>("sprites"),
			Il => Il.MatchLdcI4(0),
			Il => Il.MatchLdstr("BodyA"));
		cursor.Index += 1;
		cursor.Emit(OpCodes.Ldarg_0);
		cursor.Emit(OpCodes.Ldarg_1);
		cursor.EmitDelegate<Action<PlayerGraphics, RoomCamera.SpriteLeaser>>((selfIL, sLeaserIL) =>
		{
			// Extra slot count: body pearl sprites, replaced rather than added to by ascension's
			// numGodPips + 3 when both apply, plus 1 for the rope mesh.
			int num = 0;
			if (selfIL.player.abstractCreature.world.game.IsStorySession
				&& selfIL.player.abstractCreature.world.game.StoryCharacter
				== MoreSlugcatsEnums.SlugcatStatsName.Spear
				&& selfIL.player.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Spear
				&& selfIL.player.playerState.playerNumber == 0)
			{
				num = selfIL.bodyPearl.numberOfSprites;
			}
			if (selfIL.player.abstractCreature.world.name == "HR"
				&& selfIL.player.playerState.playerNumber == 0
				&& AscendCheck(selfIL.player))
			{
				num = selfIL.numGodPips + 3;
			}
			if (selfIL.ropeSegments != null
				&& selfIL.player.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Saint)
			{
				num++;
			}
			// Base sizes per class: Rivulet 13 plus gills, Saint 17 plus pips and two per
			// tentacle, Spear 13 plus specks and pearl, non-dream Artificer 14, others 13, each
			// with the extra slots added.
			if (selfIL.player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Rivulet)
			{
				sLeaserIL.sprites = new FSprite[13 + selfIL.gills.numberOfSprites + num];
				return;
			}
			if (selfIL.player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Saint)
			{
				sLeaserIL.sprites = new FSprite[17 + selfIL.numGodPips + selfIL.tentacles.Length * 2 + num];
				return;
			}
			if (selfIL.player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Spear)
			{
				sLeaserIL.sprites = new FSprite[13 + selfIL.tailSpecks.numberOfSprites + selfIL.bodyPearl.numberOfSprites + num];
				return;
			}
			if (selfIL.player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Artificer
				&& !selfIL.player.DreamState)
			{
				sLeaserIL.sprites = new FSprite[14 + num];
				return;
			}
			sLeaserIL.sprites = new FSprite[13 + num];
		});
		// Before the AddToContainer call, the extra sprites are created so they exist when the
		// sprites are added to containers.
		cursor.GotoNext(
			Il => Il.MatchLdarg(0),
			Il => Il.MatchLdarg(1),
			Il => Il.MatchLdarg(2),
			Il => Il.MatchLdnull(),
			Il => Il.MatchCallvirt<GraphicsModule>("AddToContainer"));
		cursor.Emit(OpCodes.Ldarg_0);
		cursor.Emit(OpCodes.Ldarg_1);
		cursor.Emit(OpCodes.Ldarg_2);
		cursor.EmitDelegate<Action<PlayerGraphics, RoomCamera.SpriteLeaser, RoomCamera>>(InitiateExtraSprites);
	}
		/// <summary>
		/// Recomputes the extra slot count with the same rules as the allocation delegate, and the
		/// two must stay in step. It then fills the ascension slots and puts the rope mesh in the
		/// second-to-last slot.
		/// </summary>
		private void InitiateExtraSprites(PlayerGraphics selfIL, RoomCamera.SpriteLeaser sLeaserIL, RoomCamera rCamIL)
		{
			int num = 0;
			if (selfIL.player.abstractCreature.world.game.IsStorySession
				&& selfIL.player.abstractCreature.world.game.StoryCharacter
				== MoreSlugcatsEnums.SlugcatStatsName.Spear
				&& selfIL.player.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Spear
				&& selfIL.player.playerState.playerNumber == 0)
			{
				num = selfIL.bodyPearl.numberOfSprites;
			}
			if (selfIL.player.abstractCreature.world.name == "HR"
				&& selfIL.player.playerState.playerNumber == 0 && AscendCheck(selfIL.player))
			{
				num = selfIL.numGodPips + 3;
			}
			if (selfIL.ropeSegments != null && selfIL.player.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Saint)
			{
				num++;
			}
			if (selfIL.player.abstractCreature.world.game.IsStorySession
				&& selfIL.player.abstractCreature.world.game.StoryCharacter
				== MoreSlugcatsEnums.SlugcatStatsName.Spear
				&& selfIL.player.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Spear
				&& selfIL.player.playerState.playerNumber == 0)
			{
				selfIL.bodyPearl.InitiateSprites(sLeaserIL, rCamIL);
			}
			if (selfIL.player.abstractCreature.world.name == "HR"
				&& selfIL.player.playerState.playerNumber == 0 && AscendCheck(selfIL.player))
			{
				// Fills the ascension slots counted from the end of the array: glow, emblem, the
				// pips after it, and the distortion sprite one slot before the glow.
				sLeaserIL.sprites[sLeaserIL.sprites.Length - num] = new FSprite("Futile_White", true);
				sLeaserIL.sprites[sLeaserIL.sprites.Length - num].shader
					= rCamIL.game.rainWorld.Shaders["FlatLight"];
				sLeaserIL.sprites[sLeaserIL.sprites.Length - num + 1]
					= new FSprite("guardEye", true);
				for (int i = 0; i < selfIL.numGodPips; i++)
				{
					sLeaserIL.sprites[sLeaserIL.sprites.Length - num + i + 2]
						= new FSprite("WormEye", true);
				}
				sLeaserIL.sprites[sLeaserIL.sprites.Length - (num + 1)]
					= new FSprite("Futile_White", true);
				sLeaserIL.sprites[sLeaserIL.sprites.Length - (num + 1)].shader
					= rCamIL.game.rainWorld.Shaders["GhostDistortion"];
			}
			// The rope mesh gets one quad per gap between segments, so 19 for the 20 segments from
			// the constructor hook.
			if (selfIL.ropeSegments != null && selfIL.player.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Saint)
			{
				sLeaserIL.sprites[sLeaserIL.sprites.Length - 2]
					= TriangleMesh.MakeLongMesh(selfIL.ropeSegments.Length - 1, false, true);
			}
		}

	//hook
	private void PlayerGraphicsOnMSCUpdate(On.PlayerGraphics.orig_MSCUpdate orig, PlayerGraphics self)
	{
		// After the original update, body pearls on non-Spear players are updated, since these
		// hooks add them.
		orig(self);
		if (self.player.room != null && self.bodyPearl != null
			&& self.player.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Spear)
		{
			self.bodyPearl.Update();
		}
		if (self.player.room != null && self.ropeSegments != null
			&& self.player.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Saint)
		{
			self.lastStretch = self.stretch;
			self.stretch = self.RopeStretchFac;
			// Rope positions run from the tongue's last rope point down to point 1, then the body.
			// Each segment is aligned by its fraction of the total length; gaps of 3 and 1 give
			// fractions 0, 0.75 and 1.
			List<Vector2> ropePositions = new List<Vector2>();
			for (int i = self.player.tongue.rope.TotalPositions - 1; i > 0; i--)
			{
				ropePositions.Add(self.player.tongue.rope.GetPosition(i));
			}
			ropePositions.Add(self.player.mainBodyChunk.pos);
			float ropeLength = 0f;
			for (int j = 1; j < ropePositions.Count; j++)
			{
				ropeLength += Vector2.Distance(ropePositions[j - 1], ropePositions[j]);
			}
			float lengthAlong = 0f;
			for (int k = 0; k < ropePositions.Count; k++)
			{
				if (k > 0)
				{
					lengthAlong += Vector2.Distance(ropePositions[k - 1], ropePositions[k]);
				}
				self.AlignRope(lengthAlong / ropeLength, ropePositions[k]);
			}
			// Segments update, then each is linked to the one before it, then bend claims are
			// cleared for the next frame.
			for (int i = 0; i < self.ropeSegments.Length; i++)
			{
				self.ropeSegments[i].Update();
			}
			for (int j = 1; j < self.ropeSegments.Length; j++)
			{
				self.ConnectRopeSegments(j, j - 1);
			}
			for (int c = 0; c < self.ropeSegments.Length; c++)
			{
				self.ropeSegments[c].claimedForBend = false;
			}
		}
	}

	//hook
	private void PlayerSessionRecordOnAddEat(
		On.PlayerSessionRecord.orig_AddEat orig,
		PlayerSessionRecord self, PhysicalObject eatenObject)
	{
		// Runs only when a non-Gourmand player eats in a Gourmand story campaign. It updates that
		// campaign's feast tracker the way Gourmand's own eating would.
		orig(self, eatenObject);
		//if the eater is not gourmand in a gourmand campaign
		if (eatenObject.room != null && eatenObject.room.game.IsStorySession
			&& eatenObject.room.game.StoryCharacter == MoreSlugcatsEnums.SlugcatStatsName.Gourmand
			&& eatenObject.room.game.Players[self.playerNumber] != null
			&& eatenObject.room.game.Players[self.playerNumber].realizedCreature != null
			&& (eatenObject.room.game.Players[self.playerNumber].realizedCreature as Player)
			.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Gourmand)
		{
			//gourmand tracker
			WinState.GourFeastTracker gourFeastTracker =
				eatenObject.room.game.GetStorySession.saveState.deathPersistentSaveData.winState
				.GetTracker(MoreSlugcatsEnums.EndgameID.Gourmand, true)
				as WinState.GourFeastTracker;
			for (int i = 0; i < gourFeastTracker.currentCycleProgress.Length; i++)
			{
				//if obj is creature
				if (eatenObject.abstractPhysicalObject.type == AbstractPhysicalObject.AbstractObjectType.Creature)
				{
					// For creatures, a positive value from the passage table replaces the slot's
					// progress. The first credit for a slot also shows karma and food for 300
					// ticks and plays a discovery sound.
					int currentValue = WinState.GourmandPassageCreaturesAtIndexContains(
						(eatenObject as Creature).Template.type, i);
					if (currentValue > 0)
					{
						//sound
						if (gourFeastTracker.currentCycleProgress[i] <= 0)
						{
							(eatenObject.room.game.Players[self.playerNumber]
								.realizedCreature as Player).showKarmaFoodRainTime = 300;
							eatenObject.room.PlaySound(
								MoreSlugcatsEnums.MSCSoundID.Karma_Pitch_Discovery,
								0f, 1f, 0.9f + UnityEngine.Random.value * 0.3f);
						}
						//update value
						gourFeastTracker.currentCycleProgress[i] = currentValue;
					}
				}
				//if obj meets requirements
				else if (WinState.GourmandPassageRequirementAtIndex(i) == eatenObject.abstractPhysicalObject.type
					|| (WinState.GourmandPassageRequirementAtIndex(i)
					== AbstractPhysicalObject.AbstractObjectType.SSOracleSwarmer
					&& eatenObject.abstractPhysicalObject.type
					== AbstractPhysicalObject.AbstractObjectType.SLOracleSwarmer))
				{
					//sound
					if (gourFeastTracker.currentCycleProgress[i] <= 0)
					{
						(eatenObject.room.game.Players[self.playerNumber]
							.realizedCreature as Player).showKarmaFoodRainTime = 300;
						// Objects that match a slot's requirement set it to 1; an SL oracle
						// swarmer also satisfies an SS swarmer slot.
						eatenObject.room.PlaySound(
							MoreSlugcatsEnums.MSCSoundID.Karma_Pitch_Discovery,
							0f, 1f, 0.9f + UnityEngine.Random.value * 0.3f);
					}
					//update value
					gourFeastTracker.currentCycleProgress[i] = 1;
				}
			}
		}
	}

	//hook
	public delegate bool orig_MeetRequirement(RegionGate self);
	/// <summary>
	/// In story sessions, an alive Artificer, or any alive player in an Artificer campaign with the
	/// static NonArtiScavKarma flag, can open a gate with a held scavenger. Otherwise the original
	/// requirement applies.
	/// </summary>
	public static bool RegionGate_MeetRequirement_get(orig_MeetRequirement orig, RegionGate self)
	{
		if (self.room.game.IsStorySession)
		{
			foreach (AbstractCreature abstractPlayer in self.room.game.AlivePlayers)
			{
				Player player = abstractPlayer.realizedCreature as Player;
				if (player != null && (player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Artificer
					|| (NonArtiScavKarma && self.room.game.StoryCharacter
					== MoreSlugcatsEnums.SlugcatStatsName.Artificer)))
				{
					if (player.grasps.Length != 0)
					{
						for (int j = 0; j < player.grasps.Length; j++)
						{
							if (player.grasps[j] != null && player.grasps[j].grabbedChunk != null
								&& player.grasps[j].grabbedChunk.owner is Scavenger)
							{
								// Karma counts current karma plus the held scavenger's karmic
								// potential; the scavenger does not need to be dead here.
								int karma = (self.room.game.session as StoryGameSession)
									.saveState.deathPersistentSaveData.karma
									+ (player.grasps[j].grabbedChunk.owner
									as Scavenger).abstractCreature.karmicPotential;
								// Robo-lock gates pass when the save has the robo and the mark,
								// outside SL, MS and DM.
								bool roboLockOpen = (self.karmaRequirements[self.letThroughDir ? 0 : 1]
									== MoreSlugcatsEnums.GateRequirement.RoboLock
									&& self.room.game.session is StoryGameSession
									&& (self.room.game.session as StoryGameSession).saveState.hasRobo
									&& (self.room.game.session as StoryGameSession)
									.saveState.deathPersistentSaveData.theMark
									&& self.room.world.region.name != "SL"
									&& self.room.world.region.name != "MS"
									&& self.room.world.region.name != "DM");
								int requirement = -1;
								bool karmaEnough = false;
								// Numeric requirements pass when requirement - 1 is at most the
								// boosted karma; requirement "5" with karma 2 and potential 2
								// gives 4 ≤ 4. Non-numeric requirements fail to parse and never
								// pass by karma.
								if (int.TryParse(self.karmaRequirements[self.letThroughDir ? 0 : 1]
									.value, NumberStyles.Any, CultureInfo.InvariantCulture, out
									requirement))
								{
									karmaEnough = (requirement - 1 <= karma);
								}
								if (roboLockOpen || karmaEnough || self.unlocked)
								{
									return true;
								}
								// Only the first scavenger grasp of each player is tested before
								// the loop moves on to the next player.
								break;
							}
						}
					}
				}
			}
		}
		return orig(self);
	}

	//hook
	private void ScavengerOnUpdate(On.Scavenger.orig_Update orig, Scavenger self, bool eu)
	{
		orig(self, eu);
		// While a player holds a scavenger in an Artificer campaign with the option on, its three
		// chunk masses are set to 0.05, 0.05 and 0.01 after every original update.
		if (USCOptions.NonArtiScavKarma.Value
			&& self != null && self.room != null && self.room.game != null
			&& self.room.game.StoryCharacter == MoreSlugcatsEnums.SlugcatStatsName.Artificer
			&& self.grabbedBy.Count > 0 && self.grabbedBy[0] != null
			&& self.grabbedBy[0].grabber is Player)
		{
			self.bodyChunks[0].mass = 0.05f;
			self.bodyChunks[1].mass = 0.05f;
			self.bodyChunks[2].mass = 0.01f;
		}
	}

	//hook
	private void SingularityBombOnCtor(
		On.MoreSlugcats.SingularityBomb.orig_ctor orig,
		SingularityBomb self,
		AbstractPhysicalObject abstractPhysicalObject, World world)
	{
		// Runs before the original constructor. In story campaigns other than Sofanthiel's, a bomb
		// made in a shelter, ancient shelter or gate is set to zero mode when a realized
		// Sofanthiel or SuperNight Night player has spent under 40 ticks in their current place.
		if (world.game.IsStorySession
			&& world.game.GetStorySession.saveStateNumber != MoreSlugcatsEnums.SlugcatStatsName.Sofanthiel)
		{
			if (abstractPhysicalObject.Room.shelter || abstractPhysicalObject.Room.isAncientShelter || abstractPhysicalObject.Room.gate)
			{
				foreach (AbstractCreature abstractPlayer in world.game.Players)
				{
					if (abstractPlayer.realizedCreature != null)
					{
						if ((abstractPlayer.realizedCreature as Player).SlugCatClass
							== MoreSlugcatsEnums.SlugcatStatsName.Sofanthiel || USCOptions.SuperNight.Value
							&& (abstractPlayer.realizedCreature as Player).SlugCatClass == SlugcatStats.Name.Night)
						{
							if (abstractPlayer.timeSpentHere < 40)
							{
								self.zeroMode = true;
								break;
							}
						}
					}
				}
			}
		}
		orig(self, abstractPhysicalObject, world);
	}

	/// <summary>
	/// Night, Sofanthiel and Slugpup are never hidden or unplayable, which lets the menus and the
	/// class-cycling hooks offer them.
	/// </summary>
	private bool SlugcatStatsOnHiddenOrUnplayableSlugcat(
		On.SlugcatStats.orig_HiddenOrUnplayableSlugcat orig,
		SlugcatStats.Name self)
	{
		if (self != SlugcatStats.Name.Night
			&& self != MoreSlugcatsEnums.SlugcatStatsName.Sofanthiel
			&& self != MoreSlugcatsEnums.SlugcatStatsName.Slugpup)
		{
			return orig(self);
		}
		return false;
	}

	/// <summary>
	/// Display names for the newly playable classes. Sofanthiel uses the InvName option, which is
	/// why the menu hooks relabel only when InvName differs from "Paincat".
	/// </summary>
	private string SlugcatStatsOnGetSlugcatName(On.SlugcatStats.orig_getSlugcatName orig, SlugcatStats.Name slugcat)
	{
		if (slugcat != null)
		{
			if (slugcat == SlugcatStats.Name.Night)
			{
				return "Nightcat";
			}
			if (slugcat == MoreSlugcatsEnums.SlugcatStatsName.Slugpup)
			{
				return "Pup";
			}
			if (slugcat == MoreSlugcatsEnums.SlugcatStatsName.Sofanthiel)
			{
				return USCOptions.InvName.Value;
			}
		}
		return orig(slugcat);
	}

	//hook
	private void SlugcatStatsOnCtor(On.SlugcatStats.orig_ctor orig, SlugcatStats self, SlugcatStats.Name slugcat, bool malnourished)
	{
		// Runs after the original stats are built, outside Expedition mode.
		orig(self, slugcat, malnourished);
		//if not expedition
		if (!(ModManager.Expedition
			&& RWCustom.Custom.rainWorld.ExpeditionMode))
		{
			// Stats built while the shared MS counter is above zero start with reduced lungsFac
			// for non-Rivulet classes, the same values PlayerOnUpdate writes in MS. This check
			// does not look at the campaign.
			if (USCOptions.NonRivuletMSLung.Value
				&& enteredMS > 0
				&& slugcat != MoreSlugcatsEnums.SlugcatStatsName.Rivulet)
			{
				if (slugcat == SlugcatStats.Name.Yellow)
				{
					self.lungsFac = MoreSlugcats.MMF.cfgMonkBreathTime.Value ? 0.18f : 0.27f;
				}
				else
				{
					self.lungsFac = 0.23f;
				}
			}
			// SuperNight Night stats overwrite the original values. Malnourishment lowers run,
			// climb and weight to 1.27, 1.2, 1.1 and 1.15.
			if (USCOptions.SuperNight.Value
				&& (slugcat == SlugcatStats.Name.Night))
			{
				self.lungsFac = 0.15f ;
				self.poleClimbSpeedFac = 1.8f;
				self.corridorClimbSpeedFac = 1.6f;
				self.throwingSkill = 2;
				self.bodyWeightFac = 1.35f;
				self.generalVisibilityBonus = -0.1f;
				self.visualStealthInSneakMode = 0.6f;
				self.loudnessFac = 0.75f;
				self.runspeedFac = 1.75f;
				if (malnourished)
				{
					self.runspeedFac = 1.27f;
					self.corridorClimbSpeedFac = 1.2f;
					self.poleClimbSpeedFac = 1.1f;
					self.bodyWeightFac = 1.15f;
				}
			}
		}
	}

	/// <summary>
	/// SuperNight makes Night able to maul; other classes use the original.
	/// </summary>
	private bool SlugcatStatsOnSlugcatCanMaul(On.SlugcatStats.orig_SlugcatCanMaul orig, SlugcatStats.Name slugcat)
	{
		if (USCOptions.SuperNight.Value && slugcat == SlugcatStats.Name.Night)
		{
			return true;
		}
		return orig(slugcat);
	}

	//hook
	private void SSOracleMeetPurpleOnUpdate(On.SSOracleBehavior.SSOracleMeetPurple.orig_Update orig, SSOracleBehavior.SSOracleMeetPurple self)
	{
		// After the original, a non-Spear player meeting this oracle is given a Spearmaster pearl
		// in the stomach unless one is already in the room or stomach. Any other stomach object is
		// regurgitated first.
		orig(self);
		if (self.owner.action != MoreSlugcatsEnums.SSOracleBehaviorAction.MeetPurple_getout
			&& self.owner.action != SSOracleBehavior.Action.ThrowOut_KillOnSight
			&& self.player.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Spear)
		{
			bool pearlFound = false;
			foreach (UpdatableAndDeletable updatableAndDeletable in self.oracle.room.updateList)
			{
				if (updatableAndDeletable is MoreSlugcats.SpearMasterPearl)
				{
					pearlFound = true;
					break;
				}
			}
			if (self.player.objectInStomach != null && self.player.objectInStomach.type
				== MoreSlugcatsEnums.AbstractObjectType.Spearmasterpearl)
			{
				pearlFound = true;
			}
			if (!pearlFound)
			{
				if (self.player.objectInStomach != null
					&& self.player.objectInStomach.type
					!= MoreSlugcatsEnums.AbstractObjectType.Spearmasterpearl)
				{
					self.player.Regurgitate();
				}
				self.player.objectInStomach = new MoreSlugcats.SpearMasterPearl
					.AbstractSpearMasterPearl(self.oracle.room.world, null, self.oracle
					.room.GetWorldCoordinate(self.player.mainBodyChunk.pos),
					self.oracle.room.game.GetNewID(), -1, -1, null);
			}
		}
		// After 100 ticks of the get-out action, other players in the room are pulled toward tile
		// (28, 32) unless in a narrow space. The pull is 2 × (1 - gravity), ramped from tick 20 to
		// 150, so at tick 85 it is half strength. On that tile they are sent into the shortcut at
		// node 1.
		if (self.owner.action == MoreSlugcatsEnums.SSOracleBehaviorAction
			.MeetPurple_getout && self.owner.inActionCounter > 100)
		{
			foreach (Player player in self.oracle.room.PlayersInRoom)
			{
				if (player != self.player)
				{
					if (!self.oracle.room.aimap.getAItile(player.mainBodyChunk.pos).narrowSpace)
					{
						player.mainBodyChunk.vel += RWCustom.Custom.DirVec(player.mainBodyChunk.pos,
							self.oracle.room.MiddleOfTile(28, 32)) * 2f * (1f - self.oracle.room.gravity)
							* Mathf.InverseLerp(20f, 150f, self.inActionCounter);
					}
					if (self.oracle.room.GetTilePosition(player.mainBodyChunk.pos)
						== new RWCustom.IntVector2(28, 32) && !player.enteringShortCut.HasValue)
					{
						player.enteringShortCut = new RWCustom.IntVector2?(self.oracle.room.ShortcutLeadingToNode(1).StartTile);
					}
				}
			}
		}
	}

	//hook
	private void RainWorldOnOnModsInit(
		On.RainWorld.orig_OnModsInit orig, RainWorld self)
	{
		// The original initialisation runs first. The options are registered on every call, before
		// the IsInit check.
		orig(self);
		try
		{
			MachineConnector.SetRegisteredOI("zalnovia.unshackledcoop", USCOptions);
			//OnModsInit can run more than once
			if (this.IsInit)
			{
				return;
			}
			// All On and IL hooks are added here. An IL hook whose pattern is missing throws from
			// its GotoNext, which lands in the catch below.
			On.SlugcatStats.HiddenOrUnplayableSlugcat
				+= this.SlugcatStatsOnHiddenOrUnplayableSlugcat;
			On.JollyCoop.JollyCustom.ForceActivateWithMSC
				+= this.JollyCustomOnForceActivateWithMSC;
			On.PlayerGraphics.ApplyPalette
				+= this.PlayerGraphicsOnApplyPalette;
			On.PlayerGraphics.DrawSprites
				+= this.PlayerGraphicsOnDrawSprites;
			On.MoreSlugcats.MSCRoomSpecificScript.MS_HEARTWARP.Update
				+= this.MSCRoomSpecificMS_HEARTWARPOnUpdate;
			On.MoreSlugcats.MSCRoomSpecificScript.MS_bitterstart.Update
				+= this.MSCRoomSpecificMS_bitterstartOnUpdate;
			On.MoreSlugcats.MSCRoomSpecificScript.MS_COMMS_RivEnding.Update
				+= this.MSCRoomSpecificMS_COMMS_RivEndingOnUpdate;
			On.MoreSlugcats.MSCRoomSpecificScript.GW_E02_RivEnding.Update
				+= this.MSCRoomSpecificGW_E02_RivEndingOnUpdate;
			On.MoreSlugcats.MSCRoomSpecificScript.SI_A07_RivEnding.Update
				+= this.MSCRoomSpecificSI_A07_RivEndingOnUpdate;
			On.PlayerGraphics.ctor
				+= this.PlayerGraphicsOnCtor;
			On.SSOracleBehavior.SSOracleMeetPurple.Update
				+= this.SSOracleMeetPurpleOnUpdate;
			On.Player.Update += this.PlayerOnUpdate;
			On.SlugcatStats.getSlugcatName
				+= this.SlugcatStatsOnGetSlugcatName;
			On.JollyCoop.JollyMenu.JollyPlayerSelector.Update
				+= this.JollyPlayerSelectorOnUpdate;
			On.Menu.SlugcatSelectMenu.RefreshJollySummary
				+= this.SlugcatSelectMenuOnRefreshJollySummary;
			On.HUD.HUD.InitSinglePlayerHud
				+= this.HUDOnInitSinglePlayerHud;
			On.PlayerSessionRecord.AddEat
				+= this.PlayerSessionRecordOnAddEat;
			On.Player.CanEatMeat
				+= this.PlayerOnCanEatMeat;
			On.Player.EatMeatUpdate
				+= this.PlayerOnEatMeatUpdate;
			On.MoreSlugcats.SingularityBomb.ctor
				+= this.SingularityBombOnCtor;
			On.MoreSlugcats.MSCRoomSpecificScript.SI_SAINTINTRO_tut.Update
				+= this.MSCRoomSpecificSI_SAINTINTRO_tutOnUpdate;
			On.SlugcatStats.ctor
				+= this.SlugcatStatsOnCtor;
			On.Player.SaintTongueCheck += this.PlayerOnSaintTongueCheck;
			On.Player.SlugSlamConditions += this.PlayerOnSlugSlamConditions;
			On.Player.ClassMechanicsSaint += this.PlayerOnClassMechanicsSaint;
			On.PlayerGraphics.Reset += this.PlayerGraphicsOnReset;
			IL.PlayerGraphics.InitiateSprites += this.PlayerGraphicsILInitiateSprites;
			On.PlayerGraphics.MSCUpdate += this.PlayerGraphicsOnMSCUpdate;
			On.Player.ctor += this.PlayerOnCtor;
			On.SlugcatStats.SlugcatCanMaul += this.SlugcatStatsOnSlugcatCanMaul;
			On.Player.ThrownSpear += this.PlayerOnThrownSpear;
			On.Player.Grabability += this.PlayerOnGrabability;
			On.WaterNut.Update += this.WaterNutOnUpdate;
			On.Player.CraftingResults += this.PlayerOnCraftingResults;
			On.Player.GraspsCanBeCrafted += this.PlayerOnGraspsCanBeCrafted;
			On.Player.Collide += this.PlayerOnCollide;
			On.Scavenger.Update += this.ScavengerOnUpdate;
			On.JollyCoop.JollyMenu.JollySlidingMenu.NextClass += this.JollySlidingMenuOnNextClass;
			On.Menu.MultiplayerMenu.NextClass += this.MultiplayerMenuOnNextClass;
			IL.Player.ctor += this.PlayerILCtor;
			IL.VoidSea.VoidSeaScene.SaintEndUpdate
				+= this.VoidSeaSceneILSaintEndUpdate;
			IL.Player.ClassMechanicsArtificer
				+= this.PlayerILClassMechanicsArtificer;
			// Session start and game shutdown both call ClearMemory, so no warp flag or region
			// counter carries between games.
			On.RainWorldGame.ShutDownProcess += this.RainWorldGameOnShutDownProcess;
			On.GameSession.ctor += this.GameSessionOnCtor;
			// Set last, so a failure part way through leaves IsInit false.
			IsInit = true;
		}
		catch (Exception exception)
		{
			// Logged through the plugin logger and rethrown so the failure is not swallowed.
			Logger.LogError(exception);
			throw;
		}
	}

	/// <summary>
	/// Clears region counters and flags after the game process shuts down.
	/// </summary>
	private void RainWorldGameOnShutDownProcess(On.RainWorldGame.orig_ShutDownProcess orig, RainWorldGame self)
	{
		orig(self);
		ClearMemory();
	}

	/// <summary>
	/// Copies the options that static getter hooks read, so they hold for the whole new session,
	/// then resets per-session state.
	/// </summary>
	private void GameSessionOnCtor(On.GameSession.orig_ctor orig, GameSession self, RainWorldGame game)
	{
		orig(self, game);
		NonArtiScavKarma = USCOptions.NonArtiScavKarma.Value;
		RMHighAgility = USCOptions.RMHighAgility.Value;
		InvCC = USCOptions.InvCC.Value;
		SuperNight = USCOptions.SuperNight.Value;
		ClearMemory();
	}

	/// <summary>
	/// Returns every per-session field to its initial value, including reInitGraphics back to true.
	/// </summary>
	private void ClearMemory()
	{
		partnersWarped = false;
		partnersPlaced = false;
		enteredMS = 0;
		exitedMS = 0;
		enteredRM = 0;
		exitedRM = 0;
		enteredST = 0;
		exitedST = 0;
		nonSaintAscendTut = false;
		reInitGraphics = true;
	}

	//il
	private void VoidSeaSceneILSaintEndUpdate(ILContext il)
	{
		// Finds where the Saint ending reads a player's graphics tentacles and tentaclesVisible,
		// and removes 13 instructions from the match: the eight matched and five that follow.
		ILCursor cursor = new ILCursor(il);
		cursor.GotoNext(
			Il => Il.MatchLdloc(1),
			Il => Il.MatchCallvirt<PhysicalObject>("get_graphicsModule"),
			Il => Il.MatchIsinst<PlayerGraphics>(),
			Il => Il.MatchLdfld<PlayerGraphics>("tentacles"),
			Il => Il.MatchLdloc(1),
			Il => Il.MatchCallvirt<PhysicalObject>("get_graphicsModule"),
			Il => Il.MatchIsinst<PlayerGraphics>(),
			Il => Il.MatchLdfld<PlayerGraphics>("tentaclesVisible"));
		cursor.RemoveRange(13);
	}

	//hook
	private void WaterNutOnUpdate(On.WaterNut.orig_Update orig, WaterNut self, bool eu)
	{
		// After the original update, with SuperNight on, a nut held by a Night player loses one
		// extra swell count per call. Any nut whose count is under 1 swells, whoever holds it.
		orig(self, eu);
		//if not expedition
		if (!(ModManager.Expedition
			&& RWCustom.Custom.rainWorld.ExpeditionMode))
		{
			if (USCOptions.SuperNight.Value)
			{
				for (int num = 0; num < self.grabbedBy.Count; num++)
				{
					if (self.grabbedBy[num].grabber is Player && (self.grabbedBy[num].grabber as Player).SlugCatClass == SlugcatStats.Name.Night)
					{
						self.swellCounter--;
						break;
					}
				}
				if (self.swellCounter < 1)
				{
					self.Swell();
				}
			}
		}
	}
}
}

// Stand-in for the game's More Slugcats classes: its enums and settings, room scripts, fades, items,
// the Gourmand's meter and crafting, and the void sea scene (plain state, the least each method says).
using System.Collections.Generic;
using UnityEngine;

namespace MoreSlugcats
{
	/// <summary>
	/// Imitates the More Slugcats enums, settings, room scripts, items, Gourmand meter and
	/// crafting, and the void sea scene as plain state. Most Update methods and constructors only
	/// pass a small default body through the hook runner, so a plugin's hooks wrap that default
	/// rather than the game's behaviour.
	/// </summary>
	public static class MoreSlugcatsEnums
	{
		public static class SlugcatStatsName
		{
			public static readonly SlugcatStats.Name Gourmand = new SlugcatStats.Name("Gourmand", true);
			public static readonly SlugcatStats.Name Artificer = new SlugcatStats.Name("Artificer", true);
			public static readonly SlugcatStats.Name Rivulet = new SlugcatStats.Name("Rivulet", true);
			public static readonly SlugcatStats.Name Spear = new SlugcatStats.Name("Spear", true);
			public static readonly SlugcatStats.Name Saint = new SlugcatStats.Name("Saint", true);
			public static readonly SlugcatStats.Name Sofanthiel = new SlugcatStats.Name("Sofanthiel", true);
			public static readonly SlugcatStats.Name Slugpup = new SlugcatStats.Name("Slugpup", true);

			static SlugcatStatsName() { }
		}

		public static class CreatureTemplateType
		{
			public static readonly CreatureTemplate.Type SlugNPC = new CreatureTemplate.Type("SlugNPC", true);
		}

		public static class AbstractObjectType
		{
			public static readonly AbstractPhysicalObject.AbstractObjectType SingularityBomb = new AbstractPhysicalObject.AbstractObjectType("SingularityBomb", true);
			public static readonly AbstractPhysicalObject.AbstractObjectType Spearmasterpearl = new AbstractPhysicalObject.AbstractObjectType("Spearmasterpearl", true);
		}

		public static class GateRequirement
		{
			public static readonly RegionGate.GateRequirement RoboLock = new RegionGate.GateRequirement("R", true);
		}

		public static class SSOracleBehaviorAction
		{
			public static readonly SSOracleBehavior.Action MeetPurple_Init = new SSOracleBehavior.Action("MeetPurple_Init", true);
			public static readonly SSOracleBehavior.Action MeetPurple_getout = new SSOracleBehavior.Action("MeetPurple_getout", true);
		}

		public static class MSCSoundID
		{
			public static readonly SoundID Karma_Pitch_Discovery = new SoundID("Karma_Pitch_Discovery", true);
		}

		public static class EndgameID
		{
			public static readonly WinState.EndgameID Gourmand = new WinState.EndgameID("Gourmand", true);
		}
	}

	public static class MMF
	{
		public static Configurable<bool> cfgMonkBreathTime = new Configurable<bool>("cfgMonkBreathTime", false);
		public static Configurable<bool> cfgOldTongue = new Configurable<bool>("cfgOldTongue", false);
	}

	public class FadeOut : UpdatableAndDeletable
	{
		public float fade, duration;

		/// <summary>
		/// The color and fadeIn arguments are ignored here, so fade always climbs from 0 toward 1
		/// by 1/duration per update (duration 40 gives 0.025 per update, about 40 updates to
		/// finish). In the game, fadeIn runs the fade the other way and the color tints the screen.
		/// </summary>
		public FadeOut(Room room, Color color, float duration, bool fadeIn)
		{
			this.room = room;
			this.duration = duration;
		}

		public override void Update(bool eu) => fade = Mathf.Min(fade + 1f / duration, 1f);

		public bool IsDoneFading() => fade >= 1f;
	}

	public class MSCRoomSpecificScript
	{
		// Moves the player's creature to a spot in another room.
		public static void RoomWarp(Player player, Room room, string newRoom, WorldCoordinate position, bool releaseGrasps)
			=> player.abstractCreature.pos = position;

		public class MS_HEARTWARP : UpdatableAndDeletable
		{
			public Player player;
			public FadeOut fadeOut;
			public float afterFadeTime;

			public MS_HEARTWARP(Room room) { this.room = room; }

			public override void Update(bool eu) => On.MoreSlugcats.MSCRoomSpecificScript.MS_HEARTWARP.UpdateHooks.Run((self, e) =>
			{
				if (self.fadeOut != null && self.fadeOut.IsDoneFading())
				{
					self.afterFadeTime++;
				}
			})(this, eu);
		}

		public class MS_bitterstart : UpdatableAndDeletable
		{
			public int waitCounter = 40;

			public MS_bitterstart(Room room) { this.room = room; }

			public override void Update(bool eu) => On.MoreSlugcats.MSCRoomSpecificScript.MS_bitterstart.UpdateHooks.Run((self, e) =>
			{
				if (self.waitCounter > 0)
				{
					self.waitCounter--;
				}
			})(this, eu);
		}

		public class MS_COMMS_RivEnding : UpdatableAndDeletable
		{
			public FadeOut fadeOut;
			public MS_COMMS_RivEnding(Room room) { this.room = room; }
			public override void Update(bool eu) => On.MoreSlugcats.MSCRoomSpecificScript.MS_COMMS_RivEnding.UpdateHooks.Run((self, e) => { })(this, eu);
		}

		public class GW_E02_RivEnding : UpdatableAndDeletable
		{
			public GW_E02_RivEnding(Room room) { this.room = room; }
			public override void Update(bool eu) => On.MoreSlugcats.MSCRoomSpecificScript.GW_E02_RivEnding.UpdateHooks.Run((self, e) => { })(this, eu);
		}

		public class SI_A07_RivEnding : UpdatableAndDeletable
		{
			public SI_A07_RivEnding(Room room) { this.room = room; }
			public override void Update(bool eu) => On.MoreSlugcats.MSCRoomSpecificScript.SI_A07_RivEnding.UpdateHooks.Run((self, e) => { })(this, eu);
		}

		public class SI_SAINTINTRO_tut : UpdatableAndDeletable
		{
			public bool setStomach;
			public int counter, awakeCounter;

			public SI_SAINTINTRO_tut(Room room) { this.room = room; }

			public override void Update(bool eu) => On.MoreSlugcats.MSCRoomSpecificScript.SI_SAINTINTRO_tut.UpdateHooks.Run((self, e) => self.counter++)(this, eu);
		}
	}

	public class Love : UpdatableAndDeletable
	{
		public object animator;
		public int timeUntilReboot;
		public Vector2 pos;

		public void InitiateReboot() => timeUntilReboot = 200;
	}

	public class SingularityBomb : Weapon
	{
		public bool zeroMode;

		public SingularityBomb(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject)
		{
			On.MoreSlugcats.SingularityBomb.ctorHooks.Run((self, a, w) => { })(this, abstractPhysicalObject, world);
		}
	}

	public class SpearMasterPearl : PhysicalObject
	{
		public SpearMasterPearl(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject) { }

		public class AbstractSpearMasterPearl : AbstractPhysicalObject
		{
			public AbstractSpearMasterPearl(World world, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID,
				int originRoom, int placedObjectIndex, object consumableData)
				: base(world, MoreSlugcatsEnums.AbstractObjectType.Spearmasterpearl, realizedObject, pos, ID) { }
		}
	}

	public class GourmandMeter : HUD.HudPart
	{
		public GourmandMeter(HUD.HUD hud, FContainer fContainer) : base(hud) { }
	}

	public static class GourmandCombos
	{
		// Two held weapons make a spear; the Gourmand makes one from any two held objects.
		public static AbstractPhysicalObject.AbstractObjectType CraftingResults_ObjectData(Creature.Grasp graspA, Creature.Grasp graspB, bool canMakeFromAny)
		{
			if (graspA == null || graspB == null)
			{
				return null;
			}
			// This fixed rule stands in for the game's table of Gourmand recipes, so every allowed
			// pair gives a spear.
			return canMakeFromAny || graspA.grabbed is Weapon && graspB.grabbed is Weapon ? AbstractPhysicalObject.AbstractObjectType.Spear : null;
		}
	}
}

namespace VoidSea
{
	public class VoidSeaScene : UpdatableAndDeletable
	{
		public Vector2 saintEndPos = new Vector2(500f, 500f);

		public VoidSeaScene(Room room) { this.room = room; }

		public void SaintEndUpdate() => On.VoidSea.VoidSeaScene.SaintEndUpdateHooks.Run(self => self.orig_SaintEndUpdate())(this);

		// The players' tentacles are laid out and their bodies held at the end spot.
		private void orig_SaintEndUpdate()
		{
			for (int i = 0; i < room.game.Players.Count; i++)
			{
				Player p = room.game.Players[i].realizedCreature as Player;
				if (p != null)
				{
					(p.graphicsModule as PlayerGraphics).tentacles[(p.graphicsModule as PlayerGraphics).tentaclesVisible].Reset(p.mainBodyChunk.pos);
					p.SuperHardSetPosition(saintEndPos);
				}
			}
		}
	}
}

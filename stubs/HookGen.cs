// Stand-in for HookGen: the On.* and IL.* events of the game's methods, and the chain that runs them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using MonoMod.Cil;
using MonoMod.RuntimeDetour;
using MonoMod.Utils;

// The hooks of one game method: the last one subscribed runs first, its orig calling the one
// before, down to the method's own body (or the body that its IL hooks made).
public class HookList<TOrig> where TOrig : Delegate
{
	private readonly List<Delegate> hooks = new List<Delegate>();
	private readonly List<ILContext.Manipulator> manipulators = new List<ILContext.Manipulator>();
	private TOrig ilBody;
	private TOrig chain;
	private TOrig chainBody;

	public void Add(Delegate hook)
	{
		hooks.Add(hook);
		chain = null;
	}

	public void Remove(Delegate hook)
	{
		hooks.Remove(hook);
		chain = null;
	}

	// Reads the method's body with Cecil, runs every manipulator on it and compiles the result.
	public void AddIL(Type type, string method, ILContext.Manipulator manipulator)
	{
		manipulators.Add(manipulator);
		DynamicMethodDefinition dmd = new DynamicMethodDefinition(type.GetMethod(method,
			BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static));
		foreach (ILContext.Manipulator m in manipulators)
		{
			new ILContext(dmd.Definition).Invoke(m);
		}
		ilBody = (TOrig)dmd.Generate().CreateDelegate(typeof(TOrig));
		chain = null;
	}

	/// <summary>
	/// Hooks here take effect only when a method passes its own body through Run, so code that
	/// skips Run also skips its hooks. MonoMod's On events detour the method itself, so every call
	/// goes through them.
	/// </summary>
	public TOrig Run(TOrig body)
	{
		if (chain == null || chainBody != body)
		{
			chainBody = body;
			chain = ilBody ?? body;
			foreach (Delegate hook in hooks)
			{
				chain = (TOrig)HookGen.Wrap(hook, chain, typeof(TOrig));
			}
		}
		return chain;
	}
}

public static class HookGen
{
	// A delegate of origType that calls hook with inner as its orig and the same arguments.
	public static Delegate Wrap(Delegate hook, Delegate inner, Type origType)
	{
		ParameterExpression[] args = origType.GetMethod("Invoke").GetParameters()
			.Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
		return Expression.Lambda(origType, Expression.Invoke(Expression.Constant(hook),
			new Expression[] { Expression.Constant(inner, inner.GetType()) }.Concat(args)), args).Compile();
	}

	// A property getter that runs through the Hooks recorded against it (MonoMod.RuntimeDetour).
	public static TResult Get<TSelf, TResult>(TSelf self, string property, Func<TSelf, TResult> body)
	{
		// Here only getters written to call Get see the Hooks recorded in Hook.Recorded. A MonoMod
		// Hook detours the getter itself, so every read of the property goes through it.
		MethodBase getter = typeof(TSelf).GetProperty(property).GetGetMethod();
		Func<TSelf, TResult> chain = body;
		if (Hook.Recorded.TryGetValue(getter, out List<MethodInfo> targets))
		{
			foreach (MethodInfo to in targets)
			{
				Func<TSelf, TResult> inner = chain;
				ParameterExpression p = Expression.Parameter(typeof(TSelf));
				Delegate orig = Expression.Lambda(to.GetParameters()[0].ParameterType,
					Expression.Invoke(Expression.Constant(inner), p), p).Compile();
				chain = s => (TResult)to.Invoke(null, new object[] { orig, s });
			}
		}
		return chain(self);
	}
}

namespace On
{
	public static class RainWorld
	{
		public delegate void orig_OnModsInit(global::RainWorld self);
		public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
		public static readonly HookList<orig_OnModsInit> OnModsInitHooks = new HookList<orig_OnModsInit>();
		public static event hook_OnModsInit OnModsInit { add { OnModsInitHooks.Add(value); } remove { OnModsInitHooks.Remove(value); } }
	}
	public static class Player
	{
		public delegate void orig_ctor(global::Player self, global::AbstractCreature abstractCreature, global::World world);
		public delegate void hook_ctor(orig_ctor orig, global::Player self, global::AbstractCreature abstractCreature, global::World world);
		public static readonly HookList<orig_ctor> ctorHooks = new HookList<orig_ctor>();
		public static event hook_ctor ctor { add { ctorHooks.Add(value); } remove { ctorHooks.Remove(value); } }
		public delegate void orig_Update(global::Player self, bool eu);
		public delegate void hook_Update(orig_Update orig, global::Player self, bool eu);
		public static readonly HookList<orig_Update> UpdateHooks = new HookList<orig_Update>();
		public static event hook_Update Update { add { UpdateHooks.Add(value); } remove { UpdateHooks.Remove(value); } }
		public delegate bool orig_SaintTongueCheck(global::Player self);
		public delegate bool hook_SaintTongueCheck(orig_SaintTongueCheck orig, global::Player self);
		public static readonly HookList<orig_SaintTongueCheck> SaintTongueCheckHooks = new HookList<orig_SaintTongueCheck>();
		public static event hook_SaintTongueCheck SaintTongueCheck { add { SaintTongueCheckHooks.Add(value); } remove { SaintTongueCheckHooks.Remove(value); } }
		public delegate bool orig_CanEatMeat(global::Player self, global::Creature crit);
		public delegate bool hook_CanEatMeat(orig_CanEatMeat orig, global::Player self, global::Creature crit);
		public static readonly HookList<orig_CanEatMeat> CanEatMeatHooks = new HookList<orig_CanEatMeat>();
		public static event hook_CanEatMeat CanEatMeat { add { CanEatMeatHooks.Add(value); } remove { CanEatMeatHooks.Remove(value); } }
		public delegate void orig_EatMeatUpdate(global::Player self, int graspIndex);
		public delegate void hook_EatMeatUpdate(orig_EatMeatUpdate orig, global::Player self, int graspIndex);
		public static readonly HookList<orig_EatMeatUpdate> EatMeatUpdateHooks = new HookList<orig_EatMeatUpdate>();
		public static event hook_EatMeatUpdate EatMeatUpdate { add { EatMeatUpdateHooks.Add(value); } remove { EatMeatUpdateHooks.Remove(value); } }
		public delegate bool orig_SlugSlamConditions(global::Player self, global::PhysicalObject otherObject);
		public delegate bool hook_SlugSlamConditions(orig_SlugSlamConditions orig, global::Player self, global::PhysicalObject otherObject);
		public static readonly HookList<orig_SlugSlamConditions> SlugSlamConditionsHooks = new HookList<orig_SlugSlamConditions>();
		public static event hook_SlugSlamConditions SlugSlamConditions { add { SlugSlamConditionsHooks.Add(value); } remove { SlugSlamConditionsHooks.Remove(value); } }
		public delegate void orig_ClassMechanicsSaint(global::Player self);
		public delegate void hook_ClassMechanicsSaint(orig_ClassMechanicsSaint orig, global::Player self);
		public static readonly HookList<orig_ClassMechanicsSaint> ClassMechanicsSaintHooks = new HookList<orig_ClassMechanicsSaint>();
		public static event hook_ClassMechanicsSaint ClassMechanicsSaint { add { ClassMechanicsSaintHooks.Add(value); } remove { ClassMechanicsSaintHooks.Remove(value); } }
		public delegate void orig_ClassMechanicsArtificer(global::Player self);
		public delegate void hook_ClassMechanicsArtificer(orig_ClassMechanicsArtificer orig, global::Player self);
		public static readonly HookList<orig_ClassMechanicsArtificer> ClassMechanicsArtificerHooks = new HookList<orig_ClassMechanicsArtificer>();
		public static event hook_ClassMechanicsArtificer ClassMechanicsArtificer { add { ClassMechanicsArtificerHooks.Add(value); } remove { ClassMechanicsArtificerHooks.Remove(value); } }
		public delegate void orig_ThrownSpear(global::Player self, global::Spear spear);
		public delegate void hook_ThrownSpear(orig_ThrownSpear orig, global::Player self, global::Spear spear);
		public static readonly HookList<orig_ThrownSpear> ThrownSpearHooks = new HookList<orig_ThrownSpear>();
		public static event hook_ThrownSpear ThrownSpear { add { ThrownSpearHooks.Add(value); } remove { ThrownSpearHooks.Remove(value); } }
		public delegate global::Player.ObjectGrabability orig_Grabability(global::Player self, global::PhysicalObject obj);
		public delegate global::Player.ObjectGrabability hook_Grabability(orig_Grabability orig, global::Player self, global::PhysicalObject obj);
		public static readonly HookList<orig_Grabability> GrababilityHooks = new HookList<orig_Grabability>();
		public static event hook_Grabability Grabability { add { GrababilityHooks.Add(value); } remove { GrababilityHooks.Remove(value); } }
		public delegate global::AbstractPhysicalObject.AbstractObjectType orig_CraftingResults(global::Player self);
		public delegate global::AbstractPhysicalObject.AbstractObjectType hook_CraftingResults(orig_CraftingResults orig, global::Player self);
		public static readonly HookList<orig_CraftingResults> CraftingResultsHooks = new HookList<orig_CraftingResults>();
		public static event hook_CraftingResults CraftingResults { add { CraftingResultsHooks.Add(value); } remove { CraftingResultsHooks.Remove(value); } }
		public delegate bool orig_GraspsCanBeCrafted(global::Player self);
		public delegate bool hook_GraspsCanBeCrafted(orig_GraspsCanBeCrafted orig, global::Player self);
		public static readonly HookList<orig_GraspsCanBeCrafted> GraspsCanBeCraftedHooks = new HookList<orig_GraspsCanBeCrafted>();
		public static event hook_GraspsCanBeCrafted GraspsCanBeCrafted { add { GraspsCanBeCraftedHooks.Add(value); } remove { GraspsCanBeCraftedHooks.Remove(value); } }
		public delegate void orig_Collide(global::Player self, global::PhysicalObject otherObject, int myChunk, int otherChunk);
		public delegate void hook_Collide(orig_Collide orig, global::Player self, global::PhysicalObject otherObject, int myChunk, int otherChunk);
		public static readonly HookList<orig_Collide> CollideHooks = new HookList<orig_Collide>();
		public static event hook_Collide Collide { add { CollideHooks.Add(value); } remove { CollideHooks.Remove(value); } }
	}
	public static class PlayerGraphics
	{
		public delegate void orig_ctor(global::PlayerGraphics self, global::PhysicalObject ow);
		public delegate void hook_ctor(orig_ctor orig, global::PlayerGraphics self, global::PhysicalObject ow);
		public static readonly HookList<orig_ctor> ctorHooks = new HookList<orig_ctor>();
		public static event hook_ctor ctor { add { ctorHooks.Add(value); } remove { ctorHooks.Remove(value); } }
		public delegate void orig_InitiateSprites(global::PlayerGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam);
		public delegate void hook_InitiateSprites(orig_InitiateSprites orig, global::PlayerGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam);
		public static readonly HookList<orig_InitiateSprites> InitiateSpritesHooks = new HookList<orig_InitiateSprites>();
		public static event hook_InitiateSprites InitiateSprites { add { InitiateSpritesHooks.Add(value); } remove { InitiateSpritesHooks.Remove(value); } }
		public delegate void orig_ApplyPalette(global::PlayerGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
		public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::PlayerGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
		public static readonly HookList<orig_ApplyPalette> ApplyPaletteHooks = new HookList<orig_ApplyPalette>();
		public static event hook_ApplyPalette ApplyPalette { add { ApplyPaletteHooks.Add(value); } remove { ApplyPaletteHooks.Remove(value); } }
		public delegate void orig_DrawSprites(global::PlayerGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, global::UnityEngine.Vector2 camPos);
		public delegate void hook_DrawSprites(orig_DrawSprites orig, global::PlayerGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, global::UnityEngine.Vector2 camPos);
		public static readonly HookList<orig_DrawSprites> DrawSpritesHooks = new HookList<orig_DrawSprites>();
		public static event hook_DrawSprites DrawSprites { add { DrawSpritesHooks.Add(value); } remove { DrawSpritesHooks.Remove(value); } }
		public delegate void orig_Reset(global::PlayerGraphics self);
		public delegate void hook_Reset(orig_Reset orig, global::PlayerGraphics self);
		public static readonly HookList<orig_Reset> ResetHooks = new HookList<orig_Reset>();
		public static event hook_Reset Reset { add { ResetHooks.Add(value); } remove { ResetHooks.Remove(value); } }
		public delegate void orig_MSCUpdate(global::PlayerGraphics self);
		public delegate void hook_MSCUpdate(orig_MSCUpdate orig, global::PlayerGraphics self);
		public static readonly HookList<orig_MSCUpdate> MSCUpdateHooks = new HookList<orig_MSCUpdate>();
		public static event hook_MSCUpdate MSCUpdate { add { MSCUpdateHooks.Add(value); } remove { MSCUpdateHooks.Remove(value); } }
	}
	public static class PlayerSessionRecord
	{
		public delegate void orig_AddEat(global::PlayerSessionRecord self, global::PhysicalObject eatenObject);
		public delegate void hook_AddEat(orig_AddEat orig, global::PlayerSessionRecord self, global::PhysicalObject eatenObject);
		public static readonly HookList<orig_AddEat> AddEatHooks = new HookList<orig_AddEat>();
		public static event hook_AddEat AddEat { add { AddEatHooks.Add(value); } remove { AddEatHooks.Remove(value); } }
	}
	public static class Scavenger
	{
		public delegate void orig_Update(global::Scavenger self, bool eu);
		public delegate void hook_Update(orig_Update orig, global::Scavenger self, bool eu);
		public static readonly HookList<orig_Update> UpdateHooks = new HookList<orig_Update>();
		public static event hook_Update Update { add { UpdateHooks.Add(value); } remove { UpdateHooks.Remove(value); } }
	}
	public static class SlugcatStats
	{
		public delegate void orig_ctor(global::SlugcatStats self, global::SlugcatStats.Name slugcat, bool malnourished);
		public delegate void hook_ctor(orig_ctor orig, global::SlugcatStats self, global::SlugcatStats.Name slugcat, bool malnourished);
		public static readonly HookList<orig_ctor> ctorHooks = new HookList<orig_ctor>();
		public static event hook_ctor ctor { add { ctorHooks.Add(value); } remove { ctorHooks.Remove(value); } }
		public delegate bool orig_HiddenOrUnplayableSlugcat(global::SlugcatStats.Name i);
		public delegate bool hook_HiddenOrUnplayableSlugcat(orig_HiddenOrUnplayableSlugcat orig, global::SlugcatStats.Name i);
		public static readonly HookList<orig_HiddenOrUnplayableSlugcat> HiddenOrUnplayableSlugcatHooks = new HookList<orig_HiddenOrUnplayableSlugcat>();
		public static event hook_HiddenOrUnplayableSlugcat HiddenOrUnplayableSlugcat { add { HiddenOrUnplayableSlugcatHooks.Add(value); } remove { HiddenOrUnplayableSlugcatHooks.Remove(value); } }
		public delegate string orig_getSlugcatName(global::SlugcatStats.Name i);
		public delegate string hook_getSlugcatName(orig_getSlugcatName orig, global::SlugcatStats.Name i);
		public static readonly HookList<orig_getSlugcatName> getSlugcatNameHooks = new HookList<orig_getSlugcatName>();
		public static event hook_getSlugcatName getSlugcatName { add { getSlugcatNameHooks.Add(value); } remove { getSlugcatNameHooks.Remove(value); } }
		public delegate bool orig_SlugcatCanMaul(global::SlugcatStats.Name slugcatNum);
		public delegate bool hook_SlugcatCanMaul(orig_SlugcatCanMaul orig, global::SlugcatStats.Name slugcatNum);
		public static readonly HookList<orig_SlugcatCanMaul> SlugcatCanMaulHooks = new HookList<orig_SlugcatCanMaul>();
		public static event hook_SlugcatCanMaul SlugcatCanMaul { add { SlugcatCanMaulHooks.Add(value); } remove { SlugcatCanMaulHooks.Remove(value); } }
	}
	public static class SSOracleBehavior
	{
		public static class SSOracleMeetPurple
		{
			public delegate void orig_Update(global::SSOracleBehavior.SSOracleMeetPurple self);
			public delegate void hook_Update(orig_Update orig, global::SSOracleBehavior.SSOracleMeetPurple self);
			public static readonly HookList<orig_Update> UpdateHooks = new HookList<orig_Update>();
			public static event hook_Update Update { add { UpdateHooks.Add(value); } remove { UpdateHooks.Remove(value); } }
		}
	}
	public static class WaterNut
	{
		public delegate void orig_Update(global::WaterNut self, bool eu);
		public delegate void hook_Update(orig_Update orig, global::WaterNut self, bool eu);
		public static readonly HookList<orig_Update> UpdateHooks = new HookList<orig_Update>();
		public static event hook_Update Update { add { UpdateHooks.Add(value); } remove { UpdateHooks.Remove(value); } }
	}
	public static class RainWorldGame
	{
		public delegate void orig_ShutDownProcess(global::RainWorldGame self);
		public delegate void hook_ShutDownProcess(orig_ShutDownProcess orig, global::RainWorldGame self);
		public static readonly HookList<orig_ShutDownProcess> ShutDownProcessHooks = new HookList<orig_ShutDownProcess>();
		public static event hook_ShutDownProcess ShutDownProcess { add { ShutDownProcessHooks.Add(value); } remove { ShutDownProcessHooks.Remove(value); } }
	}
	public static class GameSession
	{
		public delegate void orig_ctor(global::GameSession self, global::RainWorldGame game);
		public delegate void hook_ctor(orig_ctor orig, global::GameSession self, global::RainWorldGame game);
		public static readonly HookList<orig_ctor> ctorHooks = new HookList<orig_ctor>();
		public static event hook_ctor ctor { add { ctorHooks.Add(value); } remove { ctorHooks.Remove(value); } }
	}
}
namespace On.HUD
{
	public static class HUD
	{
		public delegate void orig_InitSinglePlayerHud(global::HUD.HUD self, global::RoomCamera cam);
		public delegate void hook_InitSinglePlayerHud(orig_InitSinglePlayerHud orig, global::HUD.HUD self, global::RoomCamera cam);
		public static readonly HookList<orig_InitSinglePlayerHud> InitSinglePlayerHudHooks = new HookList<orig_InitSinglePlayerHud>();
		public static event hook_InitSinglePlayerHud InitSinglePlayerHud { add { InitSinglePlayerHudHooks.Add(value); } remove { InitSinglePlayerHudHooks.Remove(value); } }
	}
}
namespace On.JollyCoop
{
	public static class JollyCustom
	{
		public delegate bool orig_ForceActivateWithMSC();
		public delegate bool hook_ForceActivateWithMSC(orig_ForceActivateWithMSC orig);
		public static readonly HookList<orig_ForceActivateWithMSC> ForceActivateWithMSCHooks = new HookList<orig_ForceActivateWithMSC>();
		public static event hook_ForceActivateWithMSC ForceActivateWithMSC { add { ForceActivateWithMSCHooks.Add(value); } remove { ForceActivateWithMSCHooks.Remove(value); } }
	}
}
namespace On.JollyCoop.JollyMenu
{
	public static class JollyPlayerSelector
	{
		public delegate void orig_Update(global::JollyCoop.JollyMenu.JollyPlayerSelector self);
		public delegate void hook_Update(orig_Update orig, global::JollyCoop.JollyMenu.JollyPlayerSelector self);
		public static readonly HookList<orig_Update> UpdateHooks = new HookList<orig_Update>();
		public static event hook_Update Update { add { UpdateHooks.Add(value); } remove { UpdateHooks.Remove(value); } }
	}
	public static class JollySlidingMenu
	{
		public delegate global::SlugcatStats.Name orig_NextClass(global::JollyCoop.JollyMenu.JollySlidingMenu self, global::SlugcatStats.Name curClass);
		public delegate global::SlugcatStats.Name hook_NextClass(orig_NextClass orig, global::JollyCoop.JollyMenu.JollySlidingMenu self, global::SlugcatStats.Name curClass);
		public static readonly HookList<orig_NextClass> NextClassHooks = new HookList<orig_NextClass>();
		public static event hook_NextClass NextClass { add { NextClassHooks.Add(value); } remove { NextClassHooks.Remove(value); } }
	}
}
namespace On.Menu
{
	public static class MultiplayerMenu
	{
		public delegate global::SlugcatStats.Name orig_NextClass(global::Menu.MultiplayerMenu self, global::SlugcatStats.Name curClass);
		public delegate global::SlugcatStats.Name hook_NextClass(orig_NextClass orig, global::Menu.MultiplayerMenu self, global::SlugcatStats.Name curClass);
		public static readonly HookList<orig_NextClass> NextClassHooks = new HookList<orig_NextClass>();
		public static event hook_NextClass NextClass { add { NextClassHooks.Add(value); } remove { NextClassHooks.Remove(value); } }
	}
	public static class SlugcatSelectMenu
	{
		public delegate void orig_RefreshJollySummary(global::Menu.SlugcatSelectMenu self);
		public delegate void hook_RefreshJollySummary(orig_RefreshJollySummary orig, global::Menu.SlugcatSelectMenu self);
		public static readonly HookList<orig_RefreshJollySummary> RefreshJollySummaryHooks = new HookList<orig_RefreshJollySummary>();
		public static event hook_RefreshJollySummary RefreshJollySummary { add { RefreshJollySummaryHooks.Add(value); } remove { RefreshJollySummaryHooks.Remove(value); } }
	}
}
namespace On.MoreSlugcats
{
	public static class MSCRoomSpecificScript
	{
		public static class MS_HEARTWARP
		{
			public delegate void orig_Update(global::MoreSlugcats.MSCRoomSpecificScript.MS_HEARTWARP self, bool eu);
			public delegate void hook_Update(orig_Update orig, global::MoreSlugcats.MSCRoomSpecificScript.MS_HEARTWARP self, bool eu);
			public static readonly HookList<orig_Update> UpdateHooks = new HookList<orig_Update>();
			public static event hook_Update Update { add { UpdateHooks.Add(value); } remove { UpdateHooks.Remove(value); } }
		}
		public static class MS_bitterstart
		{
			public delegate void orig_Update(global::MoreSlugcats.MSCRoomSpecificScript.MS_bitterstart self, bool eu);
			public delegate void hook_Update(orig_Update orig, global::MoreSlugcats.MSCRoomSpecificScript.MS_bitterstart self, bool eu);
			public static readonly HookList<orig_Update> UpdateHooks = new HookList<orig_Update>();
			public static event hook_Update Update { add { UpdateHooks.Add(value); } remove { UpdateHooks.Remove(value); } }
		}
		public static class MS_COMMS_RivEnding
		{
			public delegate void orig_Update(global::MoreSlugcats.MSCRoomSpecificScript.MS_COMMS_RivEnding self, bool eu);
			public delegate void hook_Update(orig_Update orig, global::MoreSlugcats.MSCRoomSpecificScript.MS_COMMS_RivEnding self, bool eu);
			public static readonly HookList<orig_Update> UpdateHooks = new HookList<orig_Update>();
			public static event hook_Update Update { add { UpdateHooks.Add(value); } remove { UpdateHooks.Remove(value); } }
		}
		public static class GW_E02_RivEnding
		{
			public delegate void orig_Update(global::MoreSlugcats.MSCRoomSpecificScript.GW_E02_RivEnding self, bool eu);
			public delegate void hook_Update(orig_Update orig, global::MoreSlugcats.MSCRoomSpecificScript.GW_E02_RivEnding self, bool eu);
			public static readonly HookList<orig_Update> UpdateHooks = new HookList<orig_Update>();
			public static event hook_Update Update { add { UpdateHooks.Add(value); } remove { UpdateHooks.Remove(value); } }
		}
		public static class SI_A07_RivEnding
		{
			public delegate void orig_Update(global::MoreSlugcats.MSCRoomSpecificScript.SI_A07_RivEnding self, bool eu);
			public delegate void hook_Update(orig_Update orig, global::MoreSlugcats.MSCRoomSpecificScript.SI_A07_RivEnding self, bool eu);
			public static readonly HookList<orig_Update> UpdateHooks = new HookList<orig_Update>();
			public static event hook_Update Update { add { UpdateHooks.Add(value); } remove { UpdateHooks.Remove(value); } }
		}
		public static class SI_SAINTINTRO_tut
		{
			public delegate void orig_Update(global::MoreSlugcats.MSCRoomSpecificScript.SI_SAINTINTRO_tut self, bool eu);
			public delegate void hook_Update(orig_Update orig, global::MoreSlugcats.MSCRoomSpecificScript.SI_SAINTINTRO_tut self, bool eu);
			public static readonly HookList<orig_Update> UpdateHooks = new HookList<orig_Update>();
			public static event hook_Update Update { add { UpdateHooks.Add(value); } remove { UpdateHooks.Remove(value); } }
		}
	}
	public static class SingularityBomb
	{
		public delegate void orig_ctor(global::MoreSlugcats.SingularityBomb self, global::AbstractPhysicalObject abstractPhysicalObject, global::World world);
		public delegate void hook_ctor(orig_ctor orig, global::MoreSlugcats.SingularityBomb self, global::AbstractPhysicalObject abstractPhysicalObject, global::World world);
		public static readonly HookList<orig_ctor> ctorHooks = new HookList<orig_ctor>();
		public static event hook_ctor ctor { add { ctorHooks.Add(value); } remove { ctorHooks.Remove(value); } }
	}
}
namespace On.VoidSea
{
	public static class VoidSeaScene
	{
		public delegate void orig_SaintEndUpdate(global::VoidSea.VoidSeaScene self);
		public delegate void hook_SaintEndUpdate(orig_SaintEndUpdate orig, global::VoidSea.VoidSeaScene self);
		public static readonly HookList<orig_SaintEndUpdate> SaintEndUpdateHooks = new HookList<orig_SaintEndUpdate>();
		public static event hook_SaintEndUpdate SaintEndUpdate { add { SaintEndUpdateHooks.Add(value); } remove { SaintEndUpdateHooks.Remove(value); } }
	}
}

namespace IL
{
	public static class Player
	{
		/// <summary>
		/// Removing an IL manipulator does nothing here, whereas in MonoMod removal takes the
		/// change back off the method.
		/// </summary>
		public static event ILContext.Manipulator ctor { add { global::On.Player.ctorHooks.AddIL(typeof(global::Player), "orig_ctor", value); } remove { } }
		public static event ILContext.Manipulator ClassMechanicsArtificer { add { global::On.Player.ClassMechanicsArtificerHooks.AddIL(typeof(global::Player), "orig_ClassMechanicsArtificer", value); } remove { } }
	}
	public static class PlayerGraphics
	{
		public static event ILContext.Manipulator InitiateSprites { add { global::On.PlayerGraphics.InitiateSpritesHooks.AddIL(typeof(global::PlayerGraphics), "orig_InitiateSprites", value); } remove { } }
	}
}
namespace IL.VoidSea
{
	public static class VoidSeaScene
	{
		public static event ILContext.Manipulator SaintEndUpdate { add { global::On.VoidSea.VoidSeaScene.SaintEndUpdateHooks.AddIL(typeof(global::VoidSea.VoidSeaScene), "orig_SaintEndUpdate", value); } remove { } }
	}
}

// Stand-in for the game's own menus and HUD: the co-op (Jolly) and arena class selection, the slugcat
// select menu's co-op summary, and the HUD parts the plugin reads (plain state, the least each method says).
using System;
using System.Collections.Generic;
using RWCustom;

namespace Menu
{
	public class ProcessManager
	{
		public RainWorld rainWorld;
		public ProcessManager(RainWorld rainWorld) { this.rainWorld = rainWorld; }
	}

	public class MenuLabel
	{
		public string text;
	}

	public class SimpleButton
	{
		public MenuLabel menuLabel = new MenuLabel();
	}

	public class Menu
	{
		public ProcessManager manager;

		public Menu(ProcessManager manager) { this.manager = manager; }

		public string Translate(string s) => manager.rainWorld.inGameTranslator.Translate(s);

		// The game's forward cycling: the next class after curClass (the first for none) that allowed takes.
		public static SlugcatStats.Name NextAllowed(SlugcatStats.Name curClass, Func<SlugcatStats.Name, bool> allowed)
		{
			int count = ExtEnum<SlugcatStats.Name>.values.Count;
			for (int i = 0; i < count; i++)
			{
				SlugcatStats.Name next = new SlugcatStats.Name(ExtEnum<SlugcatStats.Name>.values.GetEntry(
					((curClass == null ? -1 : curClass.Index) + 1 + i) % count));
				if (!SlugcatStats.HiddenOrUnplayableSlugcat(next) && allowed(next))
				{
					return next;
				}
			}
			return null;
		}
	}

	public class MultiplayerUnlocks
	{
		public HashSet<string> unlockedClasses = new HashSet<string>();
		public bool ClassUnlocked(SlugcatStats.Name classID) => unlockedClasses.Contains(classID.value);
	}

	public class MultiplayerMenu : Menu
	{
		public MultiplayerUnlocks multiplayerUnlocks = new MultiplayerUnlocks();

		public MultiplayerMenu(ProcessManager manager) : base(manager) { }

		public SlugcatStats.Name NextClass(SlugcatStats.Name curClass) => On.Menu.MultiplayerMenu.NextClassHooks.Run((self, c) =>
			NextAllowed(c, n => n == SlugcatStats.Name.White || n == SlugcatStats.Name.Yellow || self.multiplayerUnlocks.ClassUnlocked(n)))(this, curClass);
	}

	public class SlugcatSelectMenu : Menu
	{
		public List<MenuLabel> playerSummaries = new List<MenuLabel>();
		public List<SlugcatStats.Name> slugcatColorOrder = new List<SlugcatStats.Name>();
		public int slugcatPageIndex;

		public SlugcatSelectMenu(ProcessManager manager) : base(manager) { }

		public SlugcatStats.Name colorFromIndex(int index) => slugcatColorOrder[index];

		public void RefreshJollySummary() => On.Menu.SlugcatSelectMenu.RefreshJollySummaryHooks.Run(self =>
		{
			for (int i = 0; i < self.playerSummaries.Count; i++)
			{
				self.playerSummaries[i].text = self.Translate(JollyCoop.JollyCustom.SlugClassMenu(i, self.colorFromIndex(self.slugcatPageIndex)).value);
			}
		})(this);
	}
}

namespace JollyCoop
{
	public class JollyPlayerOptions
	{
		public int playerNumber;
		public SlugcatStats.Name playerClass;
		public UnityEngine.Color bodyColor = UnityEngine.Color.white, faceColor = UnityEngine.Color.black;

		public JollyPlayerOptions(int playerNumber) { this.playerNumber = playerNumber; }

		public UnityEngine.Color GetBodyColor() => bodyColor;
		public UnityEngine.Color GetFaceColor() => faceColor;
	}

	public static class JollyCustom
	{
		public static bool ForceActivateWithMSC() => On.JollyCoop.JollyCustom.ForceActivateWithMSCHooks.Run(() => false)();

		// The class a co-op player picked, or the campaign's when they picked none.
		public static SlugcatStats.Name SlugClassMenu(int playerNumber, SlugcatStats.Name fallBack)
			=> Custom.rainWorld.options.jollyPlayerOptionsArray[playerNumber].playerClass ?? fallBack;
	}
}

namespace JollyCoop.JollyMenu
{
	public class JollySetupDialog : global::Menu.Menu
	{
		public SlugcatStats.Name currentSlugcatPageName;
		public JollySetupDialog(global::Menu.ProcessManager manager, SlugcatStats.Name currentSlugcatPageName) : base(manager)
		{
			this.currentSlugcatPageName = currentSlugcatPageName;
		}
	}

	public class JollyPlayerSelector
	{
		public int index;
		public JollySetupDialog dialog;
		public global::Menu.SimpleButton classButton = new global::Menu.SimpleButton();

		public JollyPlayerSelector(JollySetupDialog dialog, int index)
		{
			this.dialog = dialog;
			this.index = index;
		}

		public global::Menu.Menu menu => dialog;

		public void Update() => On.JollyCoop.JollyMenu.JollyPlayerSelector.UpdateHooks.Run(self =>
			self.classButton.menuLabel.text = self.menu.Translate(JollyCustom.SlugClassMenu(self.index, self.dialog.currentSlugcatPageName).value))(this);
	}

	public class JollySlidingMenu
	{
		public JollySetupDialog menu;

		public JollySlidingMenu(JollySetupDialog menu) { this.menu = menu; }

		public SlugcatStats.Name NextClass(SlugcatStats.Name curClass) => On.JollyCoop.JollyMenu.JollySlidingMenu.NextClassHooks.Run((self, c) =>
			global::Menu.Menu.NextAllowed(c, n => SlugcatStats.SlugcatUnlocked(n, self.menu.manager.rainWorld)))(this, curClass);
	}
}

namespace HUD
{
	public class HudPart
	{
		public HUD hud;
		public HudPart(HUD hud) { this.hud = hud; }
	}

	public class HUD
	{
		public IOwnAHUD owner;
		public RainWorld rainWorld;
		public FContainer[] fContainers = { new FContainer(), new FContainer() };
		public List<HudPart> parts = new List<HudPart>();
		public KarmaMeter karmaMeter;
		public TextPrompt textPrompt;
		public HypothermiaMeter HypoMeter;

		public HUD(IOwnAHUD owner, RainWorld rainWorld)
		{
			this.owner = owner;
			this.rainWorld = rainWorld;
		}

		public void AddPart(HudPart part) => parts.Add(part);

		/// <summary>
		/// This stub adds only the text prompt, karma meter and hypothermia meter, then sets the
		/// camera's hud; the game's single-player HUD also builds other parts, such as the food
		/// meter.
		/// </summary>
		public void InitSinglePlayerHud(RoomCamera cam) => On.HUD.HUD.InitSinglePlayerHudHooks.Run((self, c) =>
		{
			self.AddPart(self.textPrompt = new TextPrompt(self));
			self.AddPart(self.karmaMeter = new KarmaMeter(self));
			self.AddPart(self.HypoMeter = new HypothermiaMeter(self));
			c.hud = self;
		})(this, cam);
	}

	public class KarmaMeter : HudPart
	{
		public int forceVisibleCounter;
		public IntVector2 displayKarma;
		public FSprite karmaSprite = new FSprite("Futile_White", true);
		public int scavengerFlashes;

		public KarmaMeter(HUD hud) : base(hud) { }

		public void ClearScavengerFlash() => scavengerFlashes = 0;
		public void DropScavengerFlash() => scavengerFlashes++;

		public static string KarmaSymbolSprite(bool small, IntVector2 k) => (small ? "smallKarma" : "karma") + k.x + "-" + k.y;
	}

	public class TextPrompt : HudPart
	{
		public SubregionTracker subregionTracker = new SubregionTracker();
		public List<string> messages = new List<string>();

		public TextPrompt(HUD hud) : base(hud) { }

		/// <summary>
		/// Only the text is kept in this stub: wait, time, darken and hideHud are ignored, whereas
		/// the game's prompt uses them to time and show the message.
		/// </summary>
		public void AddMessage(string text, int wait, int time, bool darken, bool hideHud) => messages.Add(text);
	}

	public class SubregionTracker
	{
		public bool showCycleNumber = true;
		public int lastRegion, lastShownRegion;
	}

	public class HypothermiaMeter : HudPart
	{
		public bool tutorialShown;
		public HypothermiaMeter(HUD hud) : base(hud) { }
		public void ShowTutorial() => tutorialShown = true;
	}
}

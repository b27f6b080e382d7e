// The host's part, as BepInEx, the game and its Remix menu do it: load and enable the plugin, run
// OnModsInit, then open the plugin's options and show its tab.
using System;
using System.Reflection;
using Menu.Remix.MixedUI;
using UnshackledCoop;

Console.WriteLine("BepInEx: creating the plugin");
UnshackledCoop.UnshackledCoop plugin = new UnshackledCoop.UnshackledCoop();
Console.WriteLine("BepInEx: enabling the plugin");
typeof(UnshackledCoop.UnshackledCoop).GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
Console.WriteLine("Game: RainWorld.OnModsInit()");
RainWorld rainWorld = new RainWorld();
rainWorld.OnModsInit();
OptionInterface options = MachineConnector.GetRegisteredOI("zalnovia.unshackledcoop");
Console.WriteLine("Remix: options registered under zalnovia.unshackledcoop: " + options.GetType().FullName);
options.Initialize();
foreach (OpTab tab in options.Tabs)
{
	Console.WriteLine("Remix: tab \"" + tab.name + "\"");
	foreach (UIelement item in tab.items)
	{
		string text = item switch
		{
			OpLabel label => "label \"" + label.text + "\"",
			OpComboBox combo => "combo box " + combo.cfg.key + " = " + combo.cfg.BoxedValue + " of [" + string.Join(", ", combo.items) + "]",
			UIconfig config => item.GetType().Name + " " + config.cfg.key + " = " + config.cfg.BoxedValue,
			_ => item.GetType().Name
		};
		Console.WriteLine("  " + text + " at " + item.pos);
	}
}

// Stand-in for the game's Remix options menu: OptionInterface, configurables, MachineConnector and the MixedUI elements.
using System.Collections.Generic;
using UnityEngine;
using Menu.Remix.MixedUI;

public abstract class OptionInterface
{
	public ConfigHolder config;
	public OpTab[] Tabs;

	protected OptionInterface() { config = new ConfigHolder(); }

	public virtual void Initialize() { }
	public virtual void Update() { }

	public class ConfigHolder
	{
		public readonly Dictionary<string, ConfigurableBase> configurables = new Dictionary<string, ConfigurableBase>();

		public Configurable<T> Bind<T>(string key, T defaultValue)
		{
			var c = new Configurable<T>(key, defaultValue);
			configurables[key] = c;
			return c;
		}
	}
}

public abstract class ConfigurableBase
{
	public readonly string key;
	public readonly object defaultValue;
	protected ConfigurableBase(string key, object defaultValue) { this.key = key; this.defaultValue = defaultValue; }
	public abstract object BoxedValue { get; }
}

public class Configurable<T> : ConfigurableBase
{
	public T Value { get; set; }
	public Configurable(string key, T defaultValue) : base(key, defaultValue) { Value = defaultValue; }
	public override object BoxedValue => Value;
}

public static class MachineConnector
{
	static readonly Dictionary<string, OptionInterface> registered = new Dictionary<string, OptionInterface>();
	public static void SetRegisteredOI(string modID, OptionInterface oi) => registered[modID] = oi;
	public static OptionInterface GetRegisteredOI(string modID) => registered.TryGetValue(modID, out var oi) ? oi : null;
}

namespace Menu.Remix.MixedUI
{
	public class UIelement
	{
		public Vector2 pos;
	}

	public class OpTab
	{
		public string name;
		public OptionInterface owner;
		public readonly List<UIelement> items = new List<UIelement>();
		public OpTab(OptionInterface owner, string name) { this.owner = owner; this.name = name; }
		public void AddItems(params UIelement[] elements) => items.AddRange(elements);
	}

	public class OpLabel : UIelement
	{
		public string text;
		public bool bigText;
		public OpLabel(float posX, float posY, string text, bool bigText = false) { pos = new Vector2(posX, posY); this.text = text; this.bigText = bigText; }
	}

	public class UIconfig : UIelement
	{
		public ConfigurableBase cfg;
		public UIconfig(ConfigurableBase cfg, Vector2 pos) { this.cfg = cfg; this.pos = pos; }
	}

	public class OpCheckBox : UIconfig
	{
		public OpCheckBox(Configurable<bool> config, Vector2 pos) : base(config, pos) { }
	}

	public class OpKeyBinder : UIconfig
	{
		public Vector2 size;
		/// <summary>
		/// collisionCheck is ignored here; the Remix key binder uses it to warn when the same key
		/// is already bound elsewhere.
		/// </summary>
		public OpKeyBinder(Configurable<KeyCode> config, Vector2 pos, Vector2 size, bool collisionCheck = true) : base(config, pos) { this.size = size; }
	}

	public class OpComboBox : UIconfig
	{
		public string[] items;
		public float width;
		public OpComboBox(Configurable<string> config, Vector2 pos, float width, string[] array) : base(config, pos) { this.width = width; items = array; }
	}
}

namespace Menu.Remix.MixedUI.ValueTypes
{
	internal class ValueTypesNamespace { }
}

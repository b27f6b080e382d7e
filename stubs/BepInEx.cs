// Stand-in for BepInEx: the plugin attribute, the plugin base class and its log source.
using System;

namespace BepInEx
{
	[AttributeUsage(AttributeTargets.Class)]
	public class BepInPlugin : Attribute
	{
		public string GUID { get; }
		public string Name { get; }
		public string Version { get; }
		public BepInPlugin(string GUID, string Name, string Version) { this.GUID = GUID; this.Name = Name; this.Version = Version; }
	}

	public class BaseUnityPlugin : UnityEngine.MonoBehaviour
	{
		protected Logging.ManualLogSource Logger { get; }

		public BaseUnityPlugin()
		{
			var info = (BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin));
			Logger = new Logging.ManualLogSource(info?.Name ?? GetType().Name);
		}
	}
}

namespace BepInEx.Logging
{
	public class ManualLogSource
	{
		public string SourceName { get; }
		public ManualLogSource(string sourceName) { SourceName = sourceName; }
		/// <summary>
		/// This writes straight to the console; BepInEx hands each entry to its log listeners
		/// instead.
		/// </summary>
		public void LogError(object data) => Console.Out.WriteLine("[Error: " + SourceName + "] " + data);
	}
}

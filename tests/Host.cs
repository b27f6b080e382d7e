// The host's part for the tests: the plugin is loaded once per process, as the game does, and each test
// builds its own game session and players through the game's own classes.
using System.Reflection;
using MoreSlugcats;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UnshackledCoop.Tests;

public static class Host
{
	public static readonly UnshackledCoop Plugin = Load();
	public static UnshackledCoopOptions Options => (UnshackledCoopOptions)MachineConnector.GetRegisteredOI("zalnovia.unshackledcoop");

	private static UnshackledCoop Load()
	{
		UnshackledCoop plugin = new UnshackledCoop();
		typeof(UnshackledCoop).GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
		new RainWorld().OnModsInit();
		return plugin;
	}

	// A fresh game with every option off, nothing held and no Expedition; set options before the session.
	public static UnshackledCoopOptions Start()
	{
		_ = Plugin;
		UnshackledCoopOptions o = Options;
		o.NonGourmandEat.Value = o.NonArtiScavKarma.Value = o.RMHighAgility.Value = o.NonRivuletMSLung.Value = false;
		o.AllTongueSaintEx.Value = o.InvCC.Value = o.SuperNight.Value = false;
		o.InvName.Value = "Inv";
		o.BackInput.Value = KeyCode.F;
		Input.heldKeys.Clear();
		Input.heldMouseButtons.Clear();
		MMF.cfgMonkBreathTime.Value = false;
		PlayerGraphics.customColors = null;
		new RainWorld();
		return o;
	}
}

// A game session with one world of rooms, built the way the game builds it.
public class Game
{
	public readonly RainWorldGame game = new RainWorldGame(RWCustom.Custom.rainWorld);
	public World world;
	public Room room;

	public static Game Story(SlugcatStats.Name campaign, string region = "SU", string roomName = null)
	{
		Game g = new Game();
		g.game.session = new StoryGameSession(campaign, g.game);
		g.Enter(region, roomName);
		return g;
	}

	public static Game Arena(params SlugcatStats.Name[] classes)
	{
		Game g = new Game();
		g.game.session = new ArenaGameSession(g.game, classes);
		g.Enter("Arena", null);
		return g;
	}

	// Makes a world for the region and a loaded room in it; players added later go into that room.
	public Room Enter(string region, string roomName)
	{
		world = new World(game, region);
		room = new Room(game, world, new AbstractRoom(roomName ?? region + "_A01", world));
		return room;
	}

	// An unrealized player stands for one whose body the game has removed, as a dead one's.
	public Player AddPlayer(SlugcatStats.Name slugcat, bool npc = false, bool realized = true)
	{
		AbstractCreature ac = new AbstractCreature(world, StaticWorld.GetCreatureTemplate(npc
			? MoreSlugcatsEnums.CreatureTemplateType.SlugNPC : CreatureTemplate.Type.Slugcat), null, default, game.GetNewID());
		ac.state = new PlayerState(ac, game.Players.Count, slugcat, false);
		if (!npc)
		{
			// Co-op gives each story player the stats of its own class.
			if (game.session is StoryGameSession story)
			{
				story.characterStatsJollyplayer ??= new SlugcatStats[4];
				story.characterStatsJollyplayer[game.Players.Count] = new SlugcatStats(slugcat, false);
			}
			game.Players.Add(ac);
		}
		room.abstractRoom.AddEntity(ac);
		if (realized)
		{
			ac.RealizeInRoom();
		}
		return (Player)ac.realizedCreature;
	}

	public Creature AddCreature(CreatureTemplate.Type type, bool dead = false)
	{
		AbstractCreature ac = new AbstractCreature(world, StaticWorld.GetCreatureTemplate(type), null, default, game.GetNewID());
		room.abstractRoom.AddEntity(ac);
		ac.RealizeInRoom();
		if (dead)
		{
			ac.Die();
		}
		return ac.realizedCreature;
	}

	public DeathPersistentSaveData Save => game.GetStorySession.saveState.deathPersistentSaveData;
}

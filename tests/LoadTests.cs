/*
 * Checks mod loading and the options screen. After Host.Start, a further OnModsInit must leave the
 * same options object registered and must not add any hook twice. Initialize must build one tab
 * with seven unticked checkboxes, nine labels besides the title, a name combo box defaulting to
 * Inv and a key binder defaulting to F. Adding an Artificer resets the save's karma and karma cap
 * to zero only in the Artificer campaign.
 */
using System.Linq;
using Menu.Remix.MixedUI;
using MoreSlugcats;
using UnityEngine;
using Xunit;

namespace UnshackledCoop.Tests;

public class LoadTests
{
	[Fact]
	public void OnModsInitRegistersTheOptionsAndHooksOnce()
	{
		UnshackledCoopOptions o = Host.Start();
		Assert.IsType<UnshackledCoopOptions>(Host.Options);
		new RainWorld().OnModsInit();
		Assert.Same(o, MachineConnector.GetRegisteredOI("zalnovia.unshackledcoop"));
		// A second OnModsInit adds no hook twice: a super Nightcat's water nut loses one count more, not two.
		o.SuperNight.Value = true;
		Game g = Game.Story(SlugcatStats.Name.White);
		Player night = g.AddPlayer(SlugcatStats.Name.Night);
		AbstractPhysicalObject nut = new AbstractPhysicalObject(g.world, AbstractPhysicalObject.AbstractObjectType.WaterNut,
			null, default, g.game.GetNewID());
		g.room.abstractRoom.AddEntity(nut);
		nut.RealizeInRoom();
		// Grabbing the nut as a Nightcat with SuperNight on, then running one Update, is what
		// triggers the swell change that the assertion counts.
		night.Grab(nut.realizedObject, 0);
		nut.realizedObject.Update(false);
		Assert.Equal(8, ((WaterNut)nut.realizedObject).swellCounter);
	}

	[Fact]
	public void InitializeShowsOneOptionsTab()
	{
		UnshackledCoopOptions o = Host.Start();
		o.Initialize();
		OpTab tab = Assert.Single(o.Tabs);
		Assert.Equal("Options", tab.name);
		Assert.Equal("Options", ((OpLabel)tab.items[0]).text);
		string[] boxes = tab.items.OfType<OpCheckBox>().Select(b => b.cfg.key).ToArray();
		Assert.Equal(new[] { "NonGourmandEat", "NonArtiScavKarma", "RMHighAgility", "NonRivuletMSLung", "AllTongueSaintEx", "InvCC", "SuperNight" }, boxes);
		Assert.All(tab.items.OfType<OpCheckBox>(), b => Assert.Equal(false, b.cfg.BoxedValue));
		// The title label checked at index 0 is subtracted, which leaves the nine other labels.
		Assert.Equal(9, tab.items.OfType<OpLabel>().Count() - 1);
		OpComboBox combo = tab.items.OfType<OpComboBox>().Single();
		Assert.Equal(new[] { "???", "Inv", "Enot", "Sofanthiel", "Paincat" }, combo.items);
		Assert.Equal("Inv", combo.cfg.BoxedValue);
		Assert.Equal(KeyCode.F, tab.items.OfType<OpKeyBinder>().Single().cfg.BoxedValue);
	}

	[Theory]
	[InlineData("White", 5, 7)]
	[InlineData("Artificer", 0, 0)]
	public void AnArtificerKeepsTheSavesKarmaOutsideItsCampaign(string campaign, int karma, int karmaCap)
	{
		Host.Start();
		Game g = Game.Story(new SlugcatStats.Name(campaign));
		g.Save.karma = 5;
		g.Save.karmaCap = 7;
		g.AddPlayer(MoreSlugcatsEnums.SlugcatStatsName.Artificer);
		Assert.Equal(karma, g.Save.karma);
		Assert.Equal(karmaCap, g.Save.karmaCap);
	}
}

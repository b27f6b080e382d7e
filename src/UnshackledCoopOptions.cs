/*
 * Defines the mod's options screen for the Remix menu and holds the setting values behind it. The
 * constructor binds each setting to the config under a string key with a default value. The game
 * later calls Initialize, which builds a single tab whose checkboxes, combo box and key binder
 * read and write those same Configurable fields. The rest of the mod reads the public fields to
 * get the current choices.
 */
using BepInEx.Logging;
using Menu.Remix.MixedUI;
using Menu.Remix.MixedUI.ValueTypes;
using UnityEngine;

namespace UnshackledCoop;

public class UnshackledCoopOptions : OptionInterface
{
    private readonly ManualLogSource Logger;

    public readonly Configurable<bool> NonGourmandEat;
    public readonly Configurable<bool> NonArtiScavKarma;
    public readonly Configurable<bool> RMHighAgility;
    public readonly Configurable<bool> NonRivuletMSLung;
    public readonly Configurable<bool> AllTongueSaintEx;
    public readonly Configurable<bool> InvCC;
    public readonly Configurable<bool> SuperNight;
    public readonly Configurable<string> InvName;
    public readonly Configurable<KeyCode> BackInput;
    private UIelement[] UIArrPlayerOptions;
    /// <summary>
    /// Choices offered by the combo box for InvName; the default "Inv" is one of them, so the box
    /// starts on a listed entry.
    /// </summary>
    private string[] InvNames = ["???", "Inv", "Enot", "Sofanthiel", "Paincat"];

    public UnshackledCoopOptions(UnshackledCoop modInstance, ManualLogSource loggerSource)
    {
        Logger = loggerSource;

        // Each string is the key the value is stored under, and the default applies until the
        // player changes it.
        NonGourmandEat = config.Bind("NonGourmandEat", defaultValue: false);
        NonArtiScavKarma = config.Bind("NonArtiScavKarma", defaultValue: false);
        RMHighAgility = config.Bind("RMHighAgility", defaultValue: false);
        NonRivuletMSLung = config.Bind("NonRivuletMSLung", defaultValue: false);
        AllTongueSaintEx = config.Bind("AllTongueSaintEx", defaultValue: false);
        InvCC = config.Bind("InvCC", defaultValue: false);
        SuperNight = config.Bind("SuperNight", defaultValue: false);
        InvName = config.Bind("InvName", defaultValue: "Inv");
        BackInput = config.Bind("BackInput", defaultValue: KeyCode.F);
    }

    public override void Initialize()
    {
        var optionsTab = new OpTab(this, "Options");

        Tabs = [optionsTab];

        // Elements are placed by absolute coordinates, so list order does not set their position;
        // rows step down 30 units from 550, checkboxes at x=10 with their labels at x=40.
        UIArrPlayerOptions =
        [
            new OpLabel(10f, 550f, "Options", true),
            new OpCheckBox(NonGourmandEat, new Vector2(10f, 520f)),
            new OpLabel(40f, 520f, "Allow P1 to eat dead creatures in Gourmand's campaign, if no other player can"),
            new OpCheckBox(NonArtiScavKarma, new Vector2(10f, 490f)),
            new OpLabel(40f, 490f, "Allow all slugcats to use scavenger karma in Artificer's campaign"),
            new OpCheckBox(RMHighAgility, new Vector2(10f, 460f)),
            new OpLabel(40f, 460f, "Give all slugcats high agility in The Rot"),
            new OpCheckBox(NonRivuletMSLung, new Vector2(10f, 430f)),
            new OpLabel(40f, 430f, "Increase non-Rivulet lung capacity in Submerged Superstructure for Rivulet's campaign"),
            new OpCheckBox(AllTongueSaintEx, new Vector2(10f, 400f)),
            new OpLabel(40f, 400f, "Give all slugcats a grappling tongue in Saint-exclusive regions"),
            new OpCheckBox(InvCC, new Vector2(10f, 370f)),
            new OpLabel(40f, 370f, "Disable ???'s Chimney Canopy behaviour outside their campaign"),
            new OpCheckBox(SuperNight, new Vector2(10f, 340f)),
            new OpLabel(40f, 340f, "Super Nightcat"),
            new OpLabel(10f, 310f, "Change ???'s name to"),
            new OpLabel(10f, 280f, "Cycle backwards by selecting while holding"),
            new OpKeyBinder(BackInput, new Vector2(250f, 280f), new Vector2(120f, 24f), true),
            new OpComboBox(InvName, new Vector2(130f, 310f), 100f, InvNames)
        ];

        // Adding the items to the tab is what puts them on screen; building the array alone shows
        // nothing.
        optionsTab.AddItems(UIArrPlayerOptions);
    }

    /// <summary>
    /// Nothing needs per-frame work, since the bound controls update their Configurables
    /// themselves.
    /// </summary>
    public override void Update()
    {

    }

}

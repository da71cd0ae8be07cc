/*
 * Adds a stat icon whose attack value is half the number of non-sacrifice card deaths in the
 * current battle, with the count kept in a static counter. On load the plugin registers the icon
 * once. It then hooks the card list so that any card named with the SC_ prefix whose special stat
 * icon has no registered info gets the new icon instead, and applies the Harmony patches declared
 * in the assembly. A prefix on PlayableCard.Die counts deaths, and a prefix on
 * TurnManager.StartGame zeroes the count before each battle. Two more prefixes make the attack and
 * health checks answer false for icons with no info instead of running the game's code.
 */
using BepInEx;
using HarmonyLib;
using DiskCardGame;
using InscryptionAPI.Card;
using InscryptionAPI.Encounters;
using InscryptionAPI.Helpers;
using System.Collections.Generic;
using UnityEngine;

namespace GALBEFEN.StatIcon;

[BepInPlugin("dalvavan.galbefen", "SCStatIcon", "1.0.0")]

public class Plugin : BaseUnityPlugin
{
    private void Awake()
    {
        Logger.LogInfo("Loaded SCStatIcon!");

        // The icon is registered before the hook is attached, so iconType already holds its id
        // whenever the hook runs.
        DeathHalfStat.Init();

        CardManager.ModifyCardList += delegate (List<CardInfo> cards)
        {
            foreach (var card in cards)
            {
                if (!card.name.StartsWith("SC_")) continue;
                // Cards whose icon is found in the registry keep it; only an icon with no info is
                // replaced.
                if (card.SpecialStatIcon != SpecialStatIcon.None)
                {
                    var info = StatIconInfo.GetIconInfo(card.SpecialStatIcon);
                    if (info == null)
                    {
                        card.SetStatIcon(DeathHalfStat.iconType);
                    }
                }
            }
            return cards;
        };

        var harmony = new Harmony("dalvavan.galbefen");
        harmony.PatchAll();

        Logger.LogInfo("GALBEFEN_StatIcon Loaded");
    }

    [HarmonyPatch(typeof(StatIconInfo), nameof(StatIconInfo.IconAppliesToAttack))]
    public class SafeIconAppliesToAttack
    {
        /// <summary>
        /// Returning false skips the original method and hands back __result as false; returning
        /// true lets the original run for registered icons.
        /// </summary>
        static bool Prefix(SpecialStatIcon icon, ref bool __result)
        {
            var info = StatIconInfo.GetIconInfo(icon);
            if (icon == SpecialStatIcon.None || info == null)
            {
                __result = false;
                return false;
            }
            return true;
        }
    }

    [HarmonyPatch(typeof(StatIconInfo), nameof(StatIconInfo.IconAppliesToHealth))]
    public class SafeIconAppliesToHealth
    {
        /// <summary>
        /// Same check as the attack prefix, applied to the health query.
        /// </summary>
        static bool Prefix(SpecialStatIcon icon, ref bool __result)
        {
            var info = StatIconInfo.GetIconInfo(icon);
            if (icon == SpecialStatIcon.None || info == null)
            {
                __result = false;
                return false;
            }
            return true;
        }
    }
}

public class DeathHalfStat : VariableStatBehaviour
{
    private static bool initialized = false;
    public static SpecialStatIcon iconType;

    public static void Init()
    {
        // The flag stops a second call from registering a duplicate icon.
        if (initialized) return;
        initialized = true;

        StatIconInfo info = ScriptableObject.CreateInstance<StatIconInfo>();
        info.rulebookName = "Power of Death";
        info.rulebookDescription = "The value represented is equal to half the number of creatures that have perished this battle.";

        var texture = TextureHelper.GetImageAsTexture("DeathAttack.png", FilterMode.Point);
        info.iconGraphic = texture;

        var act2Texture = TextureHelper.GetImageAsTexture("Act2_DeathAttack.png", FilterMode.Point);
        info.SetPixelIcon(act2Texture);

        info.metaCategories = new List<AbilityMetaCategory>() { AbilityMetaCategory.Part1Rulebook };
        info.appliesToAttack = true;
        info.appliesToHealth = false;

        // The id assigned here is what IconType returns, tying this behaviour to the registered
        // icon.
        var add = StatIconManager.Add("dalvavan.galbefen", info, typeof(DeathHalfStat));
        iconType = add.Id;
    }

    protected override SpecialStatIcon IconType
    {
        get
        {
            return iconType;
        }
    }

    protected override int[] GetStatValues()
    {
        // Integer division rounds down, so 5 deaths give 2 and 1 death gives 0. The second entry
        // is health, which this icon leaves at 0.
        int value = DeathCounter.NonSacrificeDeaths / 2;
        return new int[] { value, 0 };
    }
}

public static class DeathCounter
{
    /// <summary>
    /// Static, so every card with this icon reads the same count, and it carries over until Reset
    /// runs.
    /// </summary>
    public static int NonSacrificeDeaths { get; private set; } = 0;

    public static void Reset() => NonSacrificeDeaths = 0;

    public static void Increment() => NonSacrificeDeaths++;
}

[HarmonyPatch(typeof(PlayableCard), nameof(PlayableCard.Die))]
public static class DeathPatch
{
    [HarmonyPrefix]
    public static void Prefix(PlayableCard __instance, bool wasSacrifice, PlayableCard killer)
    {
        // The prefix runs before Die, so Dead is still false on the first call; a repeat call on a
        // card already dead is not counted again.
        if (!wasSacrifice && __instance != null && !__instance.Dead)
        {
            DeathCounter.Increment();
        }
    }
}

[HarmonyPatch(typeof(TurnManager), nameof(TurnManager.StartGame), new[]{typeof(EncounterData)})]
public static class CombatStartPatch
{
    [HarmonyPrefix]
    public static void Prefix()
    {
        // This runs before the encounter starts, so each battle begins counting from zero.
        DeathCounter.Reset();
    }
}

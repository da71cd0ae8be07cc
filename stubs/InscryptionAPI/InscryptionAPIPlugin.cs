// Replacement for the modding API plugin ("cyantist.inscryption.api"), written from the mods'
// own calls: its Awake patches the game stand-in so that the API's trigger interfaces are asked
// where the game computes damage, attack and the slots a card attacks.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BepInEx;
using DiskCardGame;
using HarmonyLib;
using InscryptionAPI.Triggers;

namespace InscryptionAPI
{
    [BepInPlugin("cyantist.inscryption.api", "InscryptionAPI", "2.0.0")]
    public class InscryptionAPIPlugin : BaseUnityPlugin
    {
        private void Awake()
        {
            new Harmony("cyantist.inscryption.api").PatchAll(typeof(InscryptionAPIPlugin).Assembly);
            Logger.LogInfo("Loaded the modding API replacement");
        }

        private static IEnumerable<T> OnBoard<T>() => GlobalTriggerHandler.CardsOnBoard.SelectMany(c => c.GetComponents<T>()).ToList();

        [HarmonyPatch(typeof(PlayableCard), nameof(PlayableCard.TakeDamage))]
        private static class TakeDamagePatch
        {
            private static void Prefix(PlayableCard __instance, ref int damage, PlayableCard attacker)
            {
                int original = damage;
                foreach (IModifyDamageTaken modifier in OnBoard<IModifyDamageTaken>().OrderBy(m => m.TriggerPriority(__instance, original, attacker)))
                    if (modifier.RespondsToModifyDamageTaken(__instance, damage, attacker, original))
                        damage = modifier.OnModifyDamageTaken(__instance, damage, attacker, original);
            }

            private static void Postfix(PlayableCard __instance, int damage, PlayableCard attacker, ref IEnumerator __result)
                => __result = PreTakeDamage(__instance, damage, attacker, __result);

            private static IEnumerator PreTakeDamage(PlayableCard card, int damage, PlayableCard attacker, IEnumerator takeDamage)
            {
                foreach (IPreTakeDamage receiver in card.GetComponents<IPreTakeDamage>())
                    if (receiver.RespondsToPreTakeDamage(attacker, damage)) yield return receiver.OnPreTakeDamage(attacker, damage);
                yield return takeDamage;
            }
        }

        [HarmonyPatch(typeof(PlayableCard), nameof(PlayableCard.Attack), MethodType.Getter)]
        private static class AttackPatch
        {
            private static void Postfix(PlayableCard __instance, ref int __result)
            {
                if (__instance.Slot == null) return;
                __result = System.Math.Max(0, __result + OnBoard<IPassiveAttackBuff>().Sum(b => b.GetPassiveAttackBuff(__instance)));
            }
        }

        [HarmonyPatch(typeof(PlayableCard), nameof(PlayableCard.GetOpposingSlots))]
        private static class OpposingSlotsPatch
        {
            private static void Postfix(PlayableCard __instance, ref List<CardSlot> __result)
            {
                CardSlot defaultSlot = __instance.Slot?.opposingSlot;
                List<CardSlot> original = new List<CardSlot>(__result), added = new List<CardSlot>();
                foreach (IGetOpposingSlots receiver in __instance.GetComponents<IGetOpposingSlots>())
                {
                    if (!receiver.RespondsToGetOpposingSlots()) continue;
                    added.AddRange(receiver.GetOpposingSlots(original, new List<CardSlot>(added)));
                    if (receiver.RemoveDefaultAttackSlot()) __result.Remove(defaultSlot);
                }
                __result.AddRange(added);
            }
        }
    }
}

namespace InscryptionAPI.Triggers
{
    public interface IModifyDamageTaken
    {
        bool RespondsToModifyDamageTaken(PlayableCard target, int damage, PlayableCard attacker, int originalDamage);
        int OnModifyDamageTaken(PlayableCard target, int damage, PlayableCard attacker, int originalDamage);
        int TriggerPriority(PlayableCard target, int damage, PlayableCard attacker);
    }

    public interface IPreTakeDamage
    {
        bool RespondsToPreTakeDamage(PlayableCard source, int damage);
        IEnumerator OnPreTakeDamage(PlayableCard source, int damage);
    }

    public interface IPassiveAttackBuff
    {
        int GetPassiveAttackBuff(PlayableCard target);
    }

    public interface IGetOpposingSlots
    {
        bool RespondsToGetOpposingSlots();
        List<CardSlot> GetOpposingSlots(List<CardSlot> originalSlots, List<CardSlot> otherAddedSlots);
        bool RemoveDefaultAttackSlot();
    }
}

namespace InscryptionAPI.Saves
{
    /// <summary>The mods import this namespace and call nothing in it.</summary>
    public static class ModdedSaveManager { }
}

namespace InscryptionAPI.Encounters
{
    /// <summary>The mods import this namespace and call nothing in it.</summary>
    public static class EncounterManager { }
}

namespace InscryptionAPI.Helpers.Extensions
{
    /// <summary>The mods import this namespace and call nothing in it.</summary>
    public static class ExtensionsPlaceholder { }
}

namespace APIPlugin
{
    /// <summary>The mods import this older namespace and call nothing in it.</summary>
    public static class LegacyPlaceholder { }
}

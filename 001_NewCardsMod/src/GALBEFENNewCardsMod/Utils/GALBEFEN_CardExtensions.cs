/*
 * Merges the sigil and stat changes on a card into one new modification object. It reads the
 * card's temporary mods first and then the mods stored on its card info. Mods flagged nonCopyable
 * are skipped in both passes.
 */
using System.Collections.Generic;
using DiskCardGame;

namespace GALBEFENNewCardsMod.Utils
{
    public static class GALBEFEN_CardExtensions
    {
        /// <summary>
        /// A null excludedAbilities keeps every ability, and with sigilsOnly the attack and health
        /// adjustments are left untouched. Example: a temporary mod of +1 attack plus an info mod
        /// of +2 attack and -1 health gives attack 3 and health -1.
        /// </summary>
        public static CardModificationInfo CondenseMods(this PlayableCard card,
            List<Ability> excludedAbilities = null, bool sigilsOnly = false)
        {
            CardModificationInfo condensed = new CardModificationInfo();
            foreach (CardModificationInfo mod in card.TemporaryMods)
            {
                if (mod.nonCopyable) continue;
                foreach (Ability ability in mod.abilities)
                    if (excludedAbilities == null || !excludedAbilities.Contains(ability))
                        condensed.abilities.Add(ability);
                if (!sigilsOnly)
                {
                    condensed.attackAdjustment += mod.attackAdjustment;
                    condensed.healthAdjustment += mod.healthAdjustment;
                }
            }
            // Abilities from this pass are appended after those from the temporary mods.
            foreach (CardModificationInfo mod in card.Info.Mods)
            {
                if (mod.nonCopyable) continue;
                foreach (Ability ability in mod.abilities)
                    if (excludedAbilities == null || !excludedAbilities.Contains(ability))
                        condensed.abilities.Add(ability);
                if (!sigilsOnly)
                {
                    condensed.attackAdjustment += mod.attackAdjustment;
                    condensed.healthAdjustment += mod.healthAdjustment;
                }
            }
            return condensed;
        }
    }
}

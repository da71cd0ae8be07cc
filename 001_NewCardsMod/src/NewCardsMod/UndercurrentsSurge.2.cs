using System.Collections;
using System.Collections.Generic;
using DiskCardGame;
using InscryptionAPI.Card;
using InscryptionAPI.Triggers;
using UnityEngine;

namespace NewCardsMod {
    public class UndercurrentsSurge : AbilityBehaviour {
        public static new Ability ability;
        public override Ability Ability {
            get { return ability; }
        }

        public override bool RespondsToResolveOnBoard() {
            // Only a living card with a slot can look across the board.
            return Card != null && Card.OnBoard && !Card.Dead;
        }

        public override IEnumerator OnResolveOnBoard() {
            yield return PreSuccessfulTriggerSequence();

            // --- 1. Find Opposing Card ---
            var opposingSlot = Card.Slot.opposingSlot; // Direct property access
            if (opposingSlot == null) yield break; // No slot opposite this card

            var target = opposingSlot.Card;
            if (target == null || target.Dead) yield break; // Empty slot or opposite card is dead

            // --- 2. Check for GEM RESISTANT ---
            if (target.HasTrait(Trait.GemResistant)) {
                yield break;
            }

            // --- 3. Give CONDUIT NULL (No Blue Gems Bonus) ---
            target.AddTemporaryMod(new CardModificationInfo(Ability.GainGemNull));

            // --- 4. Update appearance and play the negation effect ---
            target.OnStatsChanged();
            target.RenderCard();
            target.Anim
                .StrongNegationEffect();
        }
    }
}

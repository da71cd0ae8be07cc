/*
 * Each time another card dies with this card as its killer, this card and the cards in the slots
 * directly beside it each gain a temporary +1 health mod.
 */
using System.Collections;
using System.Collections.Generic;
using DiskCardGame;
using InscryptionAPI.Card;
using UnityEngine;
namespace NewCardsMod {
    public class KillingDesire : AbilityBehaviour {
        public static new Ability ability;
        public override Ability Ability {
            get { return ability; }
        }
        public override bool RespondsToOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat,
            PlayableCard killer) {
            // Deaths with any other killer, or with none, are ignored.
            return killer == Card;
        }
        public override IEnumerator OnOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat,
            PlayableCard killer) {
            yield return PreSuccessfulTriggerSequence();
            // Neighbours come from this card's slot at trigger time; on an edge slot one side is
            // null and is skipped.
            var toLeft = BoardManager.Instance.GetAdjacent(Card.Slot, true);
            var hasCardToLeft = toLeft != null && toLeft.Card != null;
            if (hasCardToLeft) {
                toLeft.Card.AddTemporaryMod(new CardModificationInfo(0, 1));
            }

            var toRight = BoardManager.Instance.GetAdjacent(Card.Slot, false);
            var hasCardToRight = toRight != null && toRight.Card != null;
            if (hasCardToRight) {
                toRight.Card.AddTemporaryMod(new CardModificationInfo(0, 1));
            }

            Card.AddTemporaryMod(new CardModificationInfo(0, 1));
            yield return LearnAbility(0.25f);
        }
    }
}

/*
 * Whenever another card dies with this card as its killer, one point of scale damage goes to the
 * side that does not own this card's slot.
 */
using System.Collections;
using System.Collections.Generic;
using DiskCardGame;
using InscryptionAPI.Card;
using UnityEngine;

namespace NewCardsMod {
    public class MonetaryRewards : AbilityBehaviour {
        public static new Ability ability;
        public override Ability Ability {
            get { return ability; }
        }
        public override bool RespondsToOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat,
            PlayableCard killer) {
            return killer == Card;
        }
        public override IEnumerator OnOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat,
            PlayableCard killer) {
            yield return PreSuccessfulTriggerSequence();
            // Example: in a player slot IsPlayerSlot is true, so the third argument is false and
            // the opponent takes the damage.
            yield return LifeManager.Instance.ShowDamageSequence(1, 1, !Card.Slot.IsPlayerSlot, 0.25f);
        }
    }
}

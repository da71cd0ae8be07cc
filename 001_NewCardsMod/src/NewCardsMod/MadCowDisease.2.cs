/*
 * When this card takes damage from an attacker without the CleaveAll sigil, it swaps slots with
 * that attacker, as long as both cards are still in slots and the attacker is alive and on the
 * board.
 */
using System.Collections;
using System.Collections.Generic;
using DiskCardGame;
using GBC;
using InscryptionAPI.Card;
using InscryptionAPI.Helpers.Extensions;
using UnityEngine;
namespace NewCardsMod {
    public class MadCowDisease : AbilityBehaviour {
        public static new Ability ability;
        public override Ability Ability {
            get { return ability; }
        }
        public override bool RespondsToTakeDamage(PlayableCard attacker) {
            return Card != null && attacker != null && Card.NotDead() && !attacker.HasAbility(Ability.CleaveAll);
        }

        public override IEnumerator OnTakeDamage(PlayableCard source) {
            yield return base.PreSuccessfulTriggerSequence();
            // Both slots are read before any move, because the first assignment changes Card.Slot.
            var mySlot    = Card.Slot;
            var attackerSlot = source.Slot;
            if (mySlot != null && attackerSlot != null && !source.Dead && source.OnBoard) {
                PlayableCard myCard = Card;
                PlayableCard attackerCard = source;
                if (myCard == null || !myCard.NotDead()) yield break;
                // This card moves into the attacker's slot first, then the attacker moves into
                // this card's original slot.
                yield return attackerSlot.AssignCardToSlot(myCard, 0.1f);
                yield return mySlot.AssignCardToSlot(attackerCard, 0.1f);
                myCard.Anim.StrongNegationEffect();
                attackerCard.Anim.StrongNegationEffect();
            }
        }
    }
}

/*
 * When this card deals a positive amount of damage while still alive, it gains a temporary mod
 * whose health adjustment equals that amount, then refreshes its stats, plays the negation
 * animation and re-renders.
 */
using System.Collections;
using System.Collections.Generic;
using DiskCardGame;
using InscryptionAPI.Card;
using UnityEngine;

namespace NewCardsMod {
    public class BloodGuzzler : AbilityBehaviour {
        public static new Ability ability;
        public override Ability Ability {
            get { return ability; }
        }
        public override bool RespondsToDealDamage(int amount, PlayableCard target) {
            return Card.NotDead() && amount > 0;
        }
        public override IEnumerator OnDealDamage(int amount, PlayableCard target) {
            yield return PreSuccessfulTriggerSequence();
            // Example: a 3-damage hit adds CardModificationInfo(0, 3), which is +3 health and no
            // attack change.
            Card.AddTemporaryMod(new CardModificationInfo(0, amount));
            Card.OnStatsChanged();
            Card.Anim.StrongNegationEffect();
            Card.RenderCard();
            yield return new WaitForSeconds(0.25f);
            yield return LearnAbility(0.25f);
        }
    }
}

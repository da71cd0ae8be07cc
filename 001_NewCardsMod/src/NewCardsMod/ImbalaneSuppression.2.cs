/*
 * At the end of every turn, whichever side owns the card, tips the scale by one damage against the
 * side that did not just finish its turn.
 */
using System.Collections;
using System.Collections.Generic;
using DiskCardGame;
using InscryptionAPI.Card;
using UnityEngine;

namespace NewCardsMod {
    public class ImbalaneSuppression : AbilityBehaviour {
        public static new Ability ability;
        public override Ability Ability {
            get { return ability; }
        }
        public override bool RespondsToTurnEnd(bool PlayerTurn) {
            return true;
        }
        public override IEnumerator OnTurnEnd(bool playerTurn) {
            yield return new WaitForSeconds(0.15f);
            // Example: when the player's turn ends, playerTurn is true, so the damage goes to the
            // opponent.
            var damageToPlayer = !playerTurn;
            yield return LifeManager.Instance.ShowDamageSequence(1, 1, damageToPlayer, 0.25f);
            yield return new WaitForSeconds(0.1f);
        }
    }
}

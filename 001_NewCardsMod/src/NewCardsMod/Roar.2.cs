/*
 * While this card is on the board, every card on the other side gets -1 attack from this passive
 * buff; same-side cards, and all cards while it is off the board, get 0.
 */
using DiskCardGame;
using InscryptionAPI.Card;
using InscryptionAPI.Triggers;
using UnityEngine;

namespace NewCardsMod {
    public class Roar : AbilityBehaviour, IPassiveAttackBuff {
        public static new Ability ability;
        public override Ability Ability {
            get { return ability; }
        }
        public int GetPassiveAttackBuff(PlayableCard target) {
            if (Card.OnBoard) {
                if (target.OpponentCard != Card.OpponentCard) return -1;
            }
            return 0;
        }
    }
}

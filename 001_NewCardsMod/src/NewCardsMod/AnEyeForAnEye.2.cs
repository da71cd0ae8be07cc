/*
 * Gives an ability that answers each incoming hit from a card with a scale move of the same size,
 * before the damage lands.
 */
using DiskCardGame;
using System.Collections;
using System.Collections.Generic;
using InscryptionAPI.Guid;
using System.Collections.Generic;
using BepInEx;
using UnityEngine;
using InscryptionAPI.Card;
using InscryptionAPI.Helpers;
using InscryptionAPI.Triggers;

namespace NewCardsMod
{
    public class AnEyeForAnEye : AbilityBehaviour, IPreTakeDamage
    {
        
        public static Ability ability;
        public override Ability Ability
        {
            get
            {
                return ability;
            }
        }

        public bool RespondsToPreTakeDamage(PlayableCard source, int damage)
        {
            // It responds only while this card is on the board and the hit has a source card.
            return base.Card != null && base.Card.OnBoard && source != null;
        }

        public IEnumerator OnPreTakeDamage(PlayableCard source, int damage)
        {
            // Hits of zero or less are ignored, and the incoming damage itself is left unchanged
            // here.
            if (damage <= 0) yield break;

            int D = damage;

            yield return base.PreSuccessfulTriggerSequence();

            // The side flag is whether this card belongs to the opponent, so the attacker's side takes the damage.
            bool targetIsOpponentSide = base.Card.OpponentCard;

            yield return Singleton<LifeManager>.Instance.ShowDamageSequence(
                D,
                D,
                targetIsOpponentSide
            );
        }

    }
}

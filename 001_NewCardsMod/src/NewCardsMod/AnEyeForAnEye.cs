/*
 * Before this card takes damage from a source card, the same amount is shown on the scales as
 * damage and weights. The third argument is this card's OpponentCard flag, so player cards and
 * opponent cards send the weights in opposite directions.
 */
using System.Collections;
using System.Collections.Generic;
using Pixelplacement;
using UnityEngine;
using DiskCardGame;
using InscryptionAPI.Card;
using InscryptionAPI.Guid;
using InscryptionAPI.Encounters;
using APIPlugin;
using InscryptionAPI.Triggers;


namespace NewCardsMod
{
    public class AnEyeForAnEye: AbilityBehaviour, IPreTakeDamage
    {
        public static Ability ability;
        public override Ability Ability => ability;

        public bool RespondsToPreTakeDamage(PlayableCard source, int damage)
        {
            return Card != null && Card.OnBoard && source != null;
        }

        public IEnumerator OnPreTakeDamage(PlayableCard source, int damage)
        {
            // Zero or negative damage is ignored. A 2-damage hit adds 2 damage and 2 weights.
            if (damage <= 0) yield break;

            // Put the same amount of damage on the scales against the other side.
            yield return PreSuccessfulTriggerSequence();
            bool targetIsOpponentSide = Card.OpponentCard;
            yield return Singleton<LifeManager>.Instance.ShowDamageSequence(damage, damage, targetIsOpponentSide);
        }

    }
}

/*
 * Uses the parity of the turn number both to block damage and to set attack targets.
 * OnModifyDamageTaken returns 0 with a negation animation on odd turns and passes damage through
 * unchanged on even turns. GetOpposingSlots returns the original slots on odd turns and an empty
 * list on even turns. RemoveDefaultAttackSlot always drops the default slot, so an odd turn hits it once
 * and an even turn attacks nothing.
 */
using System.Collections.Generic;
using APIPlugin;
using DiskCardGame;
using Pixelplacement;
using UnityEngine;
using InscryptionAPI.Triggers;
using InscryptionAPI.Card;
using InscryptionAPI.Guid;

namespace NewCardsMod
{
    public class Swamper : AbilityBehaviour, IModifyDamageTaken, IGetOpposingSlots
    {
	    public static Ability ability;
		public override Ability Ability => ability;

		// Logic helper: Returns true if it is currently an Odd turn
		private bool IsOddTurn => TurnManager.Instance.TurnNumber % 2 != 0;

		// Respond when 'target' is Swamper -- regardless who else is involved.
		public bool RespondsToModifyDamageTaken(PlayableCard target, int damage, PlayableCard attacker, int originalDamage)
		{
			// Only damage aimed at this card is changed; the attacker can be any card.
			return target == Card;
		}

		public int OnModifyDamageTaken(PlayableCard target, int damage, PlayableCard attacker, int originalDamage)
		{
			// Be completely negated on Odd turns
			if (IsOddTurn)
			{
				Card.Anim.StrongNegationEffect();
				return 0;
			}

			// Return damage as-is on Even turns
			return damage;
		}

		// Default priority.
		public int TriggerPriority(PlayableCard target, int damage, PlayableCard attacker)
		{
			// Priority 0 leaves this modifier at the default ordering among damage modifiers.
			return 0; 
		}
		
		// Opposing slots depend on whether the turn is odd or even.
		public bool RespondsToGetOpposingSlots()
		{
			return Card.OnBoard && Card != null;
		}

		public List<CardSlot> GetOpposingSlots(List<CardSlot> originalSlots, List<CardSlot> otherAddedSlots)
		{
			if (!IsOddTurn)
			{
				// On even turns, attack no slot
				return new List<CardSlot>();
			}
			
			// On odd turns, return the original slots
			return originalSlots;
		}

		// Always drop the default attack slot: odd turns return the original slots, even turns none.
		public bool RemoveDefaultAttackSlot() => true;
    }
}

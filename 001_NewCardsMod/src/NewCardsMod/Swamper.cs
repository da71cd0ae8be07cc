/*
 * Uses the parity of the turn number both to block damage and to set attack targets.
 * OnModifyDamageTaken returns 0 with a negation animation on odd turns and passes damage through
 * unchanged on even turns. GetOpposingSlots returns the original slots on odd turns and an empty
 * list on even turns. RemoveDefaultAttackSlot drops the default slot on odd turns, so each turn hits it once.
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
				// On even turns, add no extra slots
				return new List<CardSlot>();
			}
			
			// On odd turns, return the original slots
			return originalSlots;
		}

		// Drop the default attack slot on odd turns, where the original slots are returned.
		public bool RemoveDefaultAttackSlot() => IsOddTurn;
    }
}

/*
 * After the holder takes damage, it swaps slots with the card that hit it, provided both are still
 * alive and the attacker is not Made of Stone.
 */
using System.Collections.Generic;
using System.Collections;
using DiskCardGame;
using HarmonyLib;
using InscryptionAPI.Helpers;
using InscryptionAPI.Helpers.Extensions;
using InscryptionAPI.Card;
using UnityEngine;

namespace NewCardsMod
{
	/*
	  疯牛病：受到攻击后与攻击方交换位置
	*/
	public class MadCowDisease : AbilityBehaviour
	{
		public static Ability ability;

		public override Ability Ability { get { return ability; } }

		public override bool RespondsToTakeDamage(PlayableCard attacker)
		{
			return base.Card != null && attacker != null && base.Card.NotDead() &&
				!attacker.HasAbility(Ability.MadeOfStone); // 石头做的就不要换了吧
		}

		public override IEnumerator OnTakeDamage(PlayableCard source)
		{
			// 触发
			yield return base.PreSuccessfulTriggerSequence();

			CardSlot mySlot = base.Card.Slot;
			CardSlot attackerSlot = source.Slot;
			// These checks run after the trigger animation, so an attacker that died or left the
			// board meanwhile cancels the swap.
			if (mySlot == null || attackerSlot == null || source.Dead) yield break;
			if (!source.OnBoard) yield break;

			PlayableCard myCard = base.Card;
			PlayableCard attackerCard = source;

			// 再次验证
			if (myCard == null || !myCard.NotDead()) yield break;
			// Both slots were saved before either move, so placing the holder in the attacker's
			// slot and then the attacker in the holder's old slot completes the exchange.
			yield return attackerSlot.AssignCardToSlot(myCard);
			yield return mySlot.AssignCardToSlot(attackerCard);
			myCard.Anim.StrongNegationEffect();
			attackerCard.Anim.StrongNegationEffect();
		}
	}
}

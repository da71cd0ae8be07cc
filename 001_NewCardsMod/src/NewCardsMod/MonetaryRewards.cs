/*
 * Whenever the holder kills a card, one extra point of direct damage goes to the opposing side.
 */
using System.Collections.Generic;
using System.Collections;
using DiskCardGame;
using HarmonyLib;
using InscryptionAPI.Helpers;
using InscryptionAPI.Card;
using UnityEngine;

namespace NewCardsMod
{
	/*
	  金钱回赠（MonetaryRewards / Monetary Blessings）效果：在[持有者]击杀任意卡后，额外对对方造成1点伤害
	*/
	public class MonetaryRewards : AbilityBehaviour
	{
		public static Ability ability;

		public override Ability Ability
		{
			get
			{
				return ability;
			}
		}

		public override bool RespondsToOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
		{
			return killer == base.Card && base.Card != null;
		}

		public override IEnumerator OnOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
		{
			yield return base.PreSuccessfulTriggerSequence();
			// This deals one damage with one weight; the target flag is true when the holder is
			// not in a player slot, so an opponent's card damages the player.
			yield return Singleton<LifeManager>.Instance.ShowDamageSequence(1, 1, !base.Card.Slot.IsPlayerSlot, 0.25f, null, 0f, true);
		}
	}
}

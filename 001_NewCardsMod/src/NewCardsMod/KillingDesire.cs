/*
 * After the holder kills another card, the holder and the cards directly left and right of it each
 * gain one health.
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
	  杀戮欲望（KillingDesire / Killing Desire）效果：造成击杀后，该卡获得生命值 +1，相邻位置的卡牌生命值 +1 
	*/
	public class KillingDesire : AbilityBehaviour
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
			// Only deaths whose killer is this card trigger the buff.
			return (killer == base.Card);
		}

		public override IEnumerator OnOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
		{
			yield return base.PreSuccessfulTriggerSequence();
			
			// GetAdjacent is called again inside the block, and the inner test also requires a
			// card in the slot before buffing it.
			if ((Singleton<BoardManager>.Instance.GetAdjacent(base.Card.Slot, true) != null))
			{ //让BM检测左边有没有卡
				CardSlot toLeft = Singleton<BoardManager>.Instance.GetAdjacent(base.Card.Slot, true);
				if(toLeft !=null && toLeft.Card !=null)
				{
					// CardModificationInfo(0,1) means zero attack and one health, so each
					// neighbour gains exactly one health per kill.
					toLeft.Card.AddTemporaryMod(new CardModificationInfo(0,1));
				}
			}

			if ((Singleton<BoardManager>.Instance.GetAdjacent(base.Card.Slot, false) != null))
			{ //检测右边有卡没有
				CardSlot toRight = Singleton<BoardManager>.Instance.GetAdjacent(base.Card.Slot, false);
				if(toRight !=null && toRight.Card !=null)
				{
					toRight.Card.AddTemporaryMod(new CardModificationInfo(0,1));
				}
			}
            // The holder gets its own +1 after its neighbours; two kills leave it with +2 health.
            base.Card.AddTemporaryMod(new CardModificationInfo(0,1));
			yield return base.LearnAbility(0.25f);
			yield break;
		}
	}
}

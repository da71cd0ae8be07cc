/*
 * While the holder is on the board, every enemy card's attack is lowered by one through the API's
 * passive attack buff hook.
 */
using DiskCardGame;
using HarmonyLib;
using InscryptionAPI.Helpers;
using InscryptionAPI.Triggers;
using InscryptionAPI.Card;
using UnityEngine;

namespace NewCardsMod
{
	// 具有此天赋的卡牌在场时，敌方卡牌攻击力 -1
	public class Roar : AbilityBehaviour, IPassiveAttackBuff
	{
		public static Ability ability;

		public override Ability Ability { get { return ability; } }

		// 被动攻击补正
		public int GetPassiveAttackBuff(PlayableCard target)
		{
			// 如果在场上，目标是敌方
			if (base.Card.OnBoard && target.OpponentCard != base.Card.OpponentCard
				// 石头做的不受影响
				&& !target.HasAbility(Ability.MadeOfStone))
			{
				// Allied cards and Made of Stone cards get 0 instead.
				return -1;
			}
			return 0;
		}
	}
}

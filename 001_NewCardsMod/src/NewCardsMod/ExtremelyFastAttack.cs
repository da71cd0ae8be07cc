/*
 * Gives a card an immediate attack the moment it resolves on the board, outside the normal combat
 * phase. After placement it plays the trigger animation between short pauses, then runs one fake
 * combat from its own slot through the shared FakeCombatThing helper.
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
	  极速攻击（ExtremelyFastAttack）：登场后立即发动一次攻击
	*/
	public class ExtremelyFastAttack : AbilityBehaviour
	{
		public static Ability ability;

		public override Ability Ability { get { return ability; } }

		public override bool RespondsToResolveOnBoard()
		{
			// 我在场上吗？
			return base.Card != null;
		}

		public override IEnumerator OnResolveOnBoard()
		{
			// 等待一下
			yield return new WaitForSeconds(0.1f);

			// 触发
			yield return base.PreSuccessfulTriggerSequence();

			// 等待一下
			yield return new WaitForSeconds(0.1f);

			// 进入假战斗环节
			GALBEFENNewCardsMod.Utils.FakeCombatHandler.FakeCombatThing fakecombat = new GALBEFENNewCardsMod.Utils.FakeCombatHandler.FakeCombatThing();
			// The first argument is true for a player card and false for an opponent card; the
			// attack starts from the card's current slot.
			yield return fakecombat.FakeCombat(!base.Card.OpponentCard, null, base.Card.Slot, null, -1);

			// 完成
			yield return new WaitForSeconds(0.1f);
		}
	}
}

/*
 * Makes a card attack once more right after it kills another card. The response only accepts
 * deaths whose recorded killer is this card. The handler then confirms the card still has a slot,
 * plays the trigger, and runs one fake combat from that slot. Most of the remaining code logs
 * diagnostics: each opposing slot's card and health, whether any living target remains, and the
 * life balance before and after the extra attack.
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
	  狂热（Fanaticism/Radical Zeal）：杀死卡牌之后立刻再攻击一次
	*/
	public class Fanaticism : AbilityBehaviour
	{
		public static Ability ability;

		public override Ability Ability { get { return ability; } }

		public override bool RespondsToOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
		{
			// 我还活着吗？
			if (base.Card == null)
				return false;

			// 我杀了这张卡吗？
			if (killer == null)
				return false;
			// This is a reference comparison, so a kill by a different card that has this sigil,
			// or a death with no killer, is ignored.
			if (base.Card != killer)
				return false;

			return true;
		}

		public override IEnumerator OnOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
		{
			// FakeCombat needs the attacker's slot, so the handler ends before any animation if
			// the card or its slot is gone.
			if (base.Card == null || base.Card.Slot == null)
			{
				UnityEngine.Debug.LogWarning("[Fanaticism] base.Card 或 Slot 为 null，跳过");
				yield break;
			}

			UnityEngine.Debug.Log($"[Fanaticism] 触发：killer={base.Card.name}, deadCard={(card != null ? card.name : "null")}, fromCombat={fromCombat}, attackerSlot={(base.Card.Slot != null ? "valid" : "null")}");

			yield return new WaitForSeconds(0.1f);

			yield return base.PreSuccessfulTriggerSequence();

			yield return new WaitForSeconds(0.1f);

			// 检查对面的目标
			List<CardSlot> opposingSlots = base.Card.GetOpposingSlots();
			UnityEngine.Debug.Log($"[Fanaticism] GetOpposingSlots 数量={opposingSlots.Count}");

			// anyLiveTarget is only logged; the fake combat below runs whether or not a living
			// target exists.
			bool anyLiveTarget = false;
			foreach (CardSlot slot in opposingSlots)
			{
				bool hasCard = slot != null && slot.Card != null;
				string cardName = hasCard ? slot.Card.name : "null";
				int health = hasCard ? slot.Card.Health : -1;
				// A card still sitting in a slot with zero or negative health is reported as dead
				// in the log.
				bool isDead = hasCard && slot.Card.Health <= 0;
				UnityEngine.Debug.Log($"[Fanaticism] 目标槽位：slot={(slot != null ? "valid" : "null")}, card={cardName}, health={health}, isDead={isDead}");
				if (hasCard && slot.Card.Health > 0)
					anyLiveTarget = true;
			}
			UnityEngine.Debug.Log($"[Fanaticism] anyLiveTarget={anyLiveTarget}");

			// Balance is read before and after the fake combat, so the log shows the shift; for
			// example 2 before and 4 after logs a change of 2.
			int balanceBefore = Singleton<LifeManager>.Instance.Balance;
			UnityEngine.Debug.Log($"[Fanaticism] 假战斗前 Balance={balanceBefore}, LifeManager 玩家生命={Singleton<LifeManager>.Instance.PlayerDamage}, 对手生命={Singleton<LifeManager>.Instance.OpponentDamage}");

			// 进入假战斗环节
			GALBEFENNewCardsMod.Utils.FakeCombatHandler.FakeCombatThing fakecombat = new GALBEFENNewCardsMod.Utils.FakeCombatHandler.FakeCombatThing();
			yield return fakecombat.FakeCombat(!base.Card.OpponentCard, null, base.Card.Slot, null, -1);

			int balanceAfter = Singleton<LifeManager>.Instance.Balance;
			UnityEngine.Debug.Log($"[Fanaticism] 假战斗后 Balance={balanceAfter}, 变化={balanceAfter - balanceBefore}, FakeCombat.DamageDealtThisPhase={fakecombat.DamageDealtThisPhase}");

			yield return new WaitForSeconds(0.1f);
		}
	}
}

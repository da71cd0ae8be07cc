/*
 * When the holder enters the board, one copy of it is spawned in an adjacent empty slot, checking
 * left first and then right. The copy starts from a fresh CardInfo loaded by the card's name. It
 * takes every copyable permanent and temporary mod of the original, with this ability stripped
 * from each. An extra mod negates the ability so the copy cannot copy itself again.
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
	 协作
	登场时在相邻的空插槽生成一张自身的复制（复制不带此天赋）。
	*/
	public class Coordination : AbilityBehaviour
	{
		public static Ability ability;

		public override Ability Ability { get { return ability; } }

		public override bool RespondsToResolveOnBoard()
		{
			return base.Card != null;
		}

		public override IEnumerator OnResolveOnBoard()
		{
			// 默认视角：为了避免玩家在该卡登场时交互
			Singleton<ViewManager>.Instance.SwitchToView(View.Default, false, false);

			// 获取两侧插槽
			CardSlot toLeft = Singleton<BoardManager>.Instance.GetAdjacent(base.Card.Slot, true);
			CardSlot toRight = Singleton<BoardManager>.Instance.GetAdjacent(base.Card.Slot, false);
			// Neighbour slots are fetched before the pause and checked for emptiness after it.
			yield return new WaitForSeconds(0.1f);

			// 验证天赋：两侧的目标是否存在且为空
			bool toLeftValid = toLeft != null && toLeft.Card == null;
			bool toRightValid = toRight != null && toRight.Card == null;

			// 只要存在合法目标，触发天赋
			if (toLeftValid || toRightValid)
			{
				// The trigger animation plays only when a free slot exists, and at most one copy
				// is made even if both sides are empty.
				yield return base.PreSuccessfulTriggerSequence();
			}

			// 左侧有效则优先左侧
			if (toLeftValid)
			{
				yield return new WaitForSeconds(0.1f);
				yield return SpawnCardOnSlot(toLeft);
			}
			else if (toRightValid)
			{
				yield return new WaitForSeconds(0.1f);
				yield return SpawnCardOnSlot(toRight);
			}
		}

		// HELPER: spawn 1 copy of itself on the slot
		private IEnumerator SpawnCardOnSlot(CardSlot slot)
		{
			// 获取自身卡牌信息
			CardInfo inf = CardLoader.GetCardByName(base.Card.Info.name);

			// 在原始卡牌信息的基础上，加入期间添加过的模组属性
			foreach (CardModificationInfo mod in base.Card.Info.Mods.FindAll(x => !x.nonCopyable))
			{
				CardModificationInfo copy = (CardModificationInfo)mod.Clone();
				// Removal works on the clone, so the holder's own mods keep the ability.
				copy.abilities.Remove(ability);
				inf.Mods.Add(copy);
			}

			// 传播临时模组属性
			foreach (CardModificationInfo mod in base.Card.TemporaryMods.FindAll(x => !x.nonCopyable))
			{
				CardModificationInfo copy = (CardModificationInfo)mod.Clone();
				copy.abilities.Remove(ability);
				inf.Mods.Add(copy);
			}

			// 剥夺该卡的天赋
			inf.Mods.Add(new CardModificationInfo() { negateAbilities = new List<Ability>() { ability } });

			// 在插槽生成
			yield return Singleton<BoardManager>.Instance.CreateCardInSlot(inf, slot, 0.15f, true);
		}
	}
}

/*
 * At the end of its owner's turn, the holder moves sideways twice, turning back at board edges and
 * occupied slots. It inherits from Strafe but replaces the trigger and the movement. The current
 * direction is stored as a string extended property on the card's CardInfo. It is reset to 1
 * (right) when the card resolves on the board and flipped whenever the preferred slot is missing
 * or full. The ability icon is mirrored when the direction is left and unmirrored when it is
 * right.
 */
using System;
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
	 * 极端起步
	 * 超低空换道
	 */
	public class ExtremitySprint : Strafe
	{
		public static Ability ability;

		public override Ability Ability { get { return ability; } }

		public override bool RespondsToTurnEnd(bool playerTurnEnd)
		{
			// True at the end of the player's turn for player cards, and at the end of the
			// opponent's turn for opponent cards.
			return base.Card.OpponentCard != playerTurnEnd;
		}

		/// <summary>
		/// Used only to reset the direction and icon; returning false means no resolve handler
		/// runs.
		/// </summary>
		public override bool RespondsToResolveOnBoard()
		{
			// 置初始值
			base.Card.Info.SetExtendedProperty("ExtremitySprintDirection", "1");
			// 请求界面不要翻转图标（不保证有效）
			if (base.Card.RenderInfo != null && base.Card.RenderInfo.flippedAbilityIcons != null)
			{
				if (base.Card.RenderInfo.flippedAbilityIcons.Contains(Ability)) base.Card.RenderInfo.flippedAbilityIcons.Remove(Ability);
			}
			return false;
		}

		public override IEnumerator OnTurnEnd(bool playerTurnEnd)
		{
			// 额外一次半保险的换道
			yield return MoveCardOnce();
			// Each step reads the stored direction again, so a turn-back during the first step
			// changes where the second step goes.
			yield return new WaitForSeconds(0.3f);
			yield return MoveCardOnce();
		}

		private IEnumerator MoveCardOnce()
		{
			CardSlot currentSlot = base.Card.Slot;
			if (currentSlot == null) yield break;

			string dirStr = base.Card.Info.GetExtendedProperty("ExtremitySprintDirection");
			int direction = 1; // 默认右向
			// A missing or unparsable value falls back to 1, and any number other than 1 or -1 is
			// forced to 1.
			if (!string.IsNullOrEmpty(dirStr) && int.TryParse(dirStr, out int parsed)) direction = parsed;
			if (direction != 1 && direction != -1) direction = 1;

			// 计算首选相邻槽位（优先按可用的方向）
			CardSlot targetSlot = (direction == 1) ? currentSlot.GetAdjacent(false) : currentSlot.GetAdjacent(true);

			// 如果首选槽位已有卡，则反转方向并尝试另一侧
			if (targetSlot == null || targetSlot.Card != null)
			{
				// 反转方向
				direction *= -1;
				// The flipped direction is saved even if the other side turns out to be blocked as
				// well.
				base.Card.Info.SetExtendedProperty("ExtremitySprintDirection", direction.ToString());
				// 如果没有渲染信息，则跳过（以防万一）
				if (base.Card.RenderInfo != null)
				{
					if (base.Card.RenderInfo.flippedAbilityIcons == null) base.Card.RenderInfo.flippedAbilityIcons = new List<Ability>();
					if (direction == -1)
					{
						if (!base.Card.RenderInfo.flippedAbilityIcons.Contains(Ability)) base.Card.RenderInfo.flippedAbilityIcons.Add(Ability);
					}
					else
					{
						if (base.Card.RenderInfo.flippedAbilityIcons.Contains(Ability)) base.Card.RenderInfo.flippedAbilityIcons.Remove(Ability);
					}
				}

				// 尝试找新的目标槽位（反向）
				targetSlot = (direction == 1) ? currentSlot.GetAdjacent(false) : currentSlot.GetAdjacent(true);
			}

			// If both sides are blocked the card stays put, but the direction still toggles on
			// every attempt, as traced from 1 to -1 and back.
			if (targetSlot == null || targetSlot.Card != null) yield break;

			yield return targetSlot.AssignCardToSlot(base.Card);
		}
	}
}

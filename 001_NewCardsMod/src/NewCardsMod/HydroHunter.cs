/*
 * When the holder enters the board, the player picks an opposing card that is face down or has
 * Submerge. That card is flipped up and killed, and the holder gains attack plus an optional extra
 * sigil. The response only checks that such a target exists. The handler rebuilds the list and
 * runs the board's target chooser over all opposing slots, with only the valid ones selectable. It
 * then applies the boost before the kill. The boost size and extra sigil come from the card's
 * extended properties HydroHunter_AttackBoost and HydroHunter_BonusSigil.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using DiskCardGame;
using HarmonyLib;
using InscryptionAPI.Helpers;
using InscryptionAPI.Card;
using UnityEngine;

namespace NewCardsMod
{
	/*
	 捕猎鲟鱼
	选择一张面朝下或有潜水的敌方卡片，翻开并击杀它，使自己获得攻击力加成。
	*/
	public class HydroHunter : AbilityBehaviour
	{
		public static Ability ability;
		public override Ability Ability { get { return ability; } }

		// 登场后有打扰
		public override bool RespondsToResolveOnBoard()
		{
			// 检查是否有面朝下的卡片或有潜水的卡片
			return Singleton<BoardManager>.Instance.OpponentSlotsCopy.Any(
				slot => (slot.Card != null && slot.Card.FaceDown) || 
				(slot.Card != null && slot.Card.HasAbility(Ability.Submerge)));
		}
		
		public override IEnumerator OnResolveOnBoard()
		{
			// 获取所有对手插槽
			List<CardSlot> allSlots = Singleton<BoardManager>.Instance.OpponentSlotsCopy;
			
			// 找出符合条件的插槽（面朝下或有潜水的卡片）
			List<CardSlot> validSlots = allSlots.Where(s => 
				s.Card != null && (s.Card.HasAbility(Ability.Submerge) || s.Card.FaceDown)
			).ToList();
			
			// 如果没有符合条件的目标，直接退出
			if (validSlots.Count == 0)
			{
				// The list is rebuilt here, and an empty result ends the ability before any
				// trigger animation.
				yield break;
			}
			
			// 触发技能效果
			yield return base.PreSuccessfulTriggerSequence();

			// 切换到默认视角
			Singleton<ViewManager>.Instance.SwitchToView(View.Default, false, true);
			yield return new WaitForSeconds(0.25f);
			
			// 目标选择逻辑
			CardSlot targetSlot = null;
			// The chooser reports the pick through the callback; the cancel condition always
			// returns false, so the choice cannot be cancelled.
			yield return Singleton<BoardManager>.Instance.ChooseTarget(
				allSlots, 
				validSlots, 
				(CardSlot slot) => { targetSlot = slot; },
				null, 
				null, 
				() => false, 
				CursorType.Target
			);
			
			// 解锁视图
			Singleton<ViewManager>.Instance.Controller.LockState = ViewLockState.Unlocked;
			
			// If no slot was picked, targetSlot stays null and nothing happens.
			if (targetSlot != null && targetSlot.Card != null)
			{
				PlayableCard target = targetSlot.Card;
				
				int attackBoost = GetDefaultIntProperty(base.Card.Info, "HydroHunter_AttackBoost", 1);

				string bonusSigil = base.Card.Info.GetExtendedProperty("HydroHunter_BonusSigil") ?? "";
				
				// 先给自己加上攻击力buff
				CardModificationInfo mod = new CardModificationInfo(attackBoost, 0);
				
				// 给自己载入天赋
				if (!string.IsNullOrEmpty(bonusSigil))
				{
					// A sigil matches by its Id text, its rulebook name, or an Id ending in a dot
					// plus the name, all case-insensitive; the first match wins.
					var foundAbilityInfo = AbilityManager.AllAbilities.FirstOrDefault(a => 
						a.Id.ToString().Equals(bonusSigil, StringComparison.OrdinalIgnoreCase) || 
						a.Info.rulebookName.Equals(bonusSigil, StringComparison.OrdinalIgnoreCase) ||
						a.Id.ToString().EndsWith("." + bonusSigil, StringComparison.OrdinalIgnoreCase));
					
					if (foundAbilityInfo != null)
					{
						mod.abilities.Add(foundAbilityInfo.Id);
					} else {
						// An unknown sigil name is logged, and the attack boost is still applied
						// without it.
						UnityEngine.Debug.LogError($"[GALBEFEN] Could not find sigil: {bonusSigil}");
					}
				}
				
				// 应用最终增益
				base.Card.AddTemporaryMod(mod);
				
				// 翻转目标（如果是面朝下）
				targetSlot.Card.SetFaceDown(false);
				// The target is turned face up before it dies, and the holder is passed as killer
				// so kill-based sigils such as those in this mod credit it.
				targetSlot.Card.UpdateFaceUpOnBoardEffects();
				yield return new WaitForSeconds(0.2f);

				// 击杀目标
				yield return targetSlot.Card.Die(false, base.Card);
				
				yield return new WaitForSeconds(0.5f);
			}
		}

		/// <summary>
		/// A missing or non-numeric value returns the default; for example "3" gives 3 and "x"
		/// gives the default of 1.
		/// </summary>
		private static int GetDefaultIntProperty(CardInfo card, string propName, int defaultValue)
		{
			string val = card.GetExtendedProperty(propName);
			if (string.IsNullOrEmpty(val) || !int.TryParse(val, out int result))
				return defaultValue;
			return result;
		}
	}
}

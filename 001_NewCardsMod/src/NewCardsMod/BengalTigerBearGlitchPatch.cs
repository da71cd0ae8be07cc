/*
 * When the tiger challenge is active in the current ascension save, the tutorial battle's bear
 * glitch sequence is replaced with a tiger version. The Harmony prefix hands the game its own
 * coroutine through __result and returns false, so the game's routine never runs. Without save
 * data or the challenge, the prefix returns true and the game proceeds unchanged. The replacement
 * glitches and shakes the screen and plays a hum. It then goes through every opponent slot,
 * queuing a tiger and placing one in empty slots. Finally it gives Reach and a red glow to cards
 * on the board and to queued tigers.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using DiskCardGame;
using HarmonyLib;
using InscryptionAPI.Helpers;
using InscryptionAPI.Card;
using UnityEngine;

namespace NewCardsMod
{
	// 孟加拉虎故障序列补丁
	[HarmonyPatch(typeof(Tutorial4BattleSequencer), "BearGlitchSequence")]
	public static class BengalTigerBearGlitchPatch
	{
		[HarmonyPrefix]
		public static bool Prefix(ref IEnumerator __result)
		{
			// 如果猫猫模式关闭，则跳过这个补丁直接运行原方法
			if (AscensionSaveData.Data == null)
				return true;
			// Either failed check lets the original bear sequence run instead.
			if (!AscensionSaveData.Data.ChallengeIsActive(Plugin.TigerModeChallengeID))
				return true;

			// 否则，使用自己的方法
			__result = BengalTigerGlitchSequence();

			// 阻止游戏自己的方法执行
			return false;
		}
		
		private static IEnumerator BengalTigerGlitchSequence()
		{
			// 获取孟加拉虎信息
			CardInfo tigerInfo = CardLoader.GetCardByName("SC_BengalTiger");

			// 故障效果
			Singleton<UIManager>.Instance.Effects.GetEffect<ScreenGlitchEffect>().SetIntensity(1f, 1f);
			Singleton<CameraEffects>.Instance.Shake(0.1f, 1f);
			AudioController.Instance.PlaySound2D("broken_hum", MixerGroup.None);

			// 在所有对手插槽放虎
			foreach (CardSlot slot in Singleton<BoardManager>.Instance.OpponentSlotsCopy)
			{
				// 如果此插槽还没被虎队列，则队列虎
				if (!Singleton<TurnManager>.Instance.Opponent.QueuedSlots.Contains(slot))
				{
					// Queuing comes before the empty-slot check, so an empty slot ends up with a
					// tiger on the board and another in the queue behind it.
					yield return Singleton<TurnManager>.Instance.Opponent.QueueCard(tigerInfo, slot, false, false, false);
				}
				
				// 如果插槽为空，则直接出虎
				if (slot.Card == null)
				{
					yield return Singleton<BoardManager>.Instance.CreateCardInSlot(tigerInfo, slot, 0, true);
				}

				// 对存在于插槽的虎赋予伸展+红色
				if (slot.Card != null)
				{
					// This applies to whatever card occupies the slot, including a card that was
					// there before the tiger logic ran.
					GiveCardReachAndRedColor(slot.Card);
				}
			}

			// 给所有队列中的虎赋予伸展+红色
			foreach (PlayableCard card in Singleton<TurnManager>.Instance.Opponent.Queue)
			{
				// Queued cards are matched by card name, so in the queue only tigers receive Reach
				// and the glow.
				if (card.Info.name == "SC_BengalTiger")
				{
					GiveCardReachAndRedColor(card);
				}
			}

			yield return new WaitForSeconds(0.5f);
		}
		
		private static void GiveCardReachAndRedColor(PlayableCard card)
		{
			if (card == null)
				return;

			CardModificationInfo reachMod = new CardModificationInfo(Ability.Reach);
			reachMod.fromTotem = true;

			// 虎眼变红
			if (card.StatsLayer != null)
			{
				card.StatsLayer.SetEmissionColor(GameColors.Instance.glowRed);
			}

			// The glow is set on the stats layer only when one exists, but the Reach mod is added
			// either way.
			card.AddTemporaryMod(reachMod);
		}
	}
}

/*
 * Replaces the glitch sequence in the tutorial battle with a Bengal Tiger version when the Tiger
 * Bosses challenge is active in the current ascension save. The Harmony prefix hands the caller a
 * different coroutine and suppresses the original. That coroutine plays a screen glitch, shake and
 * hum, puts tigers into the opponent's slots and queue where there is room, and gives each
 * affected card Reach and a red glow.
 */
using DiskCardGame;
using HarmonyLib;
using System;
using System.Collections;
using UnityEngine;

namespace NewCardsMod
{
    [HarmonyPatch(typeof(Tutorial4BattleSequencer), "BearGlitchSequence")]
    public static class BengalTigerBearGlitchPatch
    {
        // 前置补丁，拦截原方法
        [HarmonyPrefix]
        public static bool Prefix(ref IEnumerator __result)
        {
            // 检查AscensionSaveData.Data是否为null
            if (AscensionSaveData.Data == null)
                return true; // 运行原方法

            // 检查挑战是否激活
            if (!AscensionSaveData.Data.ChallengeIsActive(Plugin.TigerModeChallengeID))
                return true; // 运行原方法

            // 替换为自定义IEnumerator
            __result = BengalTigerGlitchSequence();
            return false; // 跳过原方法
        }

        private static IEnumerator BengalTigerGlitchSequence()
        {
            CardInfo tigerInfo = CardLoader.GetCardByName("SC_BengalTiger");

            UIManager.Instance.Effects.GetEffect<ScreenGlitchEffect>().SetIntensity(1f, 1f); // 使用屏幕故障效果
            CameraEffects.Instance.Shake(0.1f, 1f);
            AudioController.Instance.PlaySound2D("broken_hum", MixerGroup.None, 1f);

            // 用虎替换对手插槽上的所有卡牌，并设置为伸手&红色
            foreach (CardSlot slot in BoardManager.Instance.OpponentSlotsCopy)
            {
                // 先排队卡牌
                if (!TurnManager.Instance.Opponent.QueuedSlots.Contains(slot))
                {
                    // A slot that already has a queued card gets no second queued tiger.
                    yield return TurnManager.Instance.Opponent.QueueCard(tigerInfo, slot);
                }
                // 只有当槽里还没有卡牌时才生成
                if (slot.Card == null)
                {
                    // An occupied slot keeps its current card, which still gets Reach and the glow
                    // below; e.g. an occupied, already-queued slot ends up with only its existing
                    // card modified.
                    yield return BoardManager.Instance.CreateCardInSlot(tigerInfo, slot);
                }
                // 再加mod
                if (slot.Card != null)
                {
                    GiveCardReachAndRedColor(slot.Card);
                }
            }

            // 也处理敌方已排队卡牌
            foreach (PlayableCard card in TurnManager.Instance.Opponent.Queue)
            {
                // 只处理虎
                if (card.Info.name == "SC_BengalTiger")
                {
                    GiveCardReachAndRedColor(card);
                }
            }

            yield return new WaitForSeconds(0.5f);
        }

        private static void GiveCardReachAndRedColor(PlayableCard card)
        {
            // A null card is ignored; the glow is set only when the card has a stats layer, while
            // the Reach mod is added either way.
            if (card == null) return;
            CardModificationInfo mod = new CardModificationInfo(Ability.Reach);
            mod.fromTotem = true;
            // 设置卡牌为红色发光
            if (card.StatsLayer != null)
            {
                card.StatsLayer.SetEmissionColor(GameColors.Instance.glowRed);
            }
            card.AddTemporaryMod(mod);
        }
    }
}

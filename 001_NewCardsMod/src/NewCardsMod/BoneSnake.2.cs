/*
 * Lowers a card's bone cost by one each time it is sacrificed during a card battle, by adding a
 * cost mod to its own Info.
 */
using DiskCardGame;
using System.Collections;
using InscryptionAPI.Guid;
using System.Collections.Generic;
using BepInEx;
using UnityEngine;
using InscryptionAPI.Card;
using InscryptionAPI.Helpers;

namespace NewCardsMod
{
    public class BoneSnake : SpecialCardBehaviour
    {
        private const string MOD_SINGLETON_ID = "BoneSnakeCostReduction";

        public override bool RespondsToSacrifice()
        {
            if (base.PlayableCard == null)
                return false;

            // Sacrifices outside a card battle, or with no game flow manager, are ignored.
            bool inGame =
                Singleton<GameFlowManager>.Instance != null &&
                Singleton<GameFlowManager>.Instance.CurrentGameState == GameState.CardBattle;

            return inGame;
        }

        public override IEnumerator OnSacrifice()
        {
            CardInfo info = base.PlayableCard.Info;
            // Cards with no bone cost are skipped. For example, a cost of 2 goes to 1 and then to
            // 0, and after that no further mods are added.
            if (info == null || info.BonesCost <= 0)
                yield break;

            CardModificationInfo mod = new CardModificationInfo();
            // Each sacrifice adds a separate tagged mod, so the reductions stack.
            mod.singletonId = MOD_SINGLETON_ID;
            mod.bonesCostAdjustment = -1;

            info.Mods.Add(mod);

            yield break;
        }
    }
}

/*
 * Lowers a card's bone cost by one each time it is sacrificed during a card battle, by adding a
 * cost modification to its card info.
 */
using System.Collections;
using System.Collections.Generic;
using DiskCardGame;
using UnityEngine;

namespace NewCardsMod
{
    public class BoneSnake : SpecialCardBehaviour
    {
        private const string MOD_SINGLETON_ID = "BoneSnakeCostReduction";

        public override bool RespondsToSacrifice()
        {
            if (PlayableCard == null) return false;

            // Sacrifices outside a card battle, or before the game flow manager exists, are
            // ignored.
            bool inValidContext = Singleton<GameFlowManager>.Instance != null &&
                                 Singleton<GameFlowManager>.Instance.CurrentGameState == GameState.CardGame;

            return inValidContext;
        }

        public override IEnumerator OnSacrifice()
        {
            var info = PlayableCard.Info;
            // Cards without info or bone cost get no modification.
            if (info == null || info.BonesCost <= 0) yield break;

            var mod = new CardModificationInfo();
            mod.singletonId = MOD_SINGLETON_ID;
            mod.bonesCostAdjustment = -1;
            info.Mods.Add(mod);
        }
    }
}

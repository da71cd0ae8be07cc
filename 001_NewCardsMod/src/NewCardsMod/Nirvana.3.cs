/*
 * Lowers a card's blood cost by one each time it dies during a card battle, by adding a cost
 * modification to its card info when the death is reported.
 */
using System.Collections;
using System.Collections.Generic;
using DiskCardGame;
using UnityEngine;

namespace NewCardsMod
{
    public class Nirvana : SpecialCardBehaviour
    {
        private const string MOD_SINGLETON_ID = "NirvanaCostReduction";

        public override bool RespondsToDie(bool wasSacrifice, PlayableCard killer)
        {
            if (PlayableCard == null) return false;

            // Deaths are only handled while a card battle runs; with no game flow manager they are
            // ignored.
            bool inValidContext = Singleton<GameFlowManager>.Instance != null &&
                                 Singleton<GameFlowManager>.Instance.CurrentGameState == GameState.CardGame;

            return inValidContext;
        }

        public override IEnumerator OnDie(bool wasSacrifice, PlayableCard killer)
        {
            var info = PlayableCard.Info;
            // Cards without info or blood cost get no modification.
            if (info == null || info.BloodCost <= 0) yield break;

            var mod = new CardModificationInfo();
            mod.singletonId = MOD_SINGLETON_ID;
            mod.bloodCostAdjustment = -1;
            info.Mods.Add(mod);
        }
    }
}

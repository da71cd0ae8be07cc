/*
 * Lowers a card's blood cost by one each time it dies during a card battle, by adding a cost mod
 * to its own Info.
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
    public class Nirvana : SpecialCardBehaviour
    {
        private const string MOD_SINGLETON_ID = "NirvanaCostReduction";

        public override bool RespondsToDie(bool wasSacrifice, PlayableCard killer)
        {
            if (base.PlayableCard == null)
                return false;

            // Deaths outside a card battle, or with no game flow manager, are ignored.
            bool inGame =
                Singleton<GameFlowManager>.Instance != null &&
                Singleton<GameFlowManager>.Instance.CurrentGameState == GameState.CardBattle;

            return inGame;
        }

        public override IEnumerator OnDie(bool wasSacrifice, PlayableCard killer)
        {
            CardInfo info = base.PlayableCard.Info;
            // Cards that already cost no blood get no mod. A card costing 1 becomes 0 after one
            // death and is then skipped.
            if (info == null || info.BloodCost <= 0)
                yield break;

            CardModificationInfo mod = new CardModificationInfo();
            // Every death adds a new mod, so the reductions stack. The singletonId tags each of
            // them.
            mod.singletonId = MOD_SINGLETON_ID;
            mod.bloodCostAdjustment = -1;

            info.Mods.Add(mod);

            yield break;
        }
    }
}

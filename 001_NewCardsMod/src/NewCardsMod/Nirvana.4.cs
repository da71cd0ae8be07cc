using System.Collections;
using System.Collections.Generic;
using DiskCardGame;
using InscryptionAPI.Card;
using InscryptionAPI.Encounters;
using InscryptionAPI.Helpers;
using UnityEngine;

namespace NewCardsMod
{
    public class Nirvana : SpecialCardBehaviour
    {
        private const string MOD_SINGLETON_ID = "NirvanaCostReduction";

        // 1. RespondsToDie: Whenever this card dies, trigger this special behavior 
        // RESTRICTED TO BATTLE SEQUENCE ONLY
        public override bool RespondsToDie(bool wasSacrifice, PlayableCard killer)
        {
            if (this.PlayableCard == null)
                return false;

            // Deaths outside a card battle state never lower the cost.
            bool isInBattleSequence = Singleton<GameFlowManager>.Instance != null 
                                   && Singleton<GameFlowManager>.Instance.CurrentGameState == GameState.CardBattle;

            return isInBattleSequence;
        }

        // 2. OnDie: Lowers the blood cost of the card
        public override IEnumerator OnDie(bool wasSacrifice, PlayableCard killer)
        {
            // Access the CardInfo containing the active mods
            var info = this.PlayableCard.Info;
            // Cards already at zero blood cost are skipped, so the cost never goes below zero this
            // way.
            if (info == null || info.BloodCost <= 0) yield break;

            // Create the mod that will physically manipulate the card's Blood Cost
            var mod = new CardModificationInfo();
            
            // Tagged with a fixed singletonId so the reduction can be recognised among the card's
            // mods.
            mod.singletonId = MOD_SINGLETON_ID;
            mod.bloodCostAdjustment = -1;

            // Add to the card's mods.
            info.Mods.Add(mod);

            yield break;
        }
    }
}

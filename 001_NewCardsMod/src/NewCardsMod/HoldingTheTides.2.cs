/*
 * Gives an ability that, when its card resolves, draws a free copy of a random non-rare Fish-tribe
 * card. CardToDraw feeds GetRandomChoosableCardWithTribe to the base class's CreateDrawnCard,
 * which OnResolveOnBoard calls.
 */
using DiskCardGame;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using InscryptionAPI.Guid;
using System;
using System.Collections.Generic;
using BepInEx;
using UnityEngine;
using InscryptionAPI.Card;
using InscryptionAPI.Helpers;

namespace NewCardsMod
{
    public class HoldingTheTides : DrawCreatedCard
    {
        
        public static Ability ability;
        public override Ability Ability
        {
            get
            {
                return ability;
            }
        }
        public static CardInfo GetRandomChoosableCardWithTribe(int randomSeed)
        {
            Tribe Fish = GuidManager.GetEnumValue<Tribe>("NK", "Fish");

            // Candidates are unlocked Nature choice-node cards with the Fish tribe registered
            // under "NK" that aren't marked Rare.
            List<CardInfo> source = CardLoader.GetUnlockedCards(CardMetaCategory.ChoiceNode, CardTemple.Nature).FindAll((CardInfo x) =>
                x.tribes != null &&
                x.tribes.Contains(Fish) &&
                (x.metaCategories == null || !x.metaCategories.Contains(CardMetaCategory.Rare))
            );

            // SeededRandom.Range excludes its upper bound, so with 4 candidates the index is 0 to
            // 3, and the same seed always gives the same card.
            CardInfo m_Temp = (source.Count == 0)
                ? null
                : CardLoader.GetCardByName(source[SeededRandom.Range(0, source.Count, randomSeed)].name);

            // If there are no candidates, the card named SC_ArcherFish is used instead.
            if (m_Temp == null)
                m_Temp = CardLoader.GetCardByName("SC_ArcherFish");


            // The mod is added to a clone, so m_Temp itself gets no cost change.
            CardInfo card = m_Temp.Clone() as CardInfo;

            CardModificationInfo mod = new CardModificationInfo();

            // Each positive cost is cancelled exactly: a card with blood 2 and bones 0 gets -2
            // blood and no bones change, so its cost becomes 0.
            if (card.BloodCost > 0)
                mod.bloodCostAdjustment = -card.BloodCost;

            if (card.BonesCost > 0)
                mod.bonesCostAdjustment = -card.BonesCost;

            if (card.EnergyCost > 0)
                mod.energyCostAdjustment = -card.EnergyCost;

            card.Mods.Add(mod);

            return card;
        }
        /// <summary>
        /// The card is chosen again on each read, using the seed that the base class supplies.
        /// </summary>
        protected override CardInfo CardToDraw
        {
            get
            {
                return GetRandomChoosableCardWithTribe(base.GetRandomSeed());
            }
        }

        public override bool RespondsToResolveOnBoard()
        {
            return base.Card != null;
        }

        public override IEnumerator OnResolveOnBoard()
        {
            yield return base.PreSuccessfulTriggerSequence();

            yield return base.CreateDrawnCard();
        }
    }
}

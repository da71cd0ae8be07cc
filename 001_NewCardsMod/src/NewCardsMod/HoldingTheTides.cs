/*
 * When this card resolves, it draws one free fish card into the hand. CreateDrawnCard from the
 * DrawCreatedCard base draws whatever CardToDraw returns. GetRandomChoosableCardWithTribe uses the
 * seed to pick a random unlocked, non-rare Nature choice-node card of the Fish tribe registered
 * under "NK". When none qualify, it falls back to a fixed named card. It returns a clone carrying
 * a mod that cancels its blood, bones and energy costs.
 */
using System.Collections;
using System.Collections.Generic;
using DiskCardGame;
using InscryptionAPI.Guid;
using UnityEngine;

namespace NewCardsMod
{
    public class HoldingTheTides : DrawCreatedCard
    {
        public static Ability ability;
        public override Ability Ability => ability;

        public static CardInfo GetRandomChoosableCardWithTribe(int randomSeed)
        {
			Tribe fish = GuidManager.GetEnumValue<Tribe>("NK", "Fish");
			// Get list of all unlocked choosable Nature cards
			// and filter to only include non-rare fish
			List<CardInfo> list = CardLoader.GetUnlockedCards(CardMetaCategory.ChoiceNode, CardTemple.Nature)
				.FindAll(x => x.tribes != null && x.tribes.Contains(fish) && (x.metaCategories == null || !x.metaCategories.Contains(CardMetaCategory.Rare)));
			// The if statement is in case there are no fish unlocked yet
			CardInfo cardInfo = (list.Count > 0) ? CardLoader.GetCardByName(list[SeededRandom.Range(0, list.Count, randomSeed)].name) : null;
			// If no fish are unlocked, fall back to the archer fish
			if (cardInfo == null)
			{
				cardInfo = CardLoader.GetCardByName("SC_ArcherFish");
			}
			CardInfo cardInfoFreeToPlay = cardInfo.Clone() as CardInfo;

			// Each adjustment is the negative of the current cost, so a 2-blood card gets -2 and
			// costs 0; a cost already at 0 leaves its field unset.
			CardModificationInfo cardModificationInfo = new CardModificationInfo();
			
			if (cardInfoFreeToPlay.BloodCost > 0)
			{
				cardModificationInfo.bloodCostAdjustment = -cardInfoFreeToPlay.BloodCost;
			}
			
			if (cardInfoFreeToPlay.BonesCost > 0)
			{
				cardModificationInfo.bonesCostAdjustment = -cardInfoFreeToPlay.BonesCost;
			}
			
			if (cardInfoFreeToPlay.EnergyCost > 0)
			{
				cardModificationInfo.energyCostAdjustment = -cardInfoFreeToPlay.EnergyCost;
			}
			
			cardInfoFreeToPlay.Mods.Add(cardModificationInfo);
			
			return cardInfoFreeToPlay;
        }
        
        /// <summary>
        /// This is evaluated on every read, and each read takes a fresh value from GetRandomSeed().
        /// </summary>
        protected override CardInfo CardToDraw => GetRandomChoosableCardWithTribe(GetRandomSeed());
		public override bool RespondsToResolveOnBoard()
		{
			return Card != null;
		}

		public override IEnumerator OnResolveOnBoard()
		{
			yield return PreSuccessfulTriggerSequence();
			yield return CreateDrawnCard();
		}
	}
}

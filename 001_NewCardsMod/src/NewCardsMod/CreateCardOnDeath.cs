/*
 * On death, after a short pause, a card is created in the dying card's slot. It is the creature
 * named in the dying card's iceCubeParams, or defaultCreatureName when none is set. The new card
 * is a clone carrying one mod that CondenseMods builds from the dying card, with Submerge passed
 * in the ability list.
 */
using System.Collections;
using System.Collections.Generic;
using Pixelplacement;
using UnityEngine;
using DiskCardGame;
using InscryptionAPI.Card;
using InscryptionAPI.Guid;
using InscryptionAPI.Encounters;
using APIPlugin;
using GALBEFENNewCardsMod.Utils;

namespace NewCardsMod
{
	public class CreateCardOnDeath : SpecialCardBehaviour
	{
		/// <summary>
		/// This name is used only when the dying card has no iceCubeParams creature.
		/// </summary>
		public string defaultCreatureName = "Opossum";

		public override bool RespondsToDie(bool wasSacrifice, PlayableCard killer)
		{
			// Responds to every death, including sacrifices.
			return true;
		}

		public override IEnumerator OnDie(bool wasSacrifice, PlayableCard killer)
		{
			yield return new WaitForSeconds(0.3f);

			CardInfo info = CardLoader.GetCardByName(
				(base.Card.Info.iceCubeParams == null || base.Card.Info.iceCubeParams.creatureWithin == null)
					? defaultCreatureName : (PlayableCard.Info.iceCubeParams.creatureWithin).name
			);
			
			CardInfo clonedInfo = info.Clone() as CardInfo;

			// The second argument is false; the mod is built from the dying PlayableCard before
			// its slot is reused.
			CardModificationInfo inheritedMod = PlayableCard.CondenseMods(new List<Ability>{Ability.Submerge}, false);

			clonedInfo.Mods.Add(inheritedMod);
			// The dying card's own slot receives the new card.
			yield return Singleton<BoardManager>.Instance.CreateCardInSlot(clonedInfo, base.PlayableCard.Slot, 0.15f);
		}
    }
}

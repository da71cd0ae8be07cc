/*
 * When the card dies during a card battle, its blood cost drops by 1 permanently. This is done by
 * adding a mod tagged with a fixed singletonId to its CardInfo. A card with no blood cost gets no
 * mod.
 */
using System.Collections;
using DiskCardGame;
using UnityEngine;

namespace NewCardsMod
{
	public class Nirvana : SpecialCardBehaviour
	{
		private const string MOD_SINGLETON_ID = "NirvanaCostReduction";

		public override bool RespondsToDie(bool wasSacrifice, PlayableCard killer)
		{
			if (this.PlayableCard == null) return false;
			bool isCombatBoard = Singleton<GameFlowManager>.Instance != null && Singleton<GameFlowManager>.Instance.CurrentGameState == GameState.CardBattle;
			return isCombatBoard;
		}

		public override IEnumerator OnDie(bool wasSacrifice, PlayableCard killer)
		{
			CardInfo info = this.PlayableCard.Info;
			// Example: a 2-blood card that dies twice gets two -1 mods and reaches 0; at 0 this
			// guard stops any further mods.
			if (info == null || info.BloodCost <= 0) yield break;

			// Directly add a persistent mod to ensure the cost reflects immediately
			CardModificationInfo mod = new CardModificationInfo();
			mod.singletonId = MOD_SINGLETON_ID;
			mod.bloodCostAdjustment = -1;
			info.Mods.Add(mod);
			yield break;
		}
	}
}

using System.Collections;
using DiskCardGame;
using UnityEngine;

namespace NewCardsMod
{
	public class BoneSnake : SpecialCardBehaviour
	{
		private const string MOD_SINGLETON_ID = "BoneSnakeCostReduction";

		/// <summary>
		/// When the card is sacrificed during a card battle, its bones cost drops by 1 permanently.
		/// This is done by adding a tagged mod to its CardInfo. A card with no bones cost is left
		/// unchanged.
		/// </summary>
		public override bool RespondsToSacrifice()
		{
			if (this.PlayableCard == null) return false;
			bool isCombatBoard = Singleton<GameFlowManager>.Instance != null && Singleton<GameFlowManager>.Instance.CurrentGameState == GameState.CardBattle;
			return isCombatBoard;
		}

		public override IEnumerator OnSacrifice()
		{
			CardInfo info = this.PlayableCard.Info;
			// Example: a 3-bones card sacrificed three times reaches 0, after which this guard
			// adds no more mods.
			if (info == null || info.BonesCost <= 0) yield break;

			// Directly add a persistent mod to ensure the cost reflects immediately
			CardModificationInfo mod = new CardModificationInfo();
			mod.singletonId = MOD_SINGLETON_ID;
			mod.bonesCostAdjustment = -1;
			info.Mods.Add(mod);
			yield break;
		}
	}
}

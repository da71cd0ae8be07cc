/*
 * At the end of every turn, whichever side holds the card, one point of damage goes onto the
 * scales.
 */
using System.Collections.Generic;
using System.Collections;
using DiskCardGame;
using HarmonyLib;
using InscryptionAPI.Helpers;
using InscryptionAPI.Card;
using UnityEngine;

namespace NewCardsMod
{
	public class ImbalaneSuppression : AbilityBehaviour
	{
		public static Ability ability;

		public override Ability Ability { get { return ability; } }

		public override bool RespondsToTurnEnd(bool PlayerTurn)
		{
			return true;
		}

		public override IEnumerator OnTurnEnd(bool playerTurn)
		{
			yield return new WaitForSeconds(0.15f);
			// The side whose turn is ending is spared: after the player's turn the opponent takes
			// the point, and after the opponent's turn the player does.
			bool damageToPlayer = playerTurn == false;
			yield return Singleton<LifeManager>.Instance.ShowDamageSequence(1, 1, damageToPlayer, 0.25f, null, 0f, true);
			yield return new WaitForSeconds(0.1f);
		}
	}
}

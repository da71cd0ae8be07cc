/*
 * When the holder lands on the board, the card directly across from it gains Submerge as a
 * temporary mod; empty slots, dead cards and Stinky cards are skipped.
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
	/*
	 暗流汹涌
	登场时使对面位置的生物获得潜水
	*/
	public class UndercurrentsSurge : AbilityBehaviour
	{
		public static Ability ability;

		public override Ability Ability { get { return ability; } }

		public override bool RespondsToResolveOnBoard()
		{
			// 我在场上吗？
			return base.Card != null && base.Card.OnBoard && !base.Card.Dead;
		}

		public override IEnumerator OnResolveOnBoard()
		{
			// The trigger animation plays before the target checks, so it shows even when nothing
			// valid is across.
			yield return base.PreSuccessfulTriggerSequence();

			// 获取对面插槽信息
			CardSlot opposingSlot = base.Card.Slot.opposingSlot;
			if (opposingSlot == null) yield break;

			// 获取目标卡片
			PlayableCard target = opposingSlot.Card;
			if (target == null || target.Dead) yield break;

			// 如果对面卡有Stinky（臭），则放弃
			if (target.HasTrait(Trait.Stinky))
			{
				yield break;
			}

			// 应用天赋：潜水
			target.AddTemporaryMod(new CardModificationInfo(Ability.Submerge));
			// The stat, render and animation calls make the new sigil visible on the target
			// straight away.
			target.OnStatsChanged();
			target.RenderCard();
			target.Anim.StrongNegationEffect();
		}
	}
}

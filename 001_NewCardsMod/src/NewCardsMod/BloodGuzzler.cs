/*
 * Whenever the holder deals positive damage, it gains that much health as a temporary mod and
 * redraws itself.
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
	  Blood Guzzler
	*/
	public class BloodGuzzler : AbilityBehaviour
	{
		public static Ability ability;

		public override Ability Ability { get { return ability; } }

		public override bool RespondsToDealDamage(int amount, PlayableCard target)
		{
			return base.Card.NotDead() && amount > 0;
		}

		public override IEnumerator OnDealDamage(int amount, PlayableCard target)
		{
			yield return base.PreSuccessfulTriggerSequence();

			// 生命值增加（等于造成的伤害）
			base.Card.AddTemporaryMod(new CardModificationInfo(0, amount));
			// OnStatsChanged and RenderCard bring the new health onto the card face.
			base.Card.OnStatsChanged();
			base.Card.Anim.StrongNegationEffect();
			base.Card.RenderCard();

			yield return new WaitForSeconds(0.25f);
			yield return base.LearnAbility(0.25f);
		}
	}
}

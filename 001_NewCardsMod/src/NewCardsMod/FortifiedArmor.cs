/*
 * Lowers every positive hit on the holder by one through the API's damage-taken hook, never going
 * below zero.
 */
using DiskCardGame;
using HarmonyLib;
using InscryptionAPI.Helpers;
using InscryptionAPI.Triggers;
using InscryptionAPI.Card;
using UnityEngine;

namespace NewCardsMod
{
	/*
	 强化护甲（FortifiedArmor / Armored Reinforcement）效果：减少[持有者]所受的伤害1点（0伤害保持0伤害）
	*/
	public class FortifiedArmor : AbilityBehaviour, IModifyDamageTaken
	{
		public static Ability ability;

		public override Ability Ability
		{
			get
			{
				return ability;
			}
		}

		public bool RespondsToModifyDamageTaken(PlayableCard target, int damage, PlayableCard attacker, int originalDamage)
		{
			// Zero damage is skipped, so a fully blocked hit does not play the negation animation.
			return target == base.Card && damage > 0;
		}

		public int OnModifyDamageTaken(PlayableCard target, int damage, PlayableCard attacker, int originalDamage)
		{
			base.Card.Anim.StrongNegationEffect();
			// For example, 3 damage becomes 2 and 1 becomes 0; Mathf.Max keeps the result from
			// going negative.
			return Mathf.Max(0, damage - 1);
		}

		public int TriggerPriority(PlayableCard target, int damage, PlayableCard attacker)
		{
			// Fixed priority 0 relative to the other damage modifiers.
			return 0;
		}
	}
}

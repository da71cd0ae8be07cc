/*
 * Each time the holder is moved to a slot, it attacks from that slot, but only after it has first
 * resolved on the board. hasResolved is per-instance state set by the resolve trigger. Until it is
 * set, the slot-assignment trigger ignores the card, so its own placement does not cause an
 * attack. Each later move runs one fake combat from the new slot.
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
	  触发式横扫（CornerSmash / Side Swipe）：登场后，每次被移动到新的插槽时立即发动一次攻击
	*/
	public class CornerSmash : AbilityBehaviour
	{
		private bool hasResolved = false;

		public static Ability ability;

		public override Ability Ability { get { return ability; } }

		public override bool RespondsToResolveOnBoard()
		{
			return true;
		}

		public override IEnumerator OnResolveOnBoard()
		{
			hasResolved = true;
			yield break;
		}

		public override bool RespondsToOtherCardAssignedToSlot(PlayableCard otherCard)
		{
			// 是我自己被移动了吗，我登场了吗
			if (!hasResolved || otherCard != base.Card) { return false; }
			// 我还活着吗
			if (base.Card == null || base.Card.Dead || base.Card.Slot == null) { return false; }
			return true;
		}

		public override IEnumerator OnOtherCardAssignedToSlot(PlayableCard otherCard)
		{
			// 触发
			yield return base.PreSuccessfulTriggerSequence();

			// 进入假战斗环节
			GALBEFENNewCardsMod.Utils.FakeCombatHandler.FakeCombatThing fakeCombat = new GALBEFENNewCardsMod.Utils.FakeCombatHandler.FakeCombatThing();
			// The attack runs from the slot the card was just assigned to, on its owner's side.
			yield return fakeCombat.FakeCombat(!base.Card.OpponentCard, null, base.Card.Slot, null, -1);
		}
	}
}

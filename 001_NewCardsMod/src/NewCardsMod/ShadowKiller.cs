/*
 * When this card resolves, it kills the card directly across from it and also any card queued for
 * that slot. Both deaths are reported as sacrifices, with this card as the killer.
 */
using System.Collections;
using UnityEngine;
using DiskCardGame;

namespace NewCardsMod
{
    public class ShadowKiller : AbilityBehaviour
    {
		public static Ability ability;
		public override Ability Ability => ability;
		public override bool RespondsToResolveOnBoard()
		{
			return Card != null;
		}

		public override IEnumerator OnResolveOnBoard()
		{
			// Without a slot there is no opposing slot to read, so nothing happens.
			if (Card == null || Card.Slot == null) yield break;

			yield return new WaitForSeconds(0.1f);
			var opposingSlot = Card.Slot.opposingSlot;
			
			// Get queued card BEFORE killing it (queued cards aren't in opposingSlot.Card)
			var queuedCard = Singleton<BoardManager>.Instance.GetCardQueuedForSlot(opposingSlot);

			// Kill card on board
			if (opposingSlot.Card != null)
			{
				yield return opposingSlot.Card.Die(true, Card, true);
			}

			// Kill queued card if present
			if (queuedCard != null)
			{
				yield return queuedCard.Die(true, Card, true);
			}
		}
    }
}

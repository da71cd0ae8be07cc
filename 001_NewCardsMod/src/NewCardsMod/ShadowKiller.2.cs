/*
 * Gives an ability that, when its card resolves on the board, kills both the card facing it and
 * any card queued behind that opposing slot.
 */
using DiskCardGame;
using System.Collections;
using System.Collections.Generic;
using InscryptionAPI.Guid;
using System.Collections.Generic;
using BepInEx;
using UnityEngine;
using InscryptionAPI.Card;
using InscryptionAPI.Helpers;

namespace NewCardsMod
{
    public class ShadowKiller : AbilityBehaviour
    {

        public static Ability ability;
        public override Ability Ability
        {
            get
            {
                return ability;
            }
        }

        public override bool RespondsToResolveOnBoard()
        {
            return base.Card != null;
        }

        public override IEnumerator OnResolveOnBoard()
        {
            if (base.Card == null || base.Card.Slot == null)
                yield break;

            yield return new WaitForSeconds(0.1f);

            CardSlot opposingSlot = base.Card.Slot.opposingSlot;

            // The queued card is read before any death happens, so it is still found even if the
            // opposing card's death changes the board.
            PlayableCard queuedCard = Singleton<BoardManager>.Instance.GetCardQueuedForSlot(opposingSlot);

            if (opposingSlot.Card != null)
            {
                // Both deaths pass true for wasSacrifice, so on-die handlers see them as
                // sacrifices, with this card as the killer.
                yield return opposingSlot.Card.Die(true, base.Card);
            }

            if (queuedCard != null)
            {
                yield return queuedCard.Die(true, base.Card);
            }
        }

    }
}

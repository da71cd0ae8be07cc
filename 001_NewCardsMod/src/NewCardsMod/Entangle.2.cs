/*
 * Gives an ability that, when its card resolves on the board, lets the player pick one opposing
 * card and kill it. A card qualifies only if its Attack is no higher than this card's Health and
 * it doesn't have Submerge. The same test appears in RespondsToResolveOnBoard, so the trigger only
 * fires when there is a target, and again in OnResolveOnBoard to build the choice list.
 */
using DiskCardGame;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using InscryptionAPI.Guid;
using System.Collections.Generic;
using BepInEx;
using UnityEngine;
using InscryptionAPI.Card;
using InscryptionAPI.Helpers;

namespace NewCardsMod
{
    public class Entangle : AbilityBehaviour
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
            // The trigger fires only if some opposing card qualifies: for example, with Health 3,
            // cards with Attack 0 to 3 count.
            return Singleton<BoardManager>.Instance.OpponentSlotsCopy.Any((CardSlot slot) => slot.Card != null && slot.Card.Attack <= base.Card.Health && !slot.Card.HasAbility(Ability.Submerge));
        }
        public override IEnumerator OnResolveOnBoard()
        {
            List<CardSlot> allSlots = Singleton<BoardManager>.Instance.OpponentSlotsCopy;
            // The qualifying cards are rebuilt here because the board may have changed since the
            // responds check ran.
            List<CardSlot> validSlots = allSlots.Where(delegate(CardSlot s)
            {
                return s.Card != null && s.Card.Attack <= base.Card.Health && !s.Card.HasAbility(Ability.Submerge);
            }).ToList();

            if (validSlots.Count == 0)
                yield break;

            yield return base.PreSuccessfulTriggerSequence();

            Singleton<ViewManager>.Instance.SwitchToView(View.Board, false, true);
            yield return new WaitForSeconds(0.25f);

            CardSlot targetSlot = null;

            // The callback stores the player's pick, and the cancel condition always returns
            // false, so a target must be picked.
            yield return Singleton<BoardManager>.Instance.ChooseTarget(
                allSlots,
                validSlots,
                delegate(CardSlot slot) { targetSlot = slot; },
                null,
                null,
                () => false,
                CursorType.Target
            );

            // The view is unlocked again after the targeting step so that normal camera control
            // comes back.
            Singleton<ViewManager>.Instance.Controller.LockState = ViewLockState.Unlocked;

            if (targetSlot != null && targetSlot.Card != null)
            {
                PlayableCard target = targetSlot.Card;

                yield return new WaitForSeconds(0.2f);
                // Passing false for wasSacrifice makes this an ordinary death, with this card
                // recorded as the killer.
                yield return targetSlot.Card.Die(false, base.Card);
                yield return new WaitForSeconds(0.5f);
            }
        }
    }
}

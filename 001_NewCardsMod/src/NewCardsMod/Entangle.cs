/*
 * When this card resolves, the player picks one opposing card whose attack is no higher than this
 * card's health, and that card is killed. Cards with SubmergeSquid can never be picked.
 * RespondsToResolveOnBoard and OnResolveOnBoard apply the same filter, so the ability fires only
 * when a target exists. The choice cannot be cancelled, and the view lock is released afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pixelplacement;
using UnityEngine;
using DiskCardGame;
using InscryptionAPI.Card;
using InscryptionAPI.Guid;
using InscryptionAPI.Encounters;
using APIPlugin;

namespace NewCardsMod
{
    public class Entangle : AbilityBehaviour
    {
        public static Ability ability;
        public override Ability Ability => ability;
        public override bool RespondsToResolveOnBoard()
        {
            // Example: with this card at 3 health, an opposing 3-attack card qualifies and a
            // 4-attack card does not.
            return Singleton<BoardManager>.Instance.OpponentSlotsCopy.Any(
                (CardSlot slot) => 
                    slot.Card != null && 
                    slot.Card.Attack <= Card.Health &&
                    !slot.Card.HasAbility(Ability.SubmergeSquid)
            );
        }

        public override IEnumerator OnResolveOnBoard() 
        {
            // Get all opponent card slots
            var allSlots = Singleton<BoardManager>.Instance.OpponentSlotsCopy;
            
            // Filter for valid targets: has card + attack <= wearer's health
            var validSlots = allSlots.Where(s => 
                s.Card != null && 
                s.Card.Attack <= Card.Health &&
                !s.Card.HasAbility(Ability.SubmergeSquid)
            ).ToList();

            // The filter is applied again because the board can differ from when the response
            // check ran.
            if (validSlots.Count == 0) yield break;

            yield return PreSuccessfulTriggerSequence();
            
            // Switch view for target selection
            Singleton<ViewManager>.Instance.SwitchToView(View.Board, false, true);
            yield return new WaitForSeconds(0.25f);

            // Use custom ChooseTarget to handle filtering properly
            CardSlot targetSlot = null;
            // The full slot list is the candidate set, but only slots in validSlots accept a
            // click; the callback stores the pick in targetSlot so it can be read after the
            // coroutine finishes.
            yield return Singleton<BoardManager>.Instance.ChooseTarget(
                allSlots, 
                validSlots, 
                (CardSlot slot) => { targetSlot = slot; }, 
                null, 
                null,
                () => false, // CanCancel - can't cancel, must select
                CursorType.Target
            );

            // Restore LockState
            Singleton<ViewManager>.Instance.Controller.LockState = ViewLockState.Unlocked;

            // The slot is checked again because its card may be gone by the time the selection
            // returns.
            if (targetSlot != null && targetSlot.Card != null)
            {
                var target = targetSlot.Card;
                
                // Tiny pause for the "target highlighted" snap
                yield return new WaitForSeconds(0.2f);

                // Passing false for the sacrifice flag makes this an ordinary kill credited to
                // this card.
                yield return targetSlot.Card.Die(false, Card, true);
                
                // Small delay for visual pacing
                yield return new WaitForSeconds(0.5f);
            }
        }

    }
}

/*
 * Makes the card run a simulated combat from its own slot each time it is put into a slot after it
 * has resolved on the board. The resolve trigger only arms a flag. The slot-assignment trigger
 * then checks that the card being moved is this card, that it is alive and in a slot, and passes
 * that slot to the fake combat helper.
 */
using System.Collections;
using System.Collections.Generic;
using DiskCardGame;
using GALBEFENNewCardsMod.Utils;
using InscryptionAPI.Card;
using InscryptionAPI.Triggers;
using UnityEngine;

namespace NewCardsMod
{
    public class CornerSmash : AbilityBehaviour
    {
        public static new Ability ability;
        public override Ability Ability
        {
            get { return ability; }
        }
        
        /// <summary>
        /// Set only by the resolve trigger; until then every slot assignment is ignored.
        /// </summary>
        private bool hasResolved;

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
            // Despite the trigger's name, only assignments of this very card pass, and moves of
            // other cards are ignored.
            if (!hasResolved || otherCard != Card)
                return false;

            if (!(Card == null || Card.Dead) && Card.Slot != null)
            {
                return true;
            }

            return false;
        }

        public override IEnumerator OnOtherCardAssignedToSlot(PlayableCard otherCard)
        {
            yield return PreSuccessfulTriggerSequence();

            var fakeCombat = new GALBEFENNewCardsMod.Utils.FakeCombatHandler.FakeCombatThing();
            
            yield return fakeCombat.FakeCombat(
                !Card.OpponentCard, 
                null, 
                Card.Slot, 
                null, 
                -1
            );
        }
    }
}

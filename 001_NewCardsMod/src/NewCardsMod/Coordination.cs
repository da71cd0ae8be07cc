/*
 * Places one copy of a card that has this ability into an empty neighbouring slot, preferring the
 * left slot. OnResolveOnBoard finds both adjacent slots and checks which are free. If either is
 * free, it plays the trigger animation once and passes the chosen slot to SpawnCardOnSlot. That
 * helper rebuilds the card from its base name and carries over every copyable permanent and
 * temporary mod, with this ability removed from each. It then adds a negation mod so the copy does
 * not make copies of its own.
 */
using System.Collections;
using System.Collections.Generic;
using Pixelplacement;
using UnityEngine;
using DiskCardGame;
using InscryptionAPI.Card;
using InscryptionAPI.Guid;
using InscryptionAPI.Encounters;
using APIPlugin;

namespace NewCardsMod
{
    public class Coordination : AbilityBehaviour
    {
        public static Ability ability;
        public override Ability Ability => ability;
        public override bool RespondsToResolveOnBoard()
        {
            return Card != null;
        }

        public override IEnumerator OnResolveOnBoard() 
        {
            Singleton<ViewManager>.Instance.SwitchToView(View.Board, false, false);
            CardSlot toLeft = Singleton<BoardManager>.Instance.GetAdjacent(Card.Slot, true);
            CardSlot toRight = Singleton<BoardManager>.Instance.GetAdjacent(Card.Slot, false);
            yield return new WaitForSeconds(0.1f);
            // A side counts only if GetAdjacent returned a slot and that slot is empty; when both
            // sides are free, only the left one gets the copy.
            bool toLeftValid = toLeft != null && toLeft.Card == null;
            bool toRightValid = toRight != null && toRight.Card == null;
            if(toLeftValid || toRightValid){yield return PreSuccessfulTriggerSequence();}
            if(toLeftValid)
            {
                yield return new WaitForSeconds(0.1f);
                yield return SpawnCardOnSlot(toLeft);
            }
            else if(toRightValid)
            {
                yield return new WaitForSeconds(0.1f);
                yield return SpawnCardOnSlot(toRight);
            }
        }
        
        private IEnumerator SpawnCardOnSlot(CardSlot slot)
        {
            CardInfo inf = CardLoader.GetCardByName(Card.Info.name);
            foreach (CardModificationInfo mod in Card.Info.Mods.FindAll(x => !x.nonCopyable))
            {
                CardModificationInfo copy = (CardModificationInfo)mod.Clone();
                copy.abilities.Remove(ability);
                inf.Mods.Add(copy);
            }
            foreach (CardModificationInfo mod in Card.TemporaryMods.FindAll(x => !x.nonCopyable))
            {
                CardModificationInfo copy = (CardModificationInfo)mod.Clone();
                copy.abilities.Remove(ability);
                inf.Mods.Add(copy);
            }
            // The base card loaded by name can still list the ability, so removing it from the
            // copied mods is not enough; negating it stops the copy from spawning another copy
            // when it resolves.
            inf.Mods.Add(new CardModificationInfo {negateAbilities = new List<Ability>{ability}});
            yield return BoardManager.Instance.CreateCardInSlot(inf, slot, 0.15f);
        }

    }
}

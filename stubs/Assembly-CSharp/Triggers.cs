// Stand-in for the game's trigger classes: the behaviours that cards carry, and the dispatch that
// brings each game event to the behaviours that respond to it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DiskCardGame
{
    public abstract class TriggerReceiver : MonoBehaviour
    {
        public virtual bool RespondsToResolveOnBoard() => false;
        public virtual IEnumerator OnResolveOnBoard() { yield break; }
        public virtual bool RespondsToOtherCardAssignedToSlot(PlayableCard otherCard) => false;
        public virtual IEnumerator OnOtherCardAssignedToSlot(PlayableCard otherCard) { yield break; }
        public virtual bool RespondsToDealDamage(int amount, PlayableCard target) => false;
        public virtual IEnumerator OnDealDamage(int amount, PlayableCard target) { yield break; }
        public virtual bool RespondsToTakeDamage(PlayableCard source) => false;
        public virtual IEnumerator OnTakeDamage(PlayableCard source) { yield break; }
        public virtual bool RespondsToDie(bool wasSacrifice, PlayableCard killer) => false;
        public virtual IEnumerator OnDie(bool wasSacrifice, PlayableCard killer) { yield break; }
        public virtual bool RespondsToOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer) => false;
        public virtual IEnumerator OnOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer) { yield break; }
        public virtual bool RespondsToSacrifice() => false;
        public virtual IEnumerator OnSacrifice() { yield break; }
        public virtual bool RespondsToUpkeep(bool playerUpkeep) => false;
        public virtual IEnumerator OnUpkeep(bool playerUpkeep) { yield break; }
        public virtual bool RespondsToTurnEnd(bool playerTurnEnd) => false;
        public virtual IEnumerator OnTurnEnd(bool playerTurnEnd) { yield break; }
        public virtual bool RespondsToActivatedAbility(Ability ability) => false;
        public virtual IEnumerator OnActivatedAbility() { yield break; }
    }

    public abstract class CardTriggerHandler : TriggerReceiver
    {
        public PlayableCard Card => GetComponent<PlayableCard>();
    }

    public abstract class AbilityBehaviour : CardTriggerHandler
    {
        public abstract Ability Ability { get; }

        protected IEnumerator PreSuccessfulTriggerSequence()
        {
            Card.Anim.StrongNegationEffect();
            yield break;
        }

        /// <summary>
        /// Does nothing in this stub, so no sigil is ever taught; the game's version can pause to
        /// explain the sigil to the player the first time it triggers.
        /// </summary>
        protected IEnumerator LearnAbility(float startDelay = 0f) { yield break; }

        protected int GetRandomSeed() => (Card?.Slot?.Index ?? 0) + Singleton<TurnManager>.Instance?.TurnNumber ?? 0;
    }

    public abstract class SpecialCardBehaviour : CardTriggerHandler
    {
        public PlayableCard PlayableCard => Card;
    }

    public abstract class VariableStatBehaviour : SpecialCardBehaviour
    {
        protected abstract SpecialStatIcon IconType { get; }
        protected internal abstract int[] GetStatValues();
    }

    public abstract class ActivatedAbilityBehaviour : AbilityBehaviour
    {
        public override bool RespondsToActivatedAbility(Ability ability) => ability == Ability;
    }

    /// <summary>The game's moving sigil; at the end of its owner's turn it steps one slot sideways.</summary>
    public class Strafe : AbilityBehaviour
    {
        public override Ability Ability => Ability.None;
        public override bool RespondsToTurnEnd(bool playerTurnEnd) => Card.OpponentCard != playerTurnEnd;

        public override IEnumerator OnTurnEnd(bool playerTurnEnd)
        {
            // Only tries the one side that GetAdjacent(false) gives and stays put when that slot
            // is missing or taken; the game's Strafe turns around and tries the other side.
            CardSlot target = Card.Slot?.GetAdjacent(false);
            if (target != null && target.Card == null) yield return target.AssignCardToSlot(Card);
        }
    }

    public abstract class DrawCreatedCard : AbilityBehaviour
    {
        protected abstract CardInfo CardToDraw { get; }

        protected IEnumerator CreateDrawnCard()
        {
            PlayableCard card = CardSpawner.SpawnPlayableCard(CardToDraw);
            yield return Singleton<PlayerHand>.Instance.AddCardToHand(card, Vector3.zero);
        }
    }

    /// <summary>Brings a game event to every behaviour of the given cards that responds to it.</summary>
    public static class GlobalTriggerHandler
    {
        public static IEnumerator Trigger(IEnumerable<PlayableCard> cards, Func<TriggerReceiver, bool> respondsTo, Func<TriggerReceiver, IEnumerator> run)
        {
            foreach (PlayableCard card in cards.ToList())
                foreach (TriggerReceiver receiver in card.GetComponents<TriggerReceiver>())
                    if (respondsTo(receiver)) yield return run(receiver);
        }

        public static IEnumerable<PlayableCard> CardsOnBoard
            => Singleton<BoardManager>.Instance?.AllSlotsCopy.Where(s => s.Card != null).Select(s => s.Card) ?? Enumerable.Empty<PlayableCard>();
    }
}

/*
 * Moves the card up to two slots along its row at the end of its owner's turn, reversing at edges
 * and occupied slots. The travel direction is kept in the card info's extended property as "1" or
 * "-1". The resolve check resets it to 1 and unflips the icon. Each single step reads it, reverses
 * and saves it when blocked, and mirrors the sigil icon while it is -1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DiskCardGame;
using InscryptionAPI.Card;
using InscryptionAPI.Helpers.Extensions;
using UnityEngine;
namespace NewCardsMod {
    public class ExtremitySprint : AbilityBehaviour {
        public static new Ability ability;
        public override Ability Ability {
            get { return ability; }
        }
        /// <summary>
        /// True only when the ending turn belongs to this card's side: a player card answers to
        /// playerTurnEnd true, an opponent card to false.
        /// </summary>
        public override bool RespondsToTurnEnd(bool playerTurnEnd) {
            return Card.OpponentCard != playerTurnEnd;
        }
        public override bool RespondsToResolveOnBoard() {
            Card.Info.SetExtendedProperty("ExtremitySprintDirection", "1");

            // Tee de compat: si la carte est flipped quelque part, on enlève ici.
            if (Card.RenderInfo != null && Card.RenderInfo.flippedAbilityIcons != null) {
                if (Card.RenderInfo.flippedAbilityIcons.Contains(Ability)) Card.RenderInfo.flippedAbilityIcons.Remove(Ability);
            }

            // Returns false once its side effects are done, so the reset happens inside the check
            // itself.
            return false;
        }

        public override IEnumerator OnTurnEnd(bool playerTurnEnd) {
            yield return MoveCardOnce();

            yield return new WaitForSeconds(0.3f);

            yield return MoveCardOnce();
        }

        private IEnumerator MoveCardOnce() {
            var currentSlot = Card.Slot;
            if (currentSlot == null) yield break;

            var dirStr = Card.Info.GetExtendedProperty("ExtremitySprintDirection");
            var direction = 1;
            // A missing, non-numeric or out-of-range value such as "2" falls back to 1.
            if (!string.IsNullOrEmpty(dirStr) && int.TryParse(dirStr, out var parsed)) direction = parsed;
            if (direction != 1 && direction != -1) direction = 1;

            var targetSlot = direction == 1 ? currentSlot.GetAdjacent(false) : currentSlot.GetAdjacent(true);

            // Blocked by a board edge or an occupied slot, so reverse once and retry. Example: at
            // the edge with direction 1, direction becomes -1, the icon is flipped and the step
            // goes the other way; if that slot is also full, the card stays put but keeps the new
            // direction.
            if (targetSlot == null || targetSlot.Card != null) {
                direction *= -1;
                Card.Info.SetExtendedProperty("ExtremitySprintDirection", direction.ToString());

                if (Card.RenderInfo != null) {
                    if (Card.RenderInfo.flippedAbilityIcons == null) Card.RenderInfo.flippedAbilityIcons = new List<Ability>();
                    if (direction == -1) {
                        if (!Card.RenderInfo.flippedAbilityIcons.Contains(Ability)) Card.RenderInfo.flippedAbilityIcons.Add(Ability);
                    } else {
                        if (Card.RenderInfo.flippedAbilityIcons.Contains(Ability)) Card.RenderInfo.flippedAbilityIcons.Remove(Ability);
                    }
                }

                targetSlot = direction == 1 ? currentSlot.GetAdjacent(false) : currentSlot.GetAdjacent(true);
            }

            if (targetSlot != null && targetSlot.Card == null) {
                yield return targetSlot.AssignCardToSlot(Card, 0.1f);
            }
        }
    }
}

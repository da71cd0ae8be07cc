using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DiskCardGame;
using InscryptionAPI.Card;
using UnityEngine;
namespace NewCardsMod {
    public class HydroHunter : AbilityBehaviour {
        public static new Ability ability;
        public override Ability Ability {
            get { return ability; }
        }

        // Trigger when card is played
        public override bool RespondsToResolveOnBoard() {
            // Check if there's any face-down card OR conduit enemy card on opponent's side (any slot)
            return Singleton<BoardManager>.Instance.OpponentSlotsCopy.Any(slot =>
                (slot.Card != null && slot.Card.FaceDown) || // Opponent's face-down card
                (slot.Card != null && slot.Card.HasAbility(Ability.GainGemNull))); // Conduit Null enemy card
        }

        public override IEnumerator OnResolveOnBoard() {
            // Get all opponent slots
            var allSlots = Singleton<BoardManager>.Instance.OpponentSlotsCopy;
            // All opponent slots are passed to ChooseTarget for display, but only these slots can
            // be picked.
            var validSlots = allSlots
                .Where(s => s.Card != null && (s.Card.HasAbility(Ability.GainGemNull) || s.Card.FaceDown)).ToList();

            // If no valid target (no Conduit enemy and no face-down card) exists, exit immediately
            if (validSlots.Count == 0) {
                yield break;
            }

            yield return PreSuccessfulTriggerSequence();
            Singleton<ViewManager>.Instance.SwitchToView(View.BoardCentered, false, true);
            yield return new WaitForSeconds(0.25f);

            // Show target selection UI with custom cursor
            CardSlot targetSlot = null;
            yield return Singleton<BoardManager>.Instance.ChooseTarget(allSlots, validSlots,
                (slot) => { targetSlot = slot; },
                null,
                null,
                () => false,
                CursorType.Eye);

            // Restore view lock state
            Singleton<ViewManager>.Instance.Controller.LockState = ViewLockState.Unlocked;

            // If a valid target is selected, execute "permanent growth + transplant + destroy target"
            if (targetSlot != null && targetSlot.Card != null) {
                var target = targetSlot.Card;

                // Get boost values from the card's extended properties
                var attackBoost = GetDefaultIntProperty(Card.Info, "HydroHunter_AttackBoost", 1);
                var bonusSigil = Card.Info.GetExtendedProperty("HydroHunter_BonusSigil") ?? "";

                // Build Mod
                var mod = new CardModificationInfo(attackBoost, 0);

                // Add bonus sigil if configured
                if (!string.IsNullOrEmpty(bonusSigil)) {
                    // The bonus sigil name matches an ability by Id text, by rulebook name, or by
                    // the ending of a dotted Id, all ignoring case; the first match wins.
                    var foundAbilityInfo = AbilityManager.AllAbilities.FirstOrDefault(a =>
                        a.Id.ToString().Equals(bonusSigil, StringComparison.OrdinalIgnoreCase) ||
                        a.Info.rulebookName.Equals(bonusSigil, StringComparison.OrdinalIgnoreCase) ||
                        a.Id.ToString().EndsWith("." + bonusSigil, StringComparison.OrdinalIgnoreCase));
                    
                    if (foundAbilityInfo != null) {
                        mod.abilities.Add(foundAbilityInfo.Id);
                    } else {
                        // An unknown sigil name is logged, and the attack gain is still applied
                        // without it.
                        Debug.LogError($"[GALBEFEN] Could not find sigil: {bonusSigil}");
                    }
                }

                // The mod is applied before the target dies, so the boost holds even if the death
                // sequence is interrupted.
                Card.AddTemporaryMod(mod);

                // Turn face-down cards face up before destroying them
                targetSlot.Card.SetFaceDown(false);
                // Immediately trigger the card's "face-up related effects" before destruction
                targetSlot.Card.UpdateFaceUpOnBoardEffects();

                // Let the player see the card in its original form for 0.2 seconds
                yield return new WaitForSeconds(0.2f);
                
                // Using Die() triggers all death animations, tooth/bloodline logic, etc.
                yield return targetSlot.Card.Die(false, Card);
                
                // Wait 0.5 seconds for the cards to finish their departure animation
                yield return new WaitForSeconds(0.5f);
            }
        }

        // --- Helper Method: Easily extract integers from card properties ---
        private static int GetDefaultIntProperty(CardInfo card, string propName, int defaultValue) {
            var val = card.GetExtendedProperty(propName);
            // Empty, missing or non-integer values return defaultValue; for example "3" gives 3
            // and "abc" gives the default.
            return !string.IsNullOrEmpty(val) && int.TryParse(val, out var result) ? result : defaultValue;
        }
    }
}

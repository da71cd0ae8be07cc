/*
 * Defines three sigil behaviours whose ability ids are written into their static fields when the
 * plugin registers them. Two of them react to game events by pausing briefly, playing the standard
 * trigger sequence and then running an extra strike through FakeCombatThing: one when the card
 * resolves on the board, the other when it kills another card. The third lowers the damage its own
 * card takes through the API's damage-modification hook.
 */
using GALBEFENNewCardsMod.Utils.FakeCombatHandler;
using DiskCardGame;
using UnityEngine;
using System.Collections;
using InscryptionAPI.Triggers;
using System.Collections.Generic;

namespace NewCardsMod
{
    //暴走速攻（Extremely Fast Attack）
    public class ExtremelyFastAttack : AbilityBehaviour
    {
        public static Ability ability;
        public override Ability Ability => ability;

        public override bool RespondsToResolveOnBoard()
        {
            // Always responds, so the extra strike happens every time the card resolves on the
            // board, whichever side owns it.
            return true;
        }

        public override IEnumerator OnResolveOnBoard()
        {
            yield return new WaitForSeconds(0.1f);
            yield return base.PreSuccessfulTriggerSequence();
            yield return new WaitForSeconds(0.1f);
            FakeCombatThing fakecombat = new FakeCombatThing();
            // The first argument is true for a player-owned card and false for an opponent card;
            // the card's own slot is passed, and the remaining arguments are null or -1.
            yield return fakecombat.FakeCombat(!Card.OpponentCard, null, Card.Slot, null, -1);
            yield return new WaitForSeconds(0.1f);
        }
    }

    //狂热（Fanaticism）
    public class Fanaticism : AbilityBehaviour
    {
        public static Ability ability;
        public override Ability Ability => ability;

        public override bool RespondsToOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
        {
            // Fires only when this card is the recorded killer of the other card; deaths that have
            // no killer never trigger it.
            return Card == killer && killer != null && Card != null;
        }

        public override IEnumerator OnOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
        {
            yield return new WaitForSeconds(0.1f);
            yield return base.PreSuccessfulTriggerSequence();
            yield return new WaitForSeconds(0.1f);
            FakeCombatThing fakecombat = new FakeCombatThing();
            yield return fakecombat.FakeCombat(!Card.OpponentCard, null, Card.Slot, null, -1);
            yield return new WaitForSeconds(0.1f);
        }
    }

    //强化护甲（Fortified Armor）
    public class FortifiedArmor : AbilityBehaviour, IModifyDamageTaken
    {
        public static Ability ability;
        public override Ability Ability => ability;

        public bool RespondsToModifyDamageTaken(PlayableCard target, int damage, PlayableCard attacker, int originalDamage)
        {
            return Card == target && damage > 0;
        }

        public int OnModifyDamageTaken(PlayableCard target, int damage, PlayableCard attacker, int originalDamage)
        {
            Card.Anim.StrongNegationEffect();
            // Lowers damage by one with a floor of zero, e.g. 3 becomes 2 and 1 becomes 0; zero
            // damage never gets here because of the damage > 0 check.
            return Mathf.Max(0, damage - 1);
        }

        public int TriggerPriority(PlayableCard target, int damage, PlayableCard attacker)
        {
            return 0;
        }
    }
}

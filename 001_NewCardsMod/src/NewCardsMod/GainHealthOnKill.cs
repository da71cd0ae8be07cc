/*
 * Whenever another card dies with this card as its killer, this card's info gains 1 health
 * permanently and the card is redrawn.
 */
using System.Collections;
using UnityEngine;
using DiskCardGame;

namespace NewCardsMod
{
    public class GainHealthOnKill : SpecialCardBehaviour
    {
        public override bool RespondsToOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
        {
            return killer == Card;
        }

        public override IEnumerator OnOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
        {
            yield return new WaitForSeconds(0.05f);
            // The arguments are attack 0 and health 1, so three kills add three mods worth +3
            // health in total.
            Card.Info.Mods.Add(new CardModificationInfo(0, 1));
            Card.RenderCard();
        }
    }
}

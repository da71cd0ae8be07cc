/*
 * An activated sigil whose cost is sacrificing BloodRequired() other cards of its owner. It is
 * refused while AdditionalActivationParameters() is false or too few cards can be sacrificed; the
 * board's sacrifice state is driven through BoardManagerBridge, and after the sacrifices
 * OnBloodAbilityPostAllSacrifices() runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DiskCardGame;
using GALBEFENNewCardsMod.Utils;

namespace NewCardsMod
{
    /// <summary>
    /// Using the sigil gathers its owner's occupied slots other than its own. It then fills the
    /// list GetCurrentSacrifices returns, one ChooseTarget pick at a time and offering only slots
    /// not yet picked, until GetValueOfSacrifices reaches BloodRequired(). A null pick marks the
    /// sacrifice cancelled and ends the loop. The markers and the demanding card are reset either
    /// way, and if the value still falls short the list is cleared and no card dies. Otherwise each
    /// picked card's info goes into the last-sacrifices list just before that card is sacrificed,
    /// in pick order, and the list is emptied before the hook runs.
    /// </summary>
    public abstract class BloodActivatedAbility : ActivatedAbilityBehaviour
    {
        public abstract int BloodRequired();

        public virtual bool AdditionalActivationParameters() => true;

        public abstract IEnumerator OnBloodAbilityPostAllSacrifices();

        public override IEnumerator OnActivatedAbility()
        {
            BoardManager board = Singleton<BoardManager>.Instance;
            List<CardSlot> validSlots = (Card.OpponentCard ? board.OpponentSlotsCopy : board.PlayerSlotsCopy)
                .FindAll(slot => slot.Card != null && slot.Card != Card);
            if (!AdditionalActivationParameters() || validSlots.Count < BloodRequired())
            {
                Card.Anim.StrongNegationEffect();
                yield break;
            }

            BoardManagerBridge.SetCurrentSacrificeDemandingCard(board, Card);
            BoardManagerBridge.SetCancelledSacrifice(board, false);
            BoardManagerBridge.SetCurrentValidSlots(board, validSlots);
            List<CardSlot> sacrifices = BoardManagerBridge.GetCurrentSacrifices(board);
            sacrifices.Clear();
            BoardManagerBridge.SetSacrificeMarkersShown(board, BloodRequired());
            while (BoardManagerBridge.GetValueOfSacrifices(board, sacrifices) < BloodRequired())
            {
                CardSlot chosen = null;
                yield return board.ChooseTarget(validSlots, validSlots.Except(sacrifices).ToList(), slot => chosen = slot, null, null, () => false, CursorType.Target);
                if (chosen == null)
                {
                    BoardManagerBridge.SetCancelledSacrifice(board, true);
                    break;
                }
                sacrifices.Add(chosen);
                BoardManagerBridge.SetSacrificeMarkersValue(board, BoardManagerBridge.GetValueOfSacrifices(board, sacrifices));
            }
            BoardManagerBridge.HideSacrificeMarkers(board);
            BoardManagerBridge.SetCurrentSacrificeDemandingCard(board, null);
            if (BoardManagerBridge.GetValueOfSacrifices(board, sacrifices) < BloodRequired())
            {
                sacrifices.Clear();
                yield break;
            }

            List<CardInfo> lastSacrifices = BoardManagerBridge.GetLastSacrificesInfo(board);
            lastSacrifices.Clear();
            foreach (CardSlot slot in sacrifices.ToList())
            {
                lastSacrifices.Add(slot.Card.Info);
                yield return slot.Card.Sacrifice();
            }
            sacrifices.Clear();
            yield return OnBloodAbilityPostAllSacrifices();
        }
    }
}

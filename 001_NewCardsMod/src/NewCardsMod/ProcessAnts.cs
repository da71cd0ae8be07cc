/*
 * A blood-activated ability: paying one blood adds a copy of the card named SC_FreeAnts to the
 * player's hand. activationsThisTurn counts uses, and AdditionalActivationParameters blocks
 * activation once the count reaches MaxActivationsPerTurn (2). The player's upkeep resets the
 * count to 0.
 */
using System.Collections;
using UnityEngine;
using DiskCardGame;

namespace NewCardsMod
{
    public class ProcessAnts : BloodActivatedAbility
    {
        public static Ability ability;
		public override Ability Ability => ability;
		private int activationsThisTurn = 0;
		private const int MaxActivationsPerTurn = 2;
		
        public override int BloodRequired() => 1;
        
        public override bool AdditionalActivationParameters() => activationsThisTurn < MaxActivationsPerTurn;

		// Respond to upkeep to reset the counter
		public override bool RespondsToUpkeep(bool playerUpkeep) => true;

		public override IEnumerator OnUpkeep(bool playerUpkeep)
		{
			// The reset happens only for a player-owned card during the player's upkeep.
			if (!Card.OpponentCard && playerUpkeep)
			{
				activationsThisTurn = 0;
			}
			yield break;
		}
        
		public override IEnumerator OnBloodAbilityPostAllSacrifices()
		{
			// Track this activation
			activationsThisTurn++;
			
			// Add the free ants card to the hand
			string cardToAddName = "SC_FreeAnts"; 
			// The counter is raised before this lookup, so a failed lookup still uses up one of
			// the two activations.
			CardInfo cardInfo = CardLoader.GetCardByName(cardToAddName);
			if (cardInfo == null) yield break;

			CardInfo clonedCard = cardInfo.Clone() as CardInfo;
			PlayableCard playableCard = CardSpawner.SpawnPlayableCard(clonedCard);
			
			yield return new WaitForSeconds(0.15f);
			Card.Anim.StrongNegationEffect();
			Singleton<ViewManager>.Instance.SwitchToView(View.Default, false, false);

			// The new card enters the hand from the world origin.
			yield return Singleton<PlayerHand>.Instance.AddCardToHand(playableCard, Vector3.zero);
		}
    }
}

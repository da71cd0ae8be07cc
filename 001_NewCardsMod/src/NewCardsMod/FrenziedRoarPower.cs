/*
 * At each player upkeep, while this player-owned card is on the board, the player picks one of
 * their own occupied slots. The card in that slot gets +1 attack as a temporary mod. selectedSlot
 * receives the pick from the ChooseTarget callback and is cleared before every choice.
 * instanceTarget and the two helpers show a target icon over the hovered occupied slot. The choice
 * cannot be cancelled, and the view lock is released when it ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DiskCardGame;
using System;

namespace NewCardsMod
{
	public class FrenziedRoarPower : AbilityBehaviour
	{
		public static Ability ability;

		// Slot chosen to receive the buff
		private CardSlot selectedSlot = null;
		private GameObject instanceTarget;

		public override Ability Ability => ability;

		// Respond to the player's upkeep while on the board
		public override bool RespondsToUpkeep(bool playerUpkeep)
		{
			return !Card.OpponentCard && playerUpkeep && Card.OnBoard;
		}

		public override IEnumerator OnUpkeep(bool playerUpkeep)
		{
			var playerSlots = Singleton<BoardManager>.Instance.PlayerSlotsCopy;
			var validSlots = playerSlots.Where((CardSlot slot) => slot.Card != null).ToList();

			// With no occupied player slot, the view is not switched and no lock needs releasing.
			if (validSlots.Count == 0) yield break;

			// Force View to the board so we can see the tiles
			Singleton<ViewManager>.Instance.SwitchToView(View.Board, false, true);
			yield return new WaitForSeconds(0.2f);

			var allSlots = Singleton<BoardManager>.Instance.AllSlotsCopy;
			// Cleared so that a pick left over from an earlier upkeep cannot be buffed again.
			selectedSlot = null;

			// Custom ChooseTarget allows us to respect validity but handle the click manually
			yield return Singleton<BoardManager>.Instance.ChooseTarget(
				allSlots, 
				validSlots, 
				(CardSlot slot) => selectedSlot = slot, 
				null, 
				CursorEnteredSlot, 
				() => false, 
				CursorType.Target
			);

			DestroyTargetModel();

			// If the user clicked a valid tile
			if (selectedSlot != null && selectedSlot.Card != null)
			{
				// The trigger animation plays only when a buff is actually applied; the slot's
				// card is checked again because it may have left during selection.
				yield return PreSuccessfulTriggerSequence();

				// Apply the buff
				CardModificationInfo buffMod = new CardModificationInfo();
				// Each upkeep adds a separate +1 mod, so a 2-attack card picked on two upkeeps
				// reaches 4 attack.
				buffMod.attackAdjustment = 1;
				
				// Added as a temporary mod on the chosen card
				selectedSlot.Card.AddTemporaryMod(buffMod);
				// Redraws the card so the new attack value shows at once.
				selectedSlot.Card.RenderCard();
			}

			Singleton<ViewManager>.Instance.Controller.LockState = ViewLockState.Unlocked;
		}

		// Targeting UI helpers
		private void CursorEnteredSlot(CardSlot slot)
		{
			DestroyTargetModel();
			// The icon appears only over occupied slots, matching the slots that can receive the
			// buff.
			if (slot.Card != null)
			{
				string str = (SceneLoader.ActiveSceneName.ToLowerInvariant().Contains("p03") || SceneLoader.ActiveSceneName.ToLowerInvariant().Contains("act3")) 
					? "Prefabs/Cards/SpecificCardModels/SniperTargetIcon" 
					: "Prefabs/Cards/SpecificCardModels/CannonTargetIcon";
				
				GameObject original = ResourceBank.Get<GameObject>(str);
				if (original != null)
				{
					this.instanceTarget = UnityEngine.Object.Instantiate<GameObject>(original, slot.transform);
					this.instanceTarget.transform.localPosition = new Vector3(0f, 0.25f, 0f);
					this.instanceTarget.transform.localRotation = UnityEngine.Quaternion.identity;
				}
			}
		}

		private void DestroyTargetModel()
		{
			if (instanceTarget != null)
			{
				var temp = instanceTarget;
				// The local copy lets the completion callback destroy this exact icon even after
				// instanceTarget is cleared or replaced.
				Pixelplacement.Tween.LocalScale(temp.transform, Vector3.zero, 0.1f, 0f, Pixelplacement.Tween.EaseIn, Pixelplacement.Tween.LoopType.None, null, () => Destroy(temp), true);
				instanceTarget = null;
			}
		}
	}
}

/*
 * When this card resolves, the player picks an empty slot on their own side and a card is created
 * there. The card is named by the "CustomAllyCreation" extended property, or "Squirrel" when that
 * property is absent or empty. While the player is choosing, CursorEnteredSlot puts a target icon
 * over the hovered empty slot, and DestroyTargetModel shrinks and removes it. instanceTarget holds
 * the single icon currently shown. The view lock is released on both the early-exit path and the
 * normal path.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using InscryptionAPI.Card;
using DiskCardGame;

namespace NewCardsMod
{
    public class Ally : AbilityBehaviour
    {
		private GameObject instanceTarget;

		public static Ability ability;
		public override Ability Ability => ability;
		public override bool RespondsToResolveOnBoard()
		{
			// This fires only while the player has at least one empty slot.
			return Singleton<BoardManager>.Instance.PlayerSlotsCopy.Any((CardSlot slot) => slot.Card == null);
		}

		public override IEnumerator OnResolveOnBoard()
		{
			yield return base.PreSuccessfulTriggerSequence();
			Singleton<ViewManager>.Instance.SwitchToView(View.Board, false, true);
			yield return new WaitForSeconds(0.25f);

			var allSlots = Singleton<BoardManager>.Instance.AllSlotsCopy;
			var validSlots = Singleton<BoardManager>.Instance.PlayerSlotsCopy.Where((CardSlot slot) => slot.Card == null).ToList();
			CardSlot targetSlot = null;
			// The board is read again after the animation and wait; with no empty slot left, the
			// lock is released before leaving.
			if (validSlots.Count == 0)
			{
				Singleton<ViewManager>.Instance.Controller.LockState = ViewLockState.Unlocked;
				yield break;
			}
			
			yield return Singleton<BoardManager>.Instance.ChooseTarget(allSlots, validSlots, (CardSlot slot) => { targetSlot = slot; }, null, CursorEnteredSlot, () => false, CursorType.Target);

			// Removes the icon still sitting on the last hovered slot once the choice is made.
			DestroyTargetModel();
			string targetName = Card.Info.GetExtendedProperty("CustomAllyCreation");
			
			if (string.IsNullOrEmpty(targetName))
			{
				targetName = "Squirrel";
			}
			
			if (targetSlot != null)
			{
				CardInfo cardByName = CardLoader.GetCardByName(targetName);
				// A null lookup result skips creation, but the lock is still released below.
				if (cardByName != null)
				{
					yield return Singleton<BoardManager>.Instance.CreateCardInSlot(cardByName, targetSlot);
				}
			}

			Singleton<ViewManager>.Instance.Controller.LockState = ViewLockState.Unlocked;
		}

		private void CursorEnteredSlot(CardSlot slot)
		{
			DestroyTargetModel();
			if (slot.Card == null)
			{
				// The scene name is lowercased before matching, so "p03" or "act3" in any case
				// selects the sniper icon; all other scenes use the cannon icon.
				string str = (SceneLoader.ActiveSceneName.ToLowerInvariant().Contains("p03") || SceneLoader.ActiveSceneName.ToLowerInvariant().Contains("act3")) ? "Prefabs/Cards/SpecificCardModels/SniperTargetIcon" : "Prefabs/Cards/SpecificCardModels/CannonTargetIcon";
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
				// The local copy lets the tween's completion callback destroy this exact icon even
				// after instanceTarget has been cleared or replaced by a newer one.
				Pixelplacement.Tween.LocalScale(temp.transform, Vector3.zero, 0.1f, 0f, Pixelplacement.Tween.EaseIn, Pixelplacement.Tween.LoopType.None, null, () => Destroy(temp), true);
				instanceTarget = null;
			}
		}
    }
}

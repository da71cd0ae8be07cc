/*
 * Registers this plugin's sigils, two special card behaviours and four challenges with
 * InscryptionAPI, then uses Harmony to hook into the game. Awake registers the starter challenges
 * first, applies all patches, registers the sigils and special behaviours, and registers the tiger
 * challenge last. Each registration stores its generated id in a static field, and the patches
 * read those fields later while the game runs. The starter patches add a sigil to each deck card
 * when the run begins. The cleanup patch removes cost-reduction mods when a battle ends, and the
 * boss patch forces a boss check to true.
 */
using APIPlugin;
using Debug = UnityEngine.Debug;
using BepInEx;
using DiskCardGame;
using HarmonyLib;
using InscryptionAPI.Card;
using InscryptionAPI.Guid;
using InscryptionAPI.Helpers;
using System.Collections.Generic;
using UnityEngine;
using InscryptionAPI.Ascension;
using InscryptionAPI.Challenges;
using System.Collections;

namespace NewCardsMod
{
	/// <summary>
	/// Other plugins can depend on the "NewCards" GUID, and every API registration below uses it
	/// too, so changing it changes every generated id.
	/// </summary>
	[BepInPlugin("NewCards", "TaldeRaMod", "2.0.0")]
	[BepInDependency("cyantist.inscryption.api", BepInDependency.DependencyFlags.HardDependency)]
	public class Plugin : BaseUnityPlugin
	{
		/// <summary>
		/// These ids are the API-assigned values for the special behaviours and challenges. They
		/// hold their default values until Awake has run AddNirvana, AddBoneSnake and the challenge
		/// registrations, so code must not read them earlier.
		/// </summary>
		public static SpecialTriggeredAbility NirvanaID;
		public static SpecialTriggeredAbility BoneSnakeID;
		public static AscensionChallenge DocileStarterChallengeID;
		public static AscensionChallenge CowardStarterChallengeID;
		public static AscensionChallenge EndangeredStarterChallengeID;
		public static AscensionChallenge TigerModeChallengeID;
		/// <summary>
		/// Registration order only decides when each id is filled in. The patches read the ids
		/// later, at run start, at battle end or at boss setup, so every id is set by the time they
		/// are used.
		/// </summary>
		private void Awake()
		{
			base.Logger.LogInfo("Loaded TaldeRa Mod!");
			addChallengeDoclieDeck();
			addChallengeCowardDeck();
			addChallengeEndangeredDeck();
			// PatchAll scans this assembly for [HarmonyPatch] classes, including the nested
			// starter and cleanup patches and the top-level tiger patch.
			new Harmony("NewCards").PatchAll();
			addExtremelyFastAttack();
			addFanaticism();
			addFortifiedArmor();
			addKillingDesire();
			addExtremitySprint();
			addMonetaryRewards();
			addImbalaneSuppression();
			addRoar();
			addMadCowDisease();
			addUndercurrentsSurge();
			addCornerSmash();
			addHydroHunter();
			addCoordination();
			addEntangle();
			addShadowKiller();
			addAnEyeForAnEye();
			addHoldingTheTides();
			AddNirvana();
			AddBoneSnake();
			addChallengeTigerMode();
		}
		#region  Start add ability
		/// <summary>
		/// Every sigil registration follows the same pattern. AbilityManager.New creates the
		/// ability from its behaviour type and card icon, a pixel icon is attached, and
		/// SetDefaultPart1Ability puts it in the Part 1 pool. The flags set here make it a normal,
		/// non-stacking, non-activated sigil.
		/// </summary>
		private void addExtremelyFastAttack()
		{
			AbilityInfo info = AbilityManager.New("NewCards", "ExtremelyFastAttack", "When [creature] is played, will direct attack once.",
				typeof(ExtremelyFastAttack), "ExtremelyFastAttack.png").SetPixelAbilityIcon(
				TextureHelper.GetImageAsTexture("Act2_ExtremelyFastAttack.png")).SetDefaultPart1Ability();
			info.canStack = false;
			info.passive = false;
			info.activated = false;
			info.opponentUsable = true;
			info.powerLevel = 4;
			info.rulebookName = "Extremely Fast Attack";
			// Copies the id assigned by the API into the behaviour class's static field. Code that
			// refers to the sigil through ExtremelyFastAttack.ability depends on this; without it
			// the field keeps its default value.
			ExtremelyFastAttack.ability = info.ability;

		}
		private void addFanaticism()
		{
			// This follows the same pattern as above, with power level 4. The id is stored in
			// Fanaticism.ability.
			AbilityInfo info = AbilityManager.New("NewCards", "Fanaticism", "When [creature] is killed, it will attack once.",
				typeof(Fanaticism), "Fanaticism.png").SetPixelAbilityIcon(
				TextureHelper.GetImageAsTexture("Act2_Fanaticism.png")).SetDefaultPart1Ability();
			info.canStack = false;
			info.passive = false;
			info.activated = false;
			info.opponentUsable = true;
			info.powerLevel = 4;
			info.rulebookName = "Fanaticism";
			Fanaticism.ability = info.ability;

		}
		private void addFortifiedArmor()
		{
			// The description text begins and ends with spaces inside the quotes; the string is
			// used exactly as written.
			AbilityInfo info = AbilityManager.New("NewCards", "FortifiedArmor", " [creature]  will reduce the damage they receive by one point when they are injured.",
				typeof(FortifiedArmor), "FortifiedArmor.png").SetPixelAbilityIcon(
				TextureHelper.GetImageAsTexture("Act2_FortifiedArmor.png")).SetDefaultPart1Ability();
			info.canStack = false;
			info.passive = false;
			info.activated = false;
			info.opponentUsable = true;
			info.powerLevel = 3;
			info.rulebookName = "Fortified Armor";
			FortifiedArmor.ability = info.ability;

		}
		private void addKillingDesire()
		{
			// This sigil has power level 2, and its rulebook name is the internal name with no
			// spaces.
			AbilityInfo info = AbilityManager.New("NewCards", "KillingDesire", "When [creature] is kill another card, the adjacent cards gain +1 health.",
				typeof(KillingDesire), "KillingDesire.png").SetPixelAbilityIcon(
				TextureHelper.GetImageAsTexture("Act2_KillingDesire.png")).SetDefaultPart1Ability();
			info.canStack = false;
			info.passive = false;
			info.activated = false;
			info.opponentUsable = true;
			info.powerLevel = 2;
			info.rulebookName = "KillingDesire";
			KillingDesire.ability = info.ability;

		}
		private void addMonetaryRewards()
		{
			AbilityInfo info = AbilityManager.New("NewCards", "MonetaryRewards", "When [creature] killing other cards, it will add a weight to the opposing side's balance.",
				typeof(MonetaryRewards), "MonetaryRewards.png").SetPixelAbilityIcon(
				TextureHelper.GetImageAsTexture("Act2_MonetaryRewards.png")).SetDefaultPart1Ability();
			info.canStack = false;
			info.passive = false;
			info.activated = false;
			info.opponentUsable = true;
			info.powerLevel = 2;
			info.rulebookName = "MonetaryRewards";
			MonetaryRewards.ability = info.ability;

		}
		private void addImbalaneSuppression()
		{
			// This is one of the sigils with opponentUsable set to false.
			AbilityInfo info = AbilityManager.New("NewCards", "ImbalaneSuppression", "When [creature] is present, after the opponent's turn ends, a weight will be added to the balance of the owner; and after the enemy's turn ends, a weight will be added to the balance of the opponent.",
				typeof(ImbalaneSuppression), "ImbalaneSuppression.png").SetPixelAbilityIcon(
				TextureHelper.GetImageAsTexture("Act2_ImbalaneSuppression.png")).SetDefaultPart1Ability();
			info.canStack = false;
			info.passive = false;
			info.activated = false;
			// From here on, the sigils mostly set opponentUsable to false. ExtremitySprint below
			// is the one exception and keeps it true.
			info.opponentUsable = false;
			info.powerLevel = 2;
			info.rulebookName = "ImbalaneSuppression";
			ImbalaneSuppression.ability = info.ability;

		}
		private void addExtremitySprint()
		{
			// This sigil has the lowest power level of the sigils that set a nonzero value.
			AbilityInfo info = AbilityManager.New("NewCards", "ExtremitySprint", "At the end of the owner's turn, [creature] will move twice in the direction inscribed in the sigil.",
				typeof(ExtremitySprint), "ExtremitySprint.png").SetPixelAbilityIcon(
				TextureHelper.GetImageAsTexture("Act2_ExtremitySprint.png")).SetDefaultPart1Ability();
			info.canStack = false;
			info.passive = false;
			info.activated = false;
			info.opponentUsable = true;
			info.powerLevel = 1;
			info.rulebookName = "ExtremitySprint";
			ExtremitySprint.ability = info.ability;

		}
		private void addRoar()
		{
			// Roar has power level 5, the second highest here after ShadowKiller's 6.
			AbilityInfo info = AbilityManager.New("NewCards", "Roar", "When [creature] is played, it reduces the all creatures on the opponent's -1 attack.",
				typeof(Roar), "Roar.png").SetPixelAbilityIcon(
				TextureHelper.GetImageAsTexture("Act2_Roar.png")).SetDefaultPart1Ability();
			info.canStack = false;
			info.passive = false;
			info.activated = false;
			info.opponentUsable = false;
			info.powerLevel = 5;
			info.rulebookName = "Roar";
			Roar.ability = info.ability;

		}
		private void addMadCowDisease()
		{
			AbilityInfo info = AbilityManager.New("NewCards", "MadCowDisease", "When [creature] is attacked,it will swap slot with attacker.",
				typeof(MadCowDisease), "MadCowDisease.png").SetPixelAbilityIcon(
				TextureHelper.GetImageAsTexture("Act2_MadCowDisease.png")).SetDefaultPart1Ability();
			info.canStack = false;
			info.passive = false;
			info.activated = false;
			info.opponentUsable = false;
			// MadCowDisease is the only sigil with power level 0.
			info.powerLevel = 0;
			info.rulebookName = "MadCowDisease";
			MadCowDisease.ability = info.ability;

		}
		private void addUndercurrentsSurge()
		{
			// The Waterborne sigil mentioned in the description is the game's own sigil; this
			// method only registers UndercurrentsSurge itself.
			AbilityInfo info = AbilityManager.New("NewCards", "UndercurrentsSurge", "When [creature] is played,it will give sigil 'Waterborne' to the opposing card.",
				typeof(UndercurrentsSurge), "UndercurrentsSurge.png").SetPixelAbilityIcon(
				TextureHelper.GetImageAsTexture("Act2_UndercurrentsSurge.png")).SetDefaultPart1Ability();
			info.canStack = false;
			info.passive = false;
			info.activated = false;
			info.opponentUsable = false;
			info.powerLevel = 1;
			info.rulebookName = "UndercurrentsSurge";
			UndercurrentsSurge.ability = info.ability;

		}
		private void addCornerSmash()
		{
			AbilityInfo info = AbilityManager.New("NewCards", "CornerSmash", "When [creature] is moved, it will attack once.",
				typeof(CornerSmash), "CornerSmash.png").SetPixelAbilityIcon(
				TextureHelper.GetImageAsTexture("Act2_CornerSmash.png")).SetDefaultPart1Ability();
			info.canStack = false;
			info.passive = false;
			info.activated = false;
			info.opponentUsable = false;
			info.powerLevel = 3;
			info.rulebookName = "CornerSmash";
			CornerSmash.ability = info.ability;

		}
		private void addHydroHunter()
		{
			// This registration keeps the description text exactly as written.
			AbilityInfo info = AbilityManager.New("NewCards", "HydroHunter", "When [creature] is played, choose an opposing card with Waterbrone to slay and [creature] gains a buff.",
				typeof(HydroHunter), "HydroHunter.png").SetPixelAbilityIcon(
				TextureHelper.GetImageAsTexture("Act2_HydroHunter.png")).SetDefaultPart1Ability();
			info.canStack = false;
			info.passive = false;
			info.activated = false;
			info.opponentUsable = false;
			info.powerLevel = 4;
			info.rulebookName = "HydroHunter";
			HydroHunter.ability = info.ability;

		}
		private void addCoordination()
		{
			// Like the sigils above, Coordination sets canStack to false, so a card cannot carry
			// it twice.
			AbilityInfo info = AbilityManager.New("NewCards", "Coordination", "When [creature] is played, an identical copy is created to the left or right.",
				typeof(Coordination), "Coordination.png").SetPixelAbilityIcon(
				TextureHelper.GetImageAsTexture("Act2_Coordination.png")).SetDefaultPart1Ability();
			info.canStack = false;
			info.passive = false;
			info.activated = false;
			info.opponentUsable = false;
			info.powerLevel = 4;
			info.rulebookName = "Coordination";
			Coordination.ability = info.ability;

		}
		private void addEntangle()
		{
			AbilityInfo info = AbilityManager.New("NewCards", "Entangle", "When [creature] is played, choose an opposing card whose attack was lower than or equal to this card's health to slay.",
				typeof(Entangle), "Entangle.png").SetPixelAbilityIcon(
				TextureHelper.GetImageAsTexture("Act2_Entangle.png")).SetDefaultPart1Ability();
			info.canStack = false;
			info.passive = false;
			info.activated = false;
			info.opponentUsable = false;
			info.powerLevel = 4;
			info.rulebookName = "Entangle";
			Entangle.ability = info.ability;

		}
		private void addShadowKiller()
		{
			// ShadowKiller has the highest power level (6) of all sigils registered here.
			AbilityInfo info = AbilityManager.New("NewCards", "ShadowKiller", "When [creature] is played, it kills the opposing card and any queued card in that slot.",
				typeof(ShadowKiller), "ShadowKiller.png").SetPixelAbilityIcon(
				TextureHelper.GetImageAsTexture("Act2_ShadowKiller.png")).SetDefaultPart1Ability();
			info.canStack = false;
			info.passive = false;
			info.activated = false;
			info.opponentUsable = false;
			info.powerLevel = 6;
			info.rulebookName = "ShadowKiller";
			ShadowKiller.ability = info.ability;

		}
		private void addAnEyeForAnEye()
		{
			// The rulebook name has spaces, while the internal name passed to AbilityManager.New
			// does not. Only the internal name forms part of the generated id.
			AbilityInfo info = AbilityManager.New("NewCards", "AnEyeForAnEye", "When [creature] is struck, the striker's owner is dealt equal damage.",
				typeof(AnEyeForAnEye), "AnEyeForAnEye.png").SetPixelAbilityIcon(
				TextureHelper.GetImageAsTexture("Act2_AnEyeForAnEye.png")).SetDefaultPart1Ability();
			info.canStack = false;
			info.passive = false;
			info.activated = false;
			info.opponentUsable = false;
			info.powerLevel = 3;
			info.rulebookName = "An Eye For An Eye";
			AnEyeForAnEye.ability = info.ability;

		}
		private void addHoldingTheTides()
		{
			// The description starts "When[creature]" with no space; the text is used exactly as
			// given.
			AbilityInfo info = AbilityManager.New("NewCards", "HoldingTheTides", "When[creature] is played, draw a random, free Fish card.",
				typeof(HoldingTheTides), "HoldingTheTides.png").SetPixelAbilityIcon(
				TextureHelper.GetImageAsTexture("Act2_HoldingTheTides.png")).SetDefaultPart1Ability();
			info.canStack = false;
			info.passive = false;
			info.activated = false;
			info.opponentUsable = false;
			info.powerLevel = 4;
			info.rulebookName = "Holding The Tides";
			HoldingTheTides.ability = info.ability;

		}
		#endregion
		#region add Tiger Mode
		private void addChallengeTigerMode()
		{
			// Adds the tiger challenge with its own icon and the shared activated icon
			// "DefaultChallenge_activated.png". The Avoidance challenge uses the same activated
			// icon.
			ChallengeManager.FullChallenge newChallenge = ChallengeManager.Add("NewCards", "Tiger Bosses", "Bengal Tigers appear during the first 3 boss battles.", 60, TextureHelper.GetImageAsTexture("TigerMode.png"), TextureHelper.GetImageAsTexture("DefaultChallenge_activated.png"));
			// The game's grizzly challenge and this one both act through the same
			// HasGrizzlyGlitchPhase check patched below, so the two are marked as incompatible.
			newChallenge.SetIncompatibleChallengeGetterStatic(AscensionChallenge.GrizzlyMode);
			TigerModeChallengeID = newChallenge.Challenge.challengeType;
		}
		#endregion
		#region add starter challenge
		private void addChallengeDoclieDeck()
		{
			// The three starter-sigil challenges only register here. The deck changes themselves
			// happen in the RunIntroSequencer patches below.
			ChallengeManager.FullChallenge newChallenge = ChallengeManager.Add("NewCards", "Lose bestiality", "Give 'Doclie' sigil to all the cards in the starter deck.", 40, TextureHelper.GetImageAsTexture("LoseBestiality.png"), TextureHelper.GetImageAsTexture("LoseBestiality_Activated.png"));
			DocileStarterChallengeID = newChallenge.Challenge.challengeType;
		}
		private void addChallengeCowardDeck()
		{
			ChallengeManager.FullChallenge newChallenge = ChallengeManager.Add("NewCards", "Avoidance", "Give 'Coward' sigil to all the cards in the starter deck.", 25, TextureHelper.GetImageAsTexture("Avoidance.png"), TextureHelper.GetImageAsTexture("DefaultChallenge_activated.png"));
			CowardStarterChallengeID = newChallenge.Challenge.challengeType;
		}
		private void addChallengeEndangeredDeck()
		{
			ChallengeManager.FullChallenge newChallenge = ChallengeManager.Add("NewCards", "Unstable existence", "Give 'Endangered' sigil to all the cards in the starter deck.", 30, TextureHelper.GetImageAsTexture("Unstable existence.png"), TextureHelper.GetImageAsTexture("UnstableExistence_activated.png"));
			EndangeredStarterChallengeID = newChallenge.Challenge.challengeType;
		}
		/// <summary>
		/// All three starter patch classes target the same RunIntroSequencer methods. When more
		/// than one challenge is active, each postfix runs, and a card can end up with Docile,
		/// Coward and Endangered as three separate mods.
		/// </summary>
		[HarmonyPatch(typeof(RunIntroSequencer))]
		public static class StarterDocilePatch
		{
			/// <summary>
			/// This runs after the game's own starter-card changes, so it sees the deck the run
			/// will actually start with.
			/// </summary>
			[HarmonyPostfix]
			[HarmonyPatch("TryModifyStarterCards")]
			public static void AddDocileToStarters()
			{
				// Only proceed if challenege is active
				if (!DiskCardGame.AscensionSaveData.Data.ChallengeIsActive(DocileStarterChallengeID))
					return;

				// Get the Ability for Docile.
				Ability docileAbility = GuidManager.GetEnumValue<Ability>("nevernamed.inscryption.sigils", "Docile");

				// If error, return
				if (docileAbility == Ability.None)
				{
					// The sigil comes from the plugin with GUID "nevernamed.inscryption.sigils".
					// If it is not loaded, the lookup gives Ability.None, and the deck is left
					// unchanged apart from this log entry.
					Debug.LogError("Count not find NevernamedSigils Docile!");
					return;
				}

				//For each card in StarterDeck
				foreach (CardInfo card in RunState.Run.playerDeck.Cards)
				{
					//skip if the card is a pelt.
					if (card.HasTrait(Trait.Pelt))
						continue;
					// If card doesn't have Docile, give it Docile.
					if (!card.HasAbility(docileAbility))
					{
						// ModifyCard stores the sigil as a mod on the deck card, so it stays for
						// the rest of the run. The HasAbility check above keeps repeat calls from
						// adding it twice.
						CardModificationInfo mod = new CardModificationInfo(docileAbility);
						RunState.Run.playerDeck.ModifyCard(card, mod);
					}
				}
			}
			/// <summary>
			/// Postfix on a coroutine method: Harmony passes in the original enumerator as values,
			/// and the method returns a wrapper enumerator in its place.
			/// </summary>
			[HarmonyPostfix]
			[HarmonyPatch(nameof(RunIntroSequencer.RunIntroSequence))]
			public static IEnumerator ShowActivationAnnouncement(IEnumerator values)
			{
				// The activation banner is shown before the original sequence starts, because the
				// check runs on the wrapper's first step.
				if (DiskCardGame.AscensionSaveData.Data.ChallengeIsActive(Plugin.DocileStarterChallengeID))
				{
					ChallengeActivationUI.TryShowActivation(Plugin.DocileStarterChallengeID);
				}
				// Yielding the original enumerator makes Unity run it as a nested coroutine.
				// Without this line the run intro sequence would never play.
				yield return values;
				yield break;
			}
		}
		[HarmonyPatch(typeof(RunIntroSequencer))]
		public static class StarterCowardPatch
		{
			/// <summary>
			/// Same flow as the Docile patch, using the Coward sigil and CowardStarterChallengeID.
			/// </summary>
			[HarmonyPostfix]
			[HarmonyPatch("TryModifyStarterCards")]
			public static void AddCowardToStarters()
			{
				// Only proceed if challenege is active
				if (!DiskCardGame.AscensionSaveData.Data.ChallengeIsActive(CowardStarterChallengeID))
					return;

				// Get the Ability for Coward.
				Ability cowardAbility = GuidManager.GetEnumValue<Ability>("nevernamed.inscryption.sigils", "Coward");

				// If error, return
				if (cowardAbility == Ability.None)
				{
					// If the Coward sigil is missing, this logs an error and returns; the other
					// starter patches still run on their own.
					Debug.LogError("Count not find NevernamedSigils Coward!");
					return;
				}

				//For each card in StarterDeck
				foreach (CardInfo card in RunState.Run.playerDeck.Cards)
				{
					//skip if the card is a pelt.
					if (card.HasTrait(Trait.Pelt))
						continue;
					// If card doesn't have Coward, give it Coward.
					if (!card.HasAbility(cowardAbility))
					{
						// The mod is added only to non-pelt cards that lack Coward, as in the
						// Docile loop.
						CardModificationInfo mod = new CardModificationInfo(cowardAbility);
						RunState.Run.playerDeck.ModifyCard(card, mod);
					}
				}
			}
			/// <summary>
			/// Same wrapper pattern as above, for the Avoidance challenge banner.
			/// </summary>
			[HarmonyPostfix]
			[HarmonyPatch(nameof(RunIntroSequencer.RunIntroSequence))]
			public static IEnumerator ShowActivationAnnouncement(IEnumerator values)
			{
				if (DiskCardGame.AscensionSaveData.Data.ChallengeIsActive(Plugin.CowardStarterChallengeID))
				{
					ChallengeActivationUI.TryShowActivation(Plugin.CowardStarterChallengeID);
				}
				yield return values;
				yield break;
			}
		}
		[HarmonyPatch(typeof(RunIntroSequencer))]
		public static class StarterEndangeredPatch
		{
			/// <summary>
			/// Same flow as the other two starter patches, using the Endangered sigil and
			/// EndangeredStarterChallengeID.
			/// </summary>
			[HarmonyPostfix]
			[HarmonyPatch("TryModifyStarterCards")]
			public static void AddEndangeredToStarters()
			{
				// Only proceed if challenege is active
				if (!DiskCardGame.AscensionSaveData.Data.ChallengeIsActive(EndangeredStarterChallengeID))
					return;

				// Get the Ability for Endangered.
				Ability endangeredAbility = GuidManager.GetEnumValue<Ability>("nevernamed.inscryption.sigils", "Endangered");

				// If error, return
				if (endangeredAbility == Ability.None)
				{
					// A missing Endangered sigil ends only this patch, with an error logged.
					Debug.LogError("Count not find NevernamedSigils Endangered!");
					return;
				}

				//For each card in StarterDeck
				foreach (CardInfo card in RunState.Run.playerDeck.Cards)
				{
					//skip if the card is a pelt.
					if (card.HasTrait(Trait.Pelt))
						continue;
					// If card doesn't have Endangered, give it Endangered.
					if (!card.HasAbility(endangeredAbility))
					{
						// Pelt cards are skipped, and cards that already have Endangered are left
						// as they are.
						CardModificationInfo mod = new CardModificationInfo(endangeredAbility);
						RunState.Run.playerDeck.ModifyCard(card, mod);
					}
				}
			}
			[HarmonyPostfix]
			[HarmonyPatch(nameof(RunIntroSequencer.RunIntroSequence))]
			public static IEnumerator ShowActivationAnnouncement(IEnumerator values)
			{
				// Each active starter challenge shows its own banner, and all of them appear
				// before the intro sequence runs.
				if (DiskCardGame.AscensionSaveData.Data.ChallengeIsActive(Plugin.EndangeredStarterChallengeID))
				{
					ChallengeActivationUI.TryShowActivation(Plugin.EndangeredStarterChallengeID);
				}
				yield return values;
				yield break;
			}
		}
		#endregion
		#region  Game1 cost reduction bug fix
		/// <summary>
		/// Patches the setter of TurnManager.GameEnded. The postfix receives the value just
		/// assigned, so it runs on every write to the property, not only at the end of a battle.
		/// </summary>
		[HarmonyPatch(typeof(TurnManager), nameof(TurnManager.GameEnded), MethodType.Setter)]
		public static class GameEndedCleanupPatch
		{
			[HarmonyPostfix]
			public static void Postfix(bool value)
			{
				// Only a write of true starts cleanup. Writing false, which happens when a battle
				// resets, leaves the mods alone.
				if (value)
				{
					CleanupHelper.CleanupAllCards();
				}
			}
		}

		/// <summary>
		/// Removes the temporary cost-reduction mods linked to the two special behaviours, matching
		/// them by singletonId. The strings here must exactly match the singletonIds those mods are
		/// created with, or nothing is removed.
		/// </summary>
		public static class CleanupHelper
		{
			public static void CleanupAllCards()
			{
				// Between runs, RunState.Run or its deck can be null, and then the deck pass is
				// skipped.
				if (RunState.Run != null && RunState.Run.playerDeck != null)
				{
					foreach (CardInfo card in RunState.Run.playerDeck.Cards)
					{
						// RemoveAll clears every copy of the mod, so duplicates stacked by
						// repeated triggers are all removed in one pass. If a card has none, the
						// call does nothing.
						card.Mods.RemoveAll(m => m.singletonId == "NirvanaCostReduction");
						card.Mods.RemoveAll(m => m.singletonId == "BoneSnakeCostReduction");
					}
				}
				// The hand cards' Info may be different objects from the deck's CardInfo, so they
				// are cleaned separately. The singleton is null outside a scene that has a player
				// hand.
				if (Singleton<PlayerHand>.Instance != null)
				{
					foreach (PlayableCard card in Singleton<PlayerHand>.Instance.CardsInHand)
					{
						card.Info.Mods.RemoveAll(m => m.singletonId == "NirvanaCostReduction");
						card.Info.Mods.RemoveAll(m => m.singletonId == "BoneSnakeCostReduction");
						// Makes the hand card refresh its displayed stats, so the removed cost
						// reduction stops showing straight away.
						card.OnStatsChanged();
					}
				}
			}
		}
		#endregion
		#region Add Special Trigger Abilities
		private void AddNirvana()
		{
			// Registers Nirvana as a special triggered behaviour, not a sigil, and keeps its
			// generated id so cards can be given it by id.
			NirvanaID = SpecialTriggeredAbilityManager.Add("NewCards", "Nirvana", typeof(Nirvana)).Id;
		}
		private void AddBoneSnake()
		{
			// Same registration for BoneSnake. Its cost-reduction mods are the
			// "BoneSnakeCostReduction" ones removed by CleanupHelper.
			BoneSnakeID = SpecialTriggeredAbilityManager.Add("NewCards", "BoneSnake", typeof(BoneSnake)).Id;
		}
		#endregion
	}
	#region Tiger Mode
	/// <summary>
	/// Part1BossOpponent asks HasGrizzlyGlitchPhase whether to run its glitch phase in a boss
	/// fight. This postfix overrides the answer when the tiger challenge is active.
	/// </summary>
	[HarmonyPatch(typeof(Part1BossOpponent), "HasGrizzlyGlitchPhase")]
	public static class BengalTigerPhasePatch
	{
		[HarmonyPostfix]
		public static void Postfix(ref bool __result)
		{
			// Save data can be null outside an Ascension run; returning early keeps the game's
			// original result.
			if (DiskCardGame.AscensionSaveData.Data == null)
				return;
			// The postfix only ever changes the result to true. When the challenge is off, the
			// game's own answer stands, so the grizzly challenge still works normally.
			if (DiskCardGame.AscensionSaveData.Data.ChallengeIsActive(Plugin.TigerModeChallengeID))
				__result = true;
		}
	}
	#endregion
}

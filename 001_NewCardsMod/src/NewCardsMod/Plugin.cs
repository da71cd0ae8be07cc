/*
 * Registers the mod's sigils, special abilities and challenges with InscryptionAPI when BepInEx
 * loads it, and patches game methods with Harmony. Awake adds three starter-deck challenges,
 * applies every Harmony patch class in the assembly, then registers the sigils, five special
 * abilities and the tiger challenge, storing each id the API hands back in a static field. When a
 * run's intro runs, each starter patch checks whether its challenge is active, adds an externally
 * registered sigil to the starter deck and shows the challenge's activation. When
 * TurnManager.GameEnded is set to true, two named cost-reduction mods are stripped from the deck
 * and the hand. A postfix on PlayableCard.CanAttackDirectly lets any card carrying a
 * PhantomStrikeSpecial component attack directly.
 */
using System.Collections.Generic;
using BepInEx;
using HarmonyLib;
using DiskCardGame;
using UnityEngine;
using BepInEx.Configuration;
using System.Collections;
using InscryptionAPI.Helpers;
using InscryptionAPI.Card;
using InscryptionAPI.Guid;
using InscryptionAPI.Ascension;

namespace NewCardsMod
{
    /// <summary>
    /// The plugin GUID "NewCards" is also the Harmony id and the plugin guid passed to every
    /// manager call below, so all registered names are scoped under it; the hard dependency stops
    /// BepInEx from loading this plugin when the API plugin is absent.
    /// </summary>
    [BepInPlugin("NewCards", "TaldeRaMod", "2.0.0")]
    [BepInDependency("cyantist.inscryption.api", BepInDependency.DependencyFlags.HardDependency)]
    public class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// Ids of the special triggered abilities, filled by the Add methods during Awake; until
        /// then they hold the enum's default value.
        /// </summary>
        public static SpecialTriggeredAbility NirvanaID;
        public static SpecialTriggeredAbility BoneSnakeID;
        public static SpecialTriggeredAbility PhantomStrikeSpecialID;
        public static SpecialTriggeredAbility CreateCardOnDeathID;
        public static SpecialTriggeredAbility GainHealthOnKillID;

        /// <summary>
        /// Challenge ids read by the starter-deck patches when a run starts; they are assigned in
        /// Awake, before any run can begin.
        /// </summary>
        public static AscensionChallenge DocileStarterChallengeID;
        public static AscensionChallenge CowardStarterChallengeID;
        public static AscensionChallenge EndangeredStarterChallengeID;
        public static AscensionChallenge TigerModeChallengeID;

        /// <summary>
        /// Runs once when BepInEx loads the plugin; it registers the three starter challenges
        /// first, then patches, then everything else.
        /// </summary>
        private void Awake()
        {
            Logger.LogInfo($"Loaded TaldeRa Mod!");
            addChallengeDoclieDeck();
            addChallengeCowardDeck();
            addChallengeEndangeredDeck();
            // PatchAll scans this assembly for HarmonyPatch classes, including the nested ones in
            // this class; the patches read the static ids only when the game calls the patched
            // methods, so the registrations after this call are in place by then.
            Harmony harmony = new Harmony("NewCards");
            harmony.PatchAll();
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
            addAlly();
            addProcessAnts();
            addFrenziedRoarPower();
            addSwamper();
            addBloodGuzzler();
            AddNirvana();
            AddBoneSnake();
            addPhantomStrikeSpecial();
            addCreateCardOnDeath();
            addGainHealthOnKill();
            addChallengeTigerMode();
        }
        /// <summary>
        /// Every sigil method follows this shape: AbilityManager.New takes the plugin guid, the
        /// internal name, the rulebook text, the behaviour class and the card icon file, and the
        /// chained calls add a point-filtered pixel icon and make the sigil available in Act 1.
        /// </summary>
        private void addExtremelyFastAttack()
        {
            AbilityInfo XF =
            AbilityManager.New(
                    "NewCards",
                    "ExtremelyFastAttack",
                    "When [creature] is played, will direct attack once.",
                    typeof(ExtremelyFastAttack),
                    "ExtremelyFastAttack.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_ExtremelyFastAttack.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            // canStack false keeps duplicate copies of the sigil on one card from stacking;
            // passive and activated false mark a plain triggered sigil.
            XF.canStack = false;
            XF.passive = false;
            XF.activated = false;
            // opponentUsable true lets opponent cards carry this sigil; of the sigils registered
            // by Awake, the first five and ExtremitySprint are flagged so.
            XF.opponentUsable = true;
            // Power level 4 rates the sigil's strength; the values here range from 0 for
            // MadCowDisease to 6 for ShadowKiller.
            XF.powerLevel = 4;
            XF.rulebookName = "Extremely Fast Attack";
            // The Ability id only exists once New has returned, so it is copied into the behaviour
            // class's static field after registration; anything reading that field before Awake
            // sees the default value.
            ExtremelyFastAttack.ability = XF.ability;
        }
        private void addFanaticism()
        {
            AbilityInfo XG =
            AbilityManager.New(
                    "NewCards",
                    "Fanaticism",
                    "When [creature] is killed, it will attack once.",
                    typeof(Fanaticism),
                    "Fanaticism.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_Fanaticism.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            // Same flags as ExtremelyFastAttack, with its own rulebook name and the same power
            // level of 4.
            XG.canStack = false;
            XG.passive = false;
            XG.activated = false;
            XG.opponentUsable = true;
            XG.powerLevel = 4;
            XG.rulebookName = "Fanaticism";
            Fanaticism.ability = XG.ability;
        }
        private void addFortifiedArmor()
        {
            AbilityInfo XH =
            AbilityManager.New(
                    "NewCards",
                    "FortifiedArmor",
                    " [creature]  will reduce the damage they receive by one point when they are injured.",
                    typeof(FortifiedArmor),
                    "FortifiedArmor.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_FortifiedArmor.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            // Rated one level below ExtremelyFastAttack and Fanaticism, with power level 3.
            XH.canStack = false;
            XH.passive = false;
            XH.activated = false;
            XH.opponentUsable = true;
            XH.powerLevel = 3;
            XH.rulebookName = "Fortified Armor";
            FortifiedArmor.ability = XH.ability;
        }
        private void addKillingDesire()
        {
            AbilityInfo XI =
            AbilityManager.New(
                    "NewCards",
                    "KillingDesire",
                    "When [creature] is kill another card, the adjacent cards gain +1 health.",
                    typeof(KillingDesire),
                    "KillingDesire.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_KillingDesire.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            XI.canStack = false;
            XI.passive = false;
            XI.activated = false;
            XI.opponentUsable = true;
            XI.powerLevel = 2;
            // The rulebook name is kept without a space, exactly as the internal name is written.
            XI.rulebookName = "KillingDesire";
            KillingDesire.ability = XI.ability;
        }
        private void addMonetaryRewards()
        {
            AbilityInfo XJ =
            AbilityManager.New(
                    "NewCards",
                    "MonetaryRewards",
                    "When [creature] killing other cards, it will add a weight to the opposing side's balance.",
                    typeof(MonetaryRewards),
                    "MonetaryRewards.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_MonetaryRewards.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            // Power level 2 and opponent use allowed, matching KillingDesire's settings.
            XJ.canStack = false;
            XJ.passive = false;
            XJ.activated = false;
            XJ.opponentUsable = true;
            XJ.powerLevel = 2;
            XJ.rulebookName = "MonetaryRewards";
            MonetaryRewards.ability = XJ.ability;
        }
        private void addImbalaneSuppression()
        {
            AbilityInfo XK =
            AbilityManager.New(
                    "NewCards",
                    "ImbalaneSuppression",
                    "When [creature] is present, after the opponent's turn ends, a weight will be added to the balance of the owner; and after the enemy's turn ends, a weight will be added to the balance of the opponent.",
                    typeof(ImbalaneSuppression),
                    "ImbalaneSuppression.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_ImbalaneSuppression.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            XK.canStack = false;
            XK.passive = false;
            XK.activated = false;
            // Unlike the sigils above it, opponentUsable is false here, so opponent cards do not
            // carry this sigil; every sigil registered after it also has false except
            // BloodGuzzler.
            XK.opponentUsable = false;
            XK.powerLevel = 2;
            XK.rulebookName = "ImbalaneSuppression";
            ImbalaneSuppression.ability = XK.ability;
        }
        private void addExtremitySprint()
        {
            AbilityInfo XL =
            AbilityManager.New(
                    "NewCards",
                    "ExtremitySprint",
                    "At the end of the owner's turn, [creature] will move twice in the direction inscribed in the sigil.",
                    typeof(ExtremitySprint),
                    "ExtremitySprint.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_ExtremitySprint.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            XL.canStack = false;
            XL.passive = false;
            XL.activated = false;
            XL.opponentUsable = true;
            // Power level 1 is the lowest rating among the sigils with opponent use enabled.
            XL.powerLevel = 1;
            XL.rulebookName = "ExtremitySprint";
            ExtremitySprint.ability = XL.ability;
        }
        private void addRoar()
        {
            AbilityInfo XM =
            AbilityManager.New(
                    "NewCards",
                    "Roar",
                    "When [creature] is played, it reduces the all creatures on the opponent's -1 attack.",
                    typeof(Roar),
                    "Roar.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_Roar.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            XM.canStack = false;
            XM.passive = false;
            XM.activated = false;
            XM.opponentUsable = false;
            // Power level 5 puts this sigil, with ProcessAnts, just below ShadowKiller.
            XM.powerLevel = 5;
            XM.rulebookName = "Roar";
            Roar.ability = XM.ability;
        }
        private void addMadCowDisease()
        {
            AbilityInfo XN =
            AbilityManager.New(
                    "NewCards",
                    "MadCowDisease",
                    "When [creature] is attacked,it will swap slot with attacker.",
                    typeof(MadCowDisease),
                    "MadCowDisease.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_MadCowDisease.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            XN.canStack = false;
            XN.passive = false;
            XN.activated = false;
            XN.opponentUsable = false;
            // Power level 0 is the lowest rating given to any sigil here.
            XN.powerLevel = 0;
            XN.rulebookName = "MadCowDisease";
            MadCowDisease.ability = XN.ability;
        }
        private void addUndercurrentsSurge()
        {
            AbilityInfo XO =
            AbilityManager.New(
                    "NewCards",
                    "UndercurrentsSurge",
                    "When [creature] is played,it will give sigil 'Waterborne' to the opposing card.",
                    typeof(UndercurrentsSurge),
                    "UndercurrentsSurge.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_UndercurrentsSurge.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            XO.canStack = false;
            XO.passive = false;
            XO.activated = false;
            XO.opponentUsable = false;
            // Rated 1, the same as ExtremitySprint.
            XO.powerLevel = 1;
            XO.rulebookName = "UndercurrentsSurge";
            UndercurrentsSurge.ability = XO.ability;
        }
        private void addCornerSmash()
        {
            AbilityInfo XP =
            AbilityManager.New(
                    "NewCards",
                    "CornerSmash",
                    "When [creature] is moved, it will attack once.",
                    typeof(CornerSmash),
                    "CornerSmash.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_CornerSmash.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            XP.canStack = false;
            XP.passive = false;
            XP.activated = false;
            XP.opponentUsable = false;
            // Rated 3, with opponent use off.
            XP.powerLevel = 3;
            XP.rulebookName = "CornerSmash";
            CornerSmash.ability = XP.ability;
        }
        private void addHydroHunter()
        {
            AbilityInfo XQ =
            AbilityManager.New(
                    "NewCards",
                    "HydroHunter",
                    "When [creature] is played, choose an opposing card with Waterbrone to slay and [creature] gains a buff.",
                    typeof(HydroHunter),
                    "HydroHunter.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_HydroHunter.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            XQ.canStack = false;
            XQ.passive = false;
            XQ.activated = false;
            XQ.opponentUsable = false;
            // Rated 4, with the same flags as Coordination and Entangle.
            XQ.powerLevel = 4;
            XQ.rulebookName = "HydroHunter";
            HydroHunter.ability = XQ.ability;
        }
        /// <summary>
        /// Registers BloodGuzzler the same way as the others, with opponent use allowed and power
        /// level 4.
        /// </summary>
        private void addBloodGuzzler()
        {
            AbilityInfo XR =
            AbilityManager.New(
                    "NewCards",
                    "BloodGuzzler",
                    "When [creature] deals damage, it gains 1 Health for each damage dealt.",
                    typeof(BloodGuzzler),
                    "BloodGuzzler.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_BloodGuzzler.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            XR.canStack = false;
            XR.passive = false;
            XR.activated = false;
            XR.opponentUsable = true;
            XR.powerLevel = 4;
            XR.rulebookName = "Blood Guzzler";
            BloodGuzzler.ability = XR.ability;
        }
        private void addCoordination()
        {
            AbilityInfo XS =
            AbilityManager.New(
                    "NewCards",
                    "Coordination",
                    "When [creature] is played, an identical copy is created to the left or right.",
                    typeof(Coordination),
                    "Coordination.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_Coordination.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            XS.canStack = false;
            XS.passive = false;
            XS.activated = false;
            XS.opponentUsable = false;
            // Rated 4, like HydroHunter and Entangle.
            XS.powerLevel = 4;
            XS.rulebookName = "Coordination";
            Coordination.ability = XS.ability;
        }
        private void addEntangle()
        {
            AbilityInfo XT =
            AbilityManager.New(
                    "NewCards",
                    "Entangle",
                    "When [creature] is played, choose an opposing card whose attack was lower than or equal to this card's health to slay.",
                    typeof(Entangle),
                    "Entangle.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_Entangle.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            XT.canStack = false;
            XT.passive = false;
            XT.activated = false;
            XT.opponentUsable = false;
            XT.powerLevel = 4;
            XT.rulebookName = "Entangle";
            Entangle.ability = XT.ability;
        }
        private void addShadowKiller()
        {
            AbilityInfo XU =
            AbilityManager.New(
                    "NewCards",
                    "ShadowKiller",
                    "When [creature] is played, it kills the opposing card and any queued card in that slot.",
                    typeof(ShadowKiller),
                    "ShadowKiller.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_ShadowKiller.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            XU.canStack = false;
            XU.passive = false;
            XU.activated = false;
            XU.opponentUsable = false;
            // Power level 6 is the highest value assigned to any sigil here.
            XU.powerLevel = 6;
            XU.rulebookName = "ShadowKiller";
            ShadowKiller.ability = XU.ability;
        }
        private void addAnEyeForAnEye()
        {
            AbilityInfo XV =
            AbilityManager.New(
                    "NewCards",
                    "AnEyeForAnEye",
                    "When [creature] is struck, the striker's owner is dealt equal damage.",
                    typeof(AnEyeForAnEye),
                    "AnEyeForAnEye.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_AnEyeForAnEye.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            XV.canStack = false;
            XV.passive = false;
            XV.activated = false;
            XV.opponentUsable = false;
            XV.powerLevel = 3;
            // The rulebook name is spaced out while the internal name stays "AnEyeForAnEye".
            XV.rulebookName = "An Eye For An Eye";
            AnEyeForAnEye.ability = XV.ability;
        }
        private void addHoldingTheTides()
        {
            AbilityInfo XW =
            AbilityManager.New(
                    "NewCards",
                    "HoldingTheTides",
                    "When[creature] is played, draw a random, free Fish card.",
                    typeof(HoldingTheTides),
                    "HoldingTheTides.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_HoldingTheTides.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            XW.canStack = false;
            XW.passive = false;
            XW.activated = false;
            XW.opponentUsable = false;
            // Rated 4 with opponent use off.
            XW.powerLevel = 4;
            XW.rulebookName = "Holding The Tides";
            HoldingTheTides.ability = XW.ability;
        }
        private void addAlly()
        {
            AbilityInfo XX =
            AbilityManager.New(
                    "NewCards",
                    "Ally",
                    "When[creature] is played, choosen a empty slot to create a card.",
                    typeof(Ally),
                    "Ally.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_Ally.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            XX.canStack = false;
            XX.passive = false;
            XX.activated = false;
            XX.opponentUsable = false;
            // Rated 3, like CornerSmash and AnEyeForAnEye.
            XX.powerLevel = 3;
            XX.rulebookName = "Ally";
            Ally.ability = XX.ability;
        }
        private void addProcessAnts()
        {
            AbilityInfo XY =
            AbilityManager.New(
                    "NewCards",
                    "ProcessAnts",
                    "Up to 2 times per turn, Pay 1 Blood, add a Free Ant to owner's hand.",
                    typeof(ProcessAnts),
                    "ProcessAnts.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_Silence.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            XY.canStack = false;
            XY.passive = false;
            // activated is true only for this sigil, so the game treats ProcessAnts as an ability
            // the owner triggers, not one fired by an event.
            XY.activated = true;
            XY.opponentUsable = false;
            XY.powerLevel = 5;
            XY.rulebookName = "Process Ants";
            ProcessAnts.ability = XY.ability;
        }
        private void addFrenziedRoarPower()
        {
            AbilityInfo XZ =
            AbilityManager.New(
                    "NewCards",
                    "FrenziedRoarPower",
                    "At the beginning of the owner's turn, if [creature] with this symbol is present on the field, the owner can choose one card +1 attack.",
                    typeof(FrenziedRoarPower),
                    "FrenziedRoarPower.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_FrenziedRoarPower.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            XZ.canStack = false;
            XZ.passive = false;
            XZ.activated = false;
            XZ.opponentUsable = false;
            // Rated 4 with the usual non-passive, non-activated flags.
            XZ.powerLevel = 4;
            XZ.rulebookName = "Frenzied Roar Power";
            FrenziedRoarPower.ability = XZ.ability;
        }
        private void addSwamper()
        {
            AbilityInfo YA =
            AbilityManager.New(
                    "NewCards",
                    "Swamper",
                    "On odd turns, [creature] is immune to damage. On even turns, [creature] cannot attack.",
                    typeof(Swamper),
                    "Swamper.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_Swamper.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            YA.canStack = false;
            YA.passive = false;
            YA.activated = false;
            YA.opponentUsable = false;
            // Rated 2 with opponent use off.
            YA.powerLevel = 2;
            YA.rulebookName = "Swamper";
            Swamper.ability = YA.ability;
        }
        /// <summary>
        /// Registers the tiger boss challenge; the integer argument is the challenge's point value,
        /// here 60, the highest of the four challenges.
        /// </summary>
        private void addChallengeTigerMode()
        {
            ChallengeManager.FullChallenge ch = ChallengeManager.Add(
                "NewCards",
                "Tiger Bosses",
                "Bengal Tigers appear during the first 3 boss battles.",
                60,
                TextureHelper.GetImageAsTexture("TigerMode.png"),
                TextureHelper.GetImageAsTexture("DefaultChallenge_activated.png"));
            // Declares Grizzly Mode incompatible, so the two challenges cannot be selected
            // together.
            ch.SetIncompatibleChallengeGetterStatic(AscensionChallenge.GrizzlyMode);
            // challengeType holds the AscensionChallenge value the API assigned; other code
            // compares against TigerModeChallengeID to check whether the challenge is on.
            TigerModeChallengeID = ch.Challenge.challengeType;
        }
        /// <summary>
        /// Registers the Docile starter challenge, worth 40 points, with its own inactive and
        /// activated icons; the id is kept for StarterDocilePatch.
        /// </summary>
        private void addChallengeDoclieDeck()
        {
            ChallengeManager.FullChallenge ch = ChallengeManager.Add(
            "NewCards",
            "Lose bestiality",
            "Give 'Doclie' sigil to all the cards in the starter deck.",
            40,
            TextureHelper.GetImageAsTexture("LoseBestiality.png"),
            TextureHelper.GetImageAsTexture("LoseBestiality_Activated.png"));
            DocileStarterChallengeID = ch.Challenge.challengeType;
        }
        /// <summary>
        /// Patches the run intro sequencer so the Docile challenge changes the starting deck and is
        /// announced when a run begins.
        /// </summary>
        [HarmonyPatch(typeof(RunIntroSequencer))]
        public static class StarterDocilePatch
        {
            /// <summary>
            /// Runs after the game's own TryModifyStarterCards, so the deck it edits already holds
            /// the starter cards.
            /// </summary>
            [HarmonyPostfix]
            [HarmonyPatch("TryModifyStarterCards")]
            public static void AddDocileToStarters()
            {
                // Does nothing unless the Docile challenge is active in the current ascension
                // save.
                if (!AscensionSaveData.Data.ChallengeIsActive(Plugin.DocileStarterChallengeID)) return;
                // The sigil belongs to another plugin and is looked up by that plugin's guid and
                // name; a result of Ability.None is treated as not found, so the error is logged
                // and the deck is left unchanged.
                Ability doclieAbility = GuidManager.GetEnumValue<Ability>("nevernamed.inscryption.sigils", "Docile");
                if (doclieAbility == Ability.None)
                {
                    Debug.LogError("Count not find NevernamedSigils Docile!");
                    return;
                }
                // Example: a four-card deck with one terrain card and one card already holding
                // Docile gets the new mod on the other two cards only.
                foreach (CardInfo card in RunState.Run.playerDeck.Cards)
                {
                    // Terrain cards are skipped, so they never gain the sigil.
                    if (card.HasTrait(Trait.Terrain)) continue;
                    // Cards that already have the sigil are skipped so it is not added twice.
                    if (card.HasAbility(doclieAbility)) continue; 
                    // Each card gets its own modification carrying just this one ability, applied
                    // through the deck so the change is recorded on the deck's card.
                    CardModificationInfo cardModificationInfo = new CardModificationInfo(doclieAbility);
                    RunState.Run.playerDeck.ModifyCard(card, cardModificationInfo);
                }
            }
            /// <summary>
            /// Postfix on an enumerator method: Harmony passes the original sequence in as values,
            /// and this method returns a new enumerator that wraps it.
            /// </summary>
            [HarmonyPostfix]
            [HarmonyPatch("RunIntroSequence")]
            public static IEnumerator ShowActivationAnnouncement(IEnumerator values)
            {
                // The check and the announcement run when the returned enumerator is first
                // advanced, before the original intro sequence is handed back.
                if (AscensionSaveData.Data.ChallengeIsActive(Plugin.DocileStarterChallengeID))
                {
                    ChallengeActivationUI.TryShowActivation(Plugin.DocileStarterChallengeID);
                }
                // Yields the original sequence as a single item, so the intro's own steps follow
                // the announcement.
                yield return values;
            }
        }
        /// <summary>
        /// Registers the Coward starter challenge, worth 25 points; its activated icon is the
        /// shared default texture also used by the tiger challenge.
        /// </summary>
        private void addChallengeCowardDeck()
        {
            ChallengeManager.FullChallenge ch = ChallengeManager.Add(
            "NewCards",
            "Avoidance",
            "Give 'Coward' sigil to all the cards in the starter deck.",
            25,
            TextureHelper.GetImageAsTexture("Avoidance.png"),
            TextureHelper.GetImageAsTexture("DefaultChallenge_activated.png"));
            CowardStarterChallengeID = ch.Challenge.challengeType;
        }
        /// <summary>
        /// Same flow as the Docile patch, for the Coward sigil and challenge; this and the other
        /// two starter patches each add a postfix to the same two methods, so any mix of the three
        /// challenges can apply in one run.
        /// </summary>
        [HarmonyPatch(typeof(RunIntroSequencer))]
        public static class StarterCowardPatch
        {
            [HarmonyPostfix]
            [HarmonyPatch("TryModifyStarterCards")]
            public static void AddCowardToStarters()
            {
                // Skips the change unless the Coward challenge is active.
                if (!AscensionSaveData.Data.ChallengeIsActive(Plugin.CowardStarterChallengeID)) return;
                // Looks up Coward from the same external plugin; a result of Ability.None logs an
                // error and leaves the deck as it is.
                Ability cowardAbility = GuidManager.GetEnumValue<Ability>("nevernamed.inscryption.sigils", "Coward");
                if (cowardAbility == Ability.None)
                {
                    Debug.LogError("Count not find NevernamedSigils Coward!");
                    return;
                }
                foreach (CardInfo card in RunState.Run.playerDeck.Cards)
                {
                    // Terrain cards, and cards already showing Coward, are left unchanged.
                    if (card.HasTrait(Trait.Terrain)) continue;
                    if (card.HasAbility(cowardAbility)) continue;
                    CardModificationInfo cardModificationInfo = new CardModificationInfo(cowardAbility);
                    RunState.Run.playerDeck.ModifyCard(card, cardModificationInfo);
                }
            }
            [HarmonyPostfix]
            [HarmonyPatch("RunIntroSequence")]
            public static IEnumerator ShowActivationAnnouncement(IEnumerator values)
            {
                // The Coward activation is shown only when that challenge is active.
                if (AscensionSaveData.Data.ChallengeIsActive(Plugin.CowardStarterChallengeID))
                {
                    ChallengeActivationUI.TryShowActivation(Plugin.CowardStarterChallengeID);
                }
                yield return values;
            }
        }
        /// <summary>
        /// Registers the Endangered starter challenge, worth 30 points; its inactive icon file name
        /// contains a space.
        /// </summary>
        private void addChallengeEndangeredDeck()
        {
            ChallengeManager.FullChallenge ch = ChallengeManager.Add(
            "NewCards",
            "Unstable existence",
            "Give 'Endangered' sigil to all the cards in the starter deck.",
            30,
            TextureHelper.GetImageAsTexture("Unstable existence.png"),
            TextureHelper.GetImageAsTexture("UnstableExistence_activated.png"));
            EndangeredStarterChallengeID = ch.Challenge.challengeType;
        }
        /// <summary>
        /// Same flow again, for the Endangered sigil and challenge.
        /// </summary>
        [HarmonyPatch(typeof(RunIntroSequencer))]
        public static class StarterEndangeredPatch
        {
            [HarmonyPostfix]
            [HarmonyPatch("TryModifyStarterCards")]
            public static void AddEndangeredToStarters()
            {
                // Skips the change unless the Endangered challenge is active.
                if (!AscensionSaveData.Data.ChallengeIsActive(Plugin.EndangeredStarterChallengeID)) return;
                // A result of Ability.None for the external Endangered sigil is logged as an
                // error, and no cards are changed.
                Ability endangeredAbility = GuidManager.GetEnumValue<Ability>("nevernamed.inscryption.sigils", "Endangered");
                if (endangeredAbility == Ability.None)
                {
                    Debug.LogError("Count not find NevernamedSigils Endangered!");
                    return;
                }
                foreach (CardInfo card in RunState.Run.playerDeck.Cards)
                {
                    // Terrain cards and cards that already have Endangered are skipped.
                    if (card.HasTrait(Trait.Terrain)) continue;
                    if (card.HasAbility(endangeredAbility)) continue; 
                    CardModificationInfo cardModificationInfo = new CardModificationInfo(endangeredAbility);
                    RunState.Run.playerDeck.ModifyCard(card, cardModificationInfo);
                }
            }
            [HarmonyPostfix]
            [HarmonyPatch("RunIntroSequence")]
            public static IEnumerator ShowActivationAnnouncement(IEnumerator values)
            {
                // The Endangered activation is shown only when that challenge is active.
                if (AscensionSaveData.Data.ChallengeIsActive(Plugin.EndangeredStarterChallengeID))
                {
                    ChallengeActivationUI.TryShowActivation(Plugin.EndangeredStarterChallengeID);
                }
                yield return values;
            }
        }
        /// <summary>
        /// Registers the Nirvana behaviour type as a special triggered ability; Id is the enum
        /// value the API assigned, stored so cards can be given this ability.
        /// </summary>
        private void AddNirvana()
        {
            SpecialTriggeredAbility nirvana = SpecialTriggeredAbilityManager.Add("NewCards", "Nirvana", typeof(Nirvana)).Id;
            
            NirvanaID = nirvana;
        }
        /// <summary>
        /// Same registration for the BoneSnake behaviour type.
        /// </summary>
        private void AddBoneSnake()
        {
            SpecialTriggeredAbility boneSnake = SpecialTriggeredAbilityManager.Add("NewCards", "BoneSnake", typeof(BoneSnake)).Id;
            
            BoneSnakeID = boneSnake;
        }
        /// <summary>
        /// Registers PhantomStrikeSpecial; the direct-attack patch below detects it by looking for
        /// that component on a card, not by comparing this id.
        /// </summary>
        private void addPhantomStrikeSpecial()
        {
            SpecialTriggeredAbility phantomStrikeSpecial = SpecialTriggeredAbilityManager.Add("NewCards", "PhantomStrikeSpecial", typeof(PhantomStrikeSpecial)).Id;
            
            PhantomStrikeSpecialID = phantomStrikeSpecial;
        }
        /// <summary>
        /// Same registration for the CreateCardOnDeath behaviour type.
        /// </summary>
        private void addCreateCardOnDeath()
        {
            SpecialTriggeredAbility createCardOnDeath = SpecialTriggeredAbilityManager.Add("NewCards", "CreateCardOnDeath", typeof(CreateCardOnDeath)).Id;
            
            CreateCardOnDeathID = createCardOnDeath;
        }
        /// <summary>
        /// Same registration for the GainHealthOnKill behaviour type.
        /// </summary>
        private void addGainHealthOnKill()
        {
            SpecialTriggeredAbility gainHealthOnKill = SpecialTriggeredAbilityManager.Add("NewCards", "GainHealthOnKill", typeof(GainHealthOnKill)).Id;
            
            GainHealthOnKillID = gainHealthOnKill;
        }

        /// <summary>
        /// Patches the GameEnded property setter, so the postfix sees every value assigned to it.
        /// </summary>
        [HarmonyPatch(typeof(TurnManager), "set_GameEnded")]
        public static class GameEndedCleanupPatch
        {
            /// <summary>
            /// Harmony passes the setter's argument in as value because the parameter names match.
            /// </summary>
            [HarmonyPostfix]
            public static void Postfix(bool value)
            {
                // Only a true value triggers cleanup; setting the flag back to false leaves the
                // cards untouched.
                if (value)
                {
                    Plugin.CleanupHelper.CleanupAllCards();
                }
            }
        }

        /// <summary>
        /// Removes the temporary cost reductions, identified by their singletonId strings, that
        /// must not outlast a game.
        /// </summary>
        public static class CleanupHelper
        {
            /// <summary>
            /// Cleans the run's deck first and then the live hand, so both the saved cards and the
            /// cards on screen lose the mods.
            /// </summary>
            public static void CleanupAllCards()
            {
                // With no active run or no deck, the deck pass is skipped and the hand pass still
                // runs.
                if (RunState.Run != null && RunState.Run.playerDeck != null)
                {
                    foreach (CardInfo card in RunState.Run.playerDeck.Cards)
                    {
                        // RemoveAll drops every mod with a matching id, so duplicates go too;
                        // example: a card with two NirvanaCostReduction mods and one
                        // BoneSnakeCostReduction mod loses all three, while a card with none is
                        // unchanged.
                        card.Mods.RemoveAll(m => m.singletonId == "NirvanaCostReduction");
                        card.Mods.RemoveAll(m => m.singletonId == "BoneSnakeCostReduction");
                    }
                }
                
                // The hand pass runs only while a PlayerHand instance exists.
                if (PlayerHand.Instance != null)
                {
                    // Cards in hand carry their own CardInfo, reached through card.Info, so the
                    // same two ids are removed there as well.
                    foreach (PlayableCard card in PlayerHand.Instance.CardsInHand)
                    {
                        card.Info.Mods.RemoveAll(m => m.singletonId == "NirvanaCostReduction");
                        card.Info.Mods.RemoveAll(m => m.singletonId == "BoneSnakeCostReduction");

                        // Refreshes the card after its mods change so its displayed stats and cost
                        // match the reduced mod list.
                        card.OnStatsChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Container class for the direct-attack patch; the patch attributes sit on the nested
        /// class.
        /// </summary>
        public static class Patch_CanAttackDirectly
        {
            /// <summary>
            /// Targets the ordinary CanAttackDirectly method of PlayableCard.
            /// </summary>
            [HarmonyPatch(typeof(PlayableCard), "CanAttackDirectly", MethodType.Normal)]
            public class PhantomStrikePatch
            {
                /// <summary>
                /// Runs after the original method and can overwrite its answer through __result;
                /// opposingSlot is accepted but not read.
                /// </summary>
                [HarmonyPostfix]
                public static void Postfix(ref CardSlot opposingSlot, ref bool __result, PlayableCard __instance)
                {
                    // The check is on the Unity component, so only cards that have
                    // PhantomStrikeSpecial attached as a component are affected.
                    if (__instance.GetComponent<PhantomStrikeSpecial>() != null)
                    {
                        // Forces a direct attack whatever the original method decided; for every
                        // other card the original result stands, true or false.
                        __result = true;
                    }
                }
            }
        }
    }
}

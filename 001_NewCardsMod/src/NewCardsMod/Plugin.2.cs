/*
 * Sets up the mod when BepInEx loads it. Awake registers four ascension challenges (three
 * starter-deck ones and Tiger Bosses), applies every Harmony patch in this assembly, registers a
 * set of sigils and one special triggered ability, and keeps the ids the API hands back in static
 * fields. Those fields tie the pieces together: each sigil behaviour reports its id through them,
 * and the nested Harmony patches read the challenge ids at run time to decide whether to change
 * the starter deck, withhold gold teeth or announce a challenge. A battle-end patch also strips a
 * named cost-reduction mod from the deck and the hand.
 */
using DiskCardGame;
using InscryptionAPI.Ascension;
using InscryptionAPI.Card;
using InscryptionAPI.Guid;
using System.Collections;
using BepInEx;
using HarmonyLib;
using UnityEngine;
using GBC;
using InscryptionAPI.Helpers;
using GALBEFENNewCardsMod.Utils.FakeCombatHandler;
using InscryptionAPI.Triggers;

namespace NewCardsMod
{
    [BepInPlugin(PluginGuid, PluginName, PluginVersion)]
    [BepInDependency("cyantist.inscryption.api", BepInDependency.DependencyFlags.HardDependency)]
    public class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// Passed as the owner GUID to every ability, challenge and special ability registration
        /// below.
        /// </summary>
        public const string PluginGuid = "NewCards";
        public const string PluginName = "TaldeRaMod";
        public const string PluginVersion = "2.0.0";

        /// <summary>
        /// These hold the enum default until the registration calls in Awake assign them; the
        /// patches compare against whatever value is stored when the patched game method runs.
        /// </summary>
        public static SpecialTriggeredAbility NirvanaID;
        public static AscensionChallenge DocileStarterChallengeID;
        public static AscensionChallenge CowardStarterChallengeID;
        public static AscensionChallenge EndangeredStarterChallengeID;
        public static AscensionChallenge NoGoldTeethChallengeID;
        public static AscensionChallenge TigerModeChallengeID;

        /// <summary>
        /// Three challenges are added before PatchAll and the tiger challenge after it; this order
        /// does not affect the patches, because they read the challenge ids only later, when the
        /// patched game methods execute.
        /// </summary>
        private void Awake()
        {
            Logger.LogInfo($"Loaded TaldeRa Mod!");

            //acension
            addChallengeDoclieDeck();
            addChallengeCowardDeck();
            addChallengeEndangeredDeck();

            // The Harmony instance id is separate from the BepInEx GUID; PatchAll scans this
            // assembly for HarmonyPatch classes, including the nested ones below and
            // BengalTigerBearGlitchPatch.
            var harmony = new Harmony("NewCards");
            harmony.PatchAll();

            //初始化技能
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
            AddNirvana();
            addChallengeTigerMode();
        }

        private void addExtremelyFastAttack()
        {
            // Each add method has the same shape: AbilityManager.New registers the sigil with its
            // rulebook text, behaviour type and icon texture, the chained calls attach the pixel
            // icon and mark it as a default Part 1 ability, and fields are then set on the
            // returned info.
            AbilityInfo info = AbilityManager.New(PluginGuid, "ExtremelyFastAttack", "When [creature] is played, will direct attack once.", typeof(ExtremelyFastAttack), "ExtremelyFastAttack.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_ExtremelyFastAttack.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            // canStack, passive and activated are false in every registration in this file; only
            // opponentUsable, powerLevel and rulebookName differ between them.
            info.canStack = false;
            info.passive = false;
            info.activated = false;
            info.opponentUsable = true;
            info.powerLevel = 4;
            info.rulebookName = "Extremely Fast Attack";

            // Stores the generated id so the behaviour's Ability property returns it; without this
            // assignment the behaviour would report the default Ability value.
            ExtremelyFastAttack.ability = info.ability;
        }

        private void addFanaticism()
        {
            // Fanaticism shares opponentUsable true and powerLevel 4 with ExtremelyFastAttack.
            AbilityInfo info = AbilityManager.New(PluginGuid, "Fanaticism", "When [creature] is killed, it will attack once.", typeof(Fanaticism), "Fanaticism.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_Fanaticism.png", FilterMode.Point))
                .SetDefaultPart1Ability();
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
            AbilityInfo info = AbilityManager.New(PluginGuid, "FortifiedArmor", " [creature]  will reduce the damage they receive by one point when they are injured.", typeof(FortifiedArmor), "FortifiedArmor.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_FortifiedArmor.png", FilterMode.Point))
                .SetDefaultPart1Ability();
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
            AbilityInfo info = AbilityManager.New(PluginGuid, "KillingDesire", "When [creature] is kill another card, the adjacent cards gain +1 health.", typeof(KillingDesire), "KillingDesire.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_KillingDesire.png", FilterMode.Point))
                .SetDefaultPart1Ability();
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
            AbilityInfo info = AbilityManager.New(PluginGuid, "MonetaryRewards", "When [creature] killing other cards, it will add a weight to the opposing side's balance.", typeof(MonetaryRewards), "MonetaryRewards.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_MonetaryRewards.png", FilterMode.Point))
                .SetDefaultPart1Ability();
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
            AbilityInfo info = AbilityManager.New(PluginGuid, "ImbalaneSuppression", "When [creature] is present, after the opponent's turn ends, a weight will be added to the balance of the owner; and after the enemy's turn ends, a weight will be added to the balance of the opponent.", typeof(ImbalaneSuppression), "ImbalaneSuppression.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_ImbalaneSuppression.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            info.canStack = false;
            info.passive = false;
            info.activated = false;
            // opponentUsable is false here, as it is for Roar, UndercurrentsSurge, CornerSmash and
            // HydroHunter; every other registration in this file sets it true.
            info.opponentUsable = false;
            info.powerLevel = 2;
            info.rulebookName = "ImbalaneSuppression";

            ImbalaneSuppression.ability = info.ability;
        }

        private void addExtremitySprint()
        {
            AbilityInfo info = AbilityManager.New(PluginGuid, "ExtremitySprint", "At the end of the owner's turn, [creature] will move twice in the direction inscribed in the sigil.", typeof(ExtremitySprint), "ExtremitySprint.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_ExtremitySprint.png", FilterMode.Point))
                .SetDefaultPart1Ability();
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
            AbilityInfo info = AbilityManager.New(PluginGuid, "Roar", "When [creature] is played, it reduces the all creatures on the opponent's -1 attack.", typeof(Roar), "Roar.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_Roar.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            info.canStack = false;
            info.passive = false;
            info.activated = false;
            info.opponentUsable = false;
            // powerLevel 5 is the highest value set in this file.
            info.powerLevel = 5;
            info.rulebookName = "Roar";

            Roar.ability = info.ability;
        }

        private void addMadCowDisease()
        {
            AbilityInfo info = AbilityManager.New(PluginGuid, "MadCowDisease", "When [creature] is attacked,it will swap slot with attacker.", typeof(MadCowDisease), "MadCowDisease.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_MadCowDisease.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            info.canStack = false;
            info.passive = false;
            info.activated = false;
            info.opponentUsable = true;
            // powerLevel 0 is the lowest value set in this file.
            info.powerLevel = 0;
            info.rulebookName = "MadCowDisease";

            MadCowDisease.ability = info.ability;
        }

        private void addUndercurrentsSurge()
        {
            AbilityInfo info = AbilityManager.New(PluginGuid, "UndercurrentsSurge", "When [creature] is played,it will give sigil 'Waterborne' to the opposing card.", typeof(UndercurrentsSurge), "UndercurrentsSurge.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_UndercurrentsSurge.png", FilterMode.Point))
                .SetDefaultPart1Ability();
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
            AbilityInfo info = AbilityManager.New(PluginGuid, "CornerSmash", "When [creature] is moved, it will attack once.", typeof(CornerSmash), "CornerSmash.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_CornerSmash.png", FilterMode.Point))
                .SetDefaultPart1Ability();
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
            AbilityInfo info = AbilityManager.New(PluginGuid, "HydroHunter", "When [creature] is played, choose an opposing card with Waterbrone to slay and [creature] gains a buff.", typeof(HydroHunter), "HydroHunter.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_HydroHunter.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            info.canStack = false;
            info.passive = false;
            info.activated = false;
            info.opponentUsable = false;
            info.powerLevel = 4;
            info.rulebookName = "HydroHunter";

            HydroHunter.ability = info.ability;

        }

        private void addBloodGuzzler()
        {
            // Same registration pattern, with opponentUsable true and powerLevel 4.
            AbilityInfo info = AbilityManager.New(PluginGuid, "BloodGuzzler", "When [creature] deals damage, it gains 1 Health for each damage dealt.", typeof(BloodGuzzler), "BloodGuzzler.png")
                .SetPixelAbilityIcon(TextureHelper.GetImageAsTexture("Act2_BloodGuzzler.png", FilterMode.Point))
                .SetDefaultPart1Ability();
            info.canStack = false;
            info.passive = false;
            info.activated = false;
            info.opponentUsable = true;
            info.powerLevel = 4;
            info.rulebookName = "Blood Guzzler";

            BloodGuzzler.ability = info.ability;
        }


        private void addChallengeTigerMode()
        {

            // Registers with point value 75 and the shared default activated icon; the challenge
            // id is not chosen here but read back from challenge.Challenge.challengeType.
            var challenge = ChallengeManager.Add(PluginGuid, "Tiger Bosses", "Bengal Tigers appear during the first 3 boss battles.", 75, TextureHelper.GetImageAsTexture("TigerMode.png")
                , TextureHelper.GetImageAsTexture("DefaultChallenge_activated.png"), 0, locked:false);

            // Marks this challenge incompatible with the challenge whose enum value is 13.
            challenge.SetIncompatibleChallengeGetterStatic((AscensionChallenge)13);
            // BengalTigerBearGlitchPatch checks this id to decide whether to swap in the tiger
            // sequence.
            TigerModeChallengeID = challenge.Challenge.challengeType;
        }

        private void addChallengeDoclieDeck()
        {

            // Point values differ per challenge: 40 here, 25 for Avoidance, 30 for Unstable
            // existence and 20 for No Teeth.
            var challenge = ChallengeManager.Add(PluginGuid, "Lose bestiality", "Give 'Doclie' sigil to all the cards in the starter deck.", 40, TextureHelper.GetImageAsTexture("LoseBestiality.png")
                , TextureHelper.GetImageAsTexture("LoseBestiality_Activated.png"), 0, locked:false);
            DocileStarterChallengeID = challenge.Challenge.challengeType;
        }

        private void addChallengeCowardDeck()
        {

            var challenge = ChallengeManager.Add(PluginGuid, "Avoidance", "Give 'Coward' sigil to all the cards in the starter deck.", 25, TextureHelper.GetImageAsTexture("Avoidance.png")
                , TextureHelper.GetImageAsTexture("DefaultChallenge_activated.png"), 0, locked:false);
            CowardStarterChallengeID = challenge.Challenge.challengeType;
        }

        private void addChallengeEndangeredDeck()
        {

            var challenge = ChallengeManager.Add(PluginGuid, "Unstable existence", "Give 'Endangered' sigil to all the cards in the starter deck.", 30, TextureHelper.GetImageAsTexture("Unstable existence.png")
                , TextureHelper.GetImageAsTexture("UnstableExistence_activated.png"), 0, locked:false);
            EndangeredStarterChallengeID = challenge.Challenge.challengeType;
        }

        public void addChallengeNoTeeth()
        {
            // Here locked is passed by position as false, the same value the other challenge
            // registrations pass by name.
            var challenge = ChallengeManager.Add(PluginGuid,
                "No Teeth",
                "You will not gain gold teeth from overkill damage after battles.",
                20,
                TextureHelper.GetImageAsTexture("NoTeeth.png"),
                TextureHelper.GetImageAsTexture("DefaultChallenge_activated.png"),
                0,
                false
            );
            // NoGoldTeethPatch checks this id every time a damage sequence is shown.
            NoGoldTeethChallengeID = challenge.Challenge.challengeType;

            // Harmony 补丁 LifeManager.ShowDamageSequence，检查 NoGoldTeethChallengeID
        }
        private void AddNirvana()
        {
            // Unlike the sigils above, Nirvana is registered as a special triggered ability, and
            // only its generated id is kept.
            NirvanaID = SpecialTriggeredAbilityManager.Add(PluginGuid, "Nirvana", typeof(Nirvana)).Id;
        }

        // 给新开局的未过生挑战卡加上 Doclie
        // 该补丁方法仅用于修改开局牌组，不会影响商店掉落的卡
        [HarmonyPatch(typeof(RunIntroSequencer))]
        public static class StarterDocilePatch
        {
            /// <summary>
            /// Runs after the game's TryModifyStarterCards, so these edits are applied on top of
            /// whatever that method already did to the new run's deck.
            /// </summary>
            [HarmonyPostfix]
            [HarmonyPatch("TryModifyStarterCards")]
            public static void AddDocileToStarters()
            {
                // When the challenge is inactive it returns early and leaves the deck untouched.
                if (!AscensionSaveData.Data.ChallengeIsActive(DocileStarterChallengeID))
                    return;

                // Looks the sigil up by the other mod's GUID and name; Ability.None means that
                // sigil is not registered, so an error is logged and no card is changed.
                Ability docile = GuidManager.GetEnumValue<Ability>("nevernamed.inscryption.sigils", "Docile");

                if (docile == Ability.None) {
                    Debug.LogError("Count not find NevernamedSigils Docile!");
                } else
                    foreach (CardInfo card in RunState.Run.playerDeck.Cards)
                    {
                        // Cards with the Pelt trait are skipped, so pelts keep their usual sigils.
                        if (card.HasTrait(Trait.Pelt))
                            continue;

                        // Cards that already have the sigil are left alone, so it is never added
                        // twice; e.g. a three-card deck with one pelt and one card already Docile
                        // gets exactly one new mod.
                        if (!card.HasAbility(docile))
                        {
                            var mod = new CardModificationInfo(docile);
                            RunState.Run.playerDeck.ModifyCard(card, mod);
                        }
                    }
            }

            /// <summary>
            /// The announcement check runs when this iterator is first advanced; after it, the
            /// received enumerator is yielded so Unity runs it as a nested coroutine.
            /// </summary>
            [HarmonyPostfix]
            [HarmonyPatch("RunIntroSequence")]
            public static IEnumerator ShowActivationAnnouncement(IEnumerator values)
            {
                if (AscensionSaveData.Data.ChallengeIsActive(DocileStarterChallengeID))
                {
                    ChallengeActivationUI.TryShowActivation(DocileStarterChallengeID);
                }
                yield return values; // 确保原流程继续执行
            }
        }

        [HarmonyPatch(typeof(RunIntroSequencer))]
        public static class StarterCowardPatch
        {
            /// <summary>
            /// Same flow as AddDocileToStarters but with the Coward sigil: stop if the challenge is
            /// inactive, log and stop if the sigil is missing, otherwise add it to every non-pelt
            /// card that lacks it.
            /// </summary>
            [HarmonyPostfix]
            [HarmonyPatch("TryModifyStarterCards")]
            public static void AddCowardToStarters()
            {
                if (!AscensionSaveData.Data.ChallengeIsActive(CowardStarterChallengeID))
                    return;

                Ability coward = GuidManager.GetEnumValue<Ability>("nevernamed.inscryption.sigils", "Coward");

                if (coward == Ability.None) {
                    Debug.LogError("Count not find NevernamedSigils Coward!");
                } else
                    foreach (CardInfo card in RunState.Run.playerDeck.Cards)
                    {
                        if (card.HasTrait(Trait.Pelt))
                            continue;

                        if (!card.HasAbility(coward))
                        {
                            var mod = new CardModificationInfo(coward);
                            RunState.Run.playerDeck.ModifyCard(card, mod);
                        }
                    }
            }

            /// <summary>
            /// Same wrapper as the Docile announcement; each of the three patch classes adds its
            /// own postfix to RunIntroSequence.
            /// </summary>
            [HarmonyPostfix]
            [HarmonyPatch("RunIntroSequence")]
            public static IEnumerator ShowActivationAnnouncement(IEnumerator values)
            {
                if (AscensionSaveData.Data.ChallengeIsActive(CowardStarterChallengeID))
                {
                    ChallengeActivationUI.TryShowActivation(CowardStarterChallengeID);
                }
                yield return values; // 确保原流程继续执行
            }
        }

        [HarmonyPatch(typeof(RunIntroSequencer))]
        public static class StarterEndangeredPatch
        {
            /// <summary>
            /// Same flow as the Docile and Coward patches, this time with the Endangered sigil.
            /// </summary>
            [HarmonyPostfix]
            [HarmonyPatch("TryModifyStarterCards")]
            public static void AddEndangeredToStarters()
            {
                if (!AscensionSaveData.Data.ChallengeIsActive(EndangeredStarterChallengeID))
                    return;

                Ability endangered = GuidManager.GetEnumValue<Ability>("nevernamed.inscryption.sigils", "Endangered");

                if (endangered == Ability.None) {
                    Debug.LogError("Count not find NevernamedSigils Endangered!");
                } else
                    foreach (CardInfo card in RunState.Run.playerDeck.Cards)
                    {
                        if (card.HasTrait(Trait.Pelt))
                            continue;

                        if (!card.HasAbility(endangered))
                        {
                            var mod = new CardModificationInfo(endangered);
                            RunState.Run.playerDeck.ModifyCard(card, mod);
                        }
                    }
            }

            [HarmonyPostfix]
            [HarmonyPatch("RunIntroSequence")]
            public static IEnumerator ShowActivationAnnouncement(IEnumerator values)
            {
                if (AscensionSaveData.Data.ChallengeIsActive(EndangeredStarterChallengeID))
                {
                    ChallengeActivationUI.TryShowActivation(EndangeredStarterChallengeID);
                }
                yield return values; // 确保原流程继续执行
            }
        }

        [HarmonyPatch(typeof(LifeManager), "ShowDamageSequence")]
        public static class NoGoldTeethPatch
        {
            /// <summary>
            /// addCurrency is taken by ref, so setting it changes the argument the original
            /// ShowDamageSequence receives; when the challenge is inactive the argument passes
            /// through unchanged.
            /// </summary>
            [HarmonyPrefix]
            public static void Prefix(ref bool addCurrency)
            {
                // 只在挑战激活时拦截
                if (AscensionSaveData.Data.ChallengeIsActive(NoGoldTeethChallengeID))
                {
                    addCurrency = false;// 让游戏不添加金币（即不掉金牙）

                    // The activation display is requested on every call while the challenge is
                    // active.
                    ChallengeActivationUI.TryShowActivation(NoGoldTeethChallengeID);
                }
            }
        }

        /// <summary>
        /// Patches the GameEnded property setter; value is the value being assigned, so cleanup
        /// runs only when the flag is set to true, not when it is reset to false.
        /// </summary>
        [HarmonyPatch(typeof(TurnManager), "set_GameEnded")]
        public static class NirvanaCleanupPatch
        {
            [HarmonyPostfix]
            public static void Postfix(bool value)
            {
                if (value)
                {
                    // 战斗结束时清理所有永久mod
                    CleanupAllCards();
                }
            }

            /// <summary>
            /// Removes every mod whose singletonId is NirvanaCostReduction, first from the run
            /// deck's CardInfo objects and then from the cards in hand; each source is null-checked
            /// because either may be absent when the setter runs.
            /// </summary>
            private static void CleanupAllCards()
            {
                // 清理RunState中所有卡牌的mod
                if (RunState.Run != null && RunState.Run.playerDeck != null)
                {
                    foreach (CardInfo card in RunState.Run.playerDeck.Cards)
                    {
                        card.Mods.RemoveAll(m => m.singletonId == "NirvanaCostReduction");
                    }
                }
                
                // 清理手牌中卡牌的mod
                if (PlayerHand.Instance != null)
                {
                    foreach (PlayableCard card in PlayerHand.Instance.CardsInHand)
                    {
                        card.Info.Mods.RemoveAll(m => m.singletonId == "NirvanaCostReduction");
                        // Hand cards call OnStatsChanged after the removal so their displayed
                        // values refresh; deck entries are plain CardInfo objects with no in-play
                        // card to refresh.
                        card.OnStatsChanged();
                    }
                }
            }
        }
    }
}

/*
 * Tests behaviour tied to the IDs on Plugin: cost cuts on death or sacrifice, their removal when
 * the game ends, attacks past blockers, cards left on death, health on kill, starter challenges,
 * the tiger boss mode and map terrain. Special puts the ability in specialAbilities instead of
 * abilities. Several tests set RunState.Run or AscensionSaveData.Data directly, and the two that
 * set the save data put it back to null before finishing.
 */
using System.Collections.Generic;
using DiskCardGame;
using InscryptionAPI.Guid;
using NewCardsMod;
using UnityEngine;
using Xunit;

public class SpecialTests
{
    static CardInfo Special(string name, int attack, int health, SpecialTriggeredAbility special)
    {
        CardInfo info = Game.Card(name, attack, health);
        info.specialAbilities.Add(special);
        return info;
    }

    [Fact]
    public void NirvanaCutsTheBloodCostOfACardThatDiesInBattleButNotOfAFreeCard()
    {
        Game.NewBattle();
        CardInfo costly = Special("Costly", 1, 1, Plugin.NirvanaID);
        costly.cost = 2;
        CardInfo free = Special("Free", 1, 1, Plugin.NirvanaID);
        // Both cards die outside a sacrifice; the asserts read the CardInfo objects that were
        // passed to Place.
        Game.Run(Game.Place(costly, 0).Die(false));
        Game.Run(Game.Place(free, 1).Die(false));
        // Cost 2 drops to 1 through a mod tagged NirvanaCostReduction, while the free card gets no
        // mod at all.
        Assert.Equal(1, costly.BloodCost);
        Assert.Equal("NirvanaCostReduction", costly.Mods.Find(m => m.bloodCostAdjustment == -1)?.singletonId);
        Assert.Empty(free.Mods);
    }

    [Fact]
    public void BoneSnakeCutsItsBoneCostWhenSacrificed()
    {
        Game.NewBattle();
        CardInfo snake = Special("Snake", 1, 1, Plugin.BoneSnakeID);
        snake.bonesCost = 2;
        // The sacrifice cuts bone cost 2 to 1 through one mod tagged BoneSnakeCostReduction.
        Game.Run(Game.Place(snake, 0).Sacrifice());
        Assert.Equal(1, snake.BonesCost);
        Assert.Equal("BoneSnakeCostReduction", snake.Mods[0].singletonId);
    }

    [Fact]
    public void GameEndedRemovesTheCostReductionsFromDeckAndHandOnlyWhenSetTrue()
    {
        Game.NewBattle();
        RunState.Run = new RunState();
        CardInfo deckCard = Game.Card("Deck", 1, 1);
        deckCard.Mods.AddRange(new[] { new CardModificationInfo { singletonId = "NirvanaCostReduction" },
            new CardModificationInfo { singletonId = "BoneSnakeCostReduction" }, new CardModificationInfo(1, 0) });
        RunState.Run.playerDeck.Cards.Add(deckCard);
        CardInfo handInfo = Game.Card("Hand", 1, 1);
        handInfo.Mods.Add(new CardModificationInfo { singletonId = "NirvanaCostReduction" });
        // The hand card goes through AddCardToHand, so its CardInfo is the one checked at the end.
        Game.Run(Singleton<PlayerHand>.Instance.AddCardToHand(CardSpawner.SpawnPlayableCard(handInfo), Vector3.zero));
        // Setting false leaves all 3 mods; the asserts follow the assignment to true with no other
        // call, so the assignment itself removes the tagged mods from deck and hand, keeping the
        // +1 attack mod.
        Singleton<TurnManager>.Instance.GameEnded = false;
        Assert.Equal(3, deckCard.Mods.Count);
        Singleton<TurnManager>.Instance.GameEnded = true;
        Assert.Equal(1, deckCard.Attack - deckCard.baseAttack);
        Assert.Single(deckCard.Mods);
        Assert.Empty(handInfo.Mods);
    }

    [Fact]
    public void PhantomStrikeAttacksTheScalesPastABlocker()
    {
        Game.NewBattle();
        PlayableCard blocker = Game.Place(Game.Card("Blocker", 0, 5), 0, player: false);
        PlayableCard phantom = Game.Place(Special("Phantom", 2, 1, Plugin.PhantomStrikeSpecialID), 0);
        // The phantom's 2 attack skips the 0/5 blocker, leaving it at 5, and lands on the scales.
        Game.Run(Singleton<CombatPhaseManager>.Instance.SlotAttackSlot(phantom.Slot, blocker.Slot));
        Assert.Equal(5, blocker.Health);
        Assert.Equal(2, Singleton<LifeManager>.Instance.Balance);
    }

    [Fact]
    public void CreateCardOnDeathLeavesTheNamedOrDefaultCardWithTheCopyableMods()
    {
        Game.NewBattle();
        CardLoader.AllData.Add(Game.Card("Opossum", 1, 1));
        CardLoader.AllData.Add(Game.Card("Trout", 1, 2));
        PlayableCard plain = Game.Place(Special("Egg", 0, 1, Plugin.CreateCardOnDeathID), 0);
        plain.AddTemporaryMod(new CardModificationInfo(Ability.Reach));
        plain.AddTemporaryMod(new CardModificationInfo(Ability.Submerge));
        // Reach and Submerge are copyable, MadeOfStone is not; of the three, only Reach shows up
        // on the Opossum left behind.
        plain.AddTemporaryMod(new CardModificationInfo(Ability.MadeOfStone) { nonCopyable = true });
        CardInfo iced = Special("Ice", 0, 1, Plugin.CreateCardOnDeathID);
        // With iceCubeParams naming Trout the ice card leaves a Trout; the egg without them leaves
        // the Opossum.
        iced.iceCubeParams = new IceCubeParams { creatureWithin = CardLoader.GetCardByName("Trout") };
        PlayableCard ice = Game.Place(iced, 1);
        Game.Run(plain.Die(false));
        Game.Run(ice.Die(false));
        List<CardSlot> slots = Singleton<BoardManager>.Instance.PlayerSlotsCopy;
        Assert.Equal(new[] { "Opossum", "Trout" }, new[] { slots[0].Card.Info.name, slots[1].Card.Info.name });
        Assert.Equal(new List<Ability> { Ability.Reach }, slots[0].Card.Info.Abilities);
    }

    [Fact]
    public void GainHealthOnKillGivesOneHealthForEachKill()
    {
        Game.NewBattle();
        PlayableCard victim = Game.Place(Game.Card("Victim", 0, 1), 0, player: false);
        PlayableCard hunter = Game.Place(Special("Hunter", 1, 1, Plugin.GainHealthOnKillID), 0);
        // A death the hunter did not cause leaves its health at 1; its own kill raises it to 2.
        Game.Run(Game.Place(Game.Card("Other", 0, 1), 1, player: false).Die(false));
        Assert.Equal(1, hunter.Health);
        Game.Run(Singleton<CombatPhaseManager>.Instance.SlotAttackSlot(hunter.Slot, victim.Slot));
        Assert.Equal(2, hunter.Health);
    }

    [Fact]
    public void StarterChallengesGiveTheirSigilOnceToNonTerrainStartersAndShowTheirBanner()
    {
        Game.NewBattle();
        Ability docile = GuidManager.GetEnumValue<Ability>("nevernamed.inscryption.sigils", "Docile");
        Ability coward = GuidManager.GetEnumValue<Ability>("nevernamed.inscryption.sigils", "Coward");
        Ability endangered = GuidManager.GetEnumValue<Ability>("nevernamed.inscryption.sigils", "Endangered");
        // Docile and Coward are active, Endangered is not; Shown is cleared so only this run's
        // banners are counted.
        AscensionSaveData.Data = new AscensionSaveData { activeChallenges = { Plugin.DocileStarterChallengeID, Plugin.CowardStarterChallengeID } };
        RunState.Run = new RunState();
        CardInfo starter = Game.Card("Starter", 1, 1), docileAlready = Game.Card("Calm", 1, 1, docile), terrain = Game.Card("Boulder", 0, 5);
        terrain.traits.Add(Trait.Terrain);
        RunState.Run.playerDeck.Cards.AddRange(new[] { starter, docileAlready, terrain });
        ChallengeActivationUI.Shown.Clear();
        RunIntroSequencer intro = new GameObject("Intro").AddComponent<RunIntroSequencer>();
        // Both TryModifyStarterCards and the intro sequence run, yet each sigil appears once: the
        // Calm card already had Docile and ends with the same two sigils as the plain starter.
        intro.TryModifyStarterCards();
        Game.Run(intro.RunIntroSequence());
        Assert.Equal(new List<Ability> { docile, coward }, starter.Abilities);
        Assert.Equal(new List<Ability> { docile, coward }, docileAlready.Abilities);
        // The boulder with the Terrain trait gets no sigil.
        Assert.Empty(terrain.Abilities);
        Assert.DoesNotContain(endangered, starter.Abilities);
        Assert.Equal(new HashSet<AscensionChallenge> { Plugin.DocileStarterChallengeID, Plugin.CowardStarterChallengeID }, new HashSet<AscensionChallenge>(ChallengeActivationUI.Shown));
        // Each active challenge's banner is shown exactly once, two in all.
        Assert.Equal(2, ChallengeActivationUI.Shown.Count);
        Assert.True(intro.introPlayed);
        AscensionSaveData.Data = null;
    }

    [Fact]
    public void TigerBossesTurnTheBearGlitchIntoTigersWithReachOnlyWhenActive()
    {
        Game.NewBattle();
        CardLoader.AllData.Add(Game.Card("SC_BengalTiger", 3, 3));
        CardLoader.AllData.Add(Game.Card("Grizzly", 4, 6));
        var boss = new Part1BossOpponent();
        Tutorial4BattleSequencer sequencer = new GameObject("Tutorial").AddComponent<Tutorial4BattleSequencer>();
        AscensionSaveData.Data = new AscensionSaveData();
        // Without the tiger challenge there is no glitch phase, and the sequence puts a Grizzly in
        // opponent slot 0.
        Assert.False(boss.HasGrizzlyGlitchPhase(0));
        Game.Run(sequencer.BearGlitchSequence());
        Assert.Equal("Grizzly", Singleton<BoardManager>.Instance.OpponentSlotsCopy[0].Card.Info.name);
        // A fresh battle clears the board before the challenge is added; the same boss and
        // sequencer are reused.
        Game.NewBattle();
        AscensionSaveData.Data.activeChallenges.Add(Plugin.TigerModeChallengeID);
        Assert.True(boss.HasGrizzlyGlitchPhase(0));
        Game.Run(sequencer.BearGlitchSequence());
        AscensionSaveData.Data = null;
        Assert.All(Singleton<BoardManager>.Instance.OpponentSlotsCopy, s => Assert.Equal("SC_BengalTiger", s.Card.Info.name));
        Assert.All(Singleton<BoardManager>.Instance.OpponentSlotsCopy, s => Assert.True(s.Card.HasAbility(Ability.Reach)));
        // Every opponent slot holds a Bengal tiger with Reach, and 4 queued cards also have Reach.
        Assert.Equal(4, Singleton<TurnManager>.Instance.Opponent.Queue.FindAll(c => c.HasAbility(Ability.Reach)).Count);
    }

    [Fact]
    public void SettingTheMapRegionsAddsEachTerrainCardOnce()
    {
        CardLoader.AllData.Add(Game.Card("SC_ShamanTotem", 0, 3));
        RunState.Run = new RunState();
        var region = new RegionData();
        RunState.Run.CurrentMapRegions = new List<RegionData> { region };
        // Assigning the same region twice still leaves the totem in terrainCards once.
        RunState.Run.CurrentMapRegions = new List<RegionData> { region };
        Assert.Equal(new List<string> { "SC_ShamanTotem" }, region.terrainCards.ConvertAll(c => c.name));
    }
}

using System.Collections.Generic;
using DiskCardGame;
using InscryptionAPI.Card;
using InscryptionAPI.Guid;
using NewCardsMod;
using Xunit;

public class SigilTests
{
    [Fact]
    public void FortifiedArmorTakesOneLessDamageAndNeverBelowZero()
    {
        Game.NewBattle();
        PlayableCard armored = Game.Place(Game.Card("Armored", 1, 5, FortifiedArmor.ability), 0);
        // Health 5 minus (3 - 1) leaves 3; the later hit of 1 is cut to 0, so health stays 3.
        Game.Run(armored.TakeDamage(3, null));
        Assert.Equal(3, armored.Health);
        Game.Run(armored.TakeDamage(1, null));
        Assert.Equal(3, armored.Health);
    }

    [Fact]
    public void KillingDesireGivesItselfAndItsNeighboursHealthAfterItKills()
    {
        Game.NewBattle();
        PlayableCard left = Game.Place(Game.Card("Left", 0, 1), 0);
        PlayableCard killer = Game.Place(Game.Card("Killer", 1, 1, KillingDesire.ability), 1);
        PlayableCard right = Game.Place(Game.Card("Right", 0, 1), 2);
        PlayableCard victim = Game.Place(Game.Card("Victim", 0, 1), 1, player: false);
        PlayableCard bystander = Game.Place(Game.Card("Bystander", 0, 1), 3, player: false);
        // The bystander dies without the killer's help, so no health is given and the killer stays
        // at 1.
        Game.Run(bystander.Die(false, null));
        Assert.Equal(1, killer.Health);
        // Attack 1 kills the 1-health victim; the killer and both neighbours then each go from 1
        // to 2.
        Game.Run(Singleton<CombatPhaseManager>.Instance.SlotAttackSlot(killer.Slot, victim.Slot));
        Assert.Equal(new[] { 2, 2, 2 }, new[] { left.Health, killer.Health, right.Health });
    }

    [Fact]
    public void MonetaryRewardsAddsOneDamageForEachKill()
    {
        Game.NewBattle();
        PlayableCard banker = Game.Place(Game.Card("Banker", 1, 1, MonetaryRewards.ability), 0);
        PlayableCard victim = Game.Place(Game.Card("Victim", 0, 1), 0, player: false);
        Game.Run(Singleton<CombatPhaseManager>.Instance.SlotAttackSlot(banker.Slot, victim.Slot));
        // The victim has 0 attack and the scales start at 0, so the single point comes from the
        // kill reward.
        Assert.Equal(1, Singleton<LifeManager>.Instance.Balance);
    }

    [Fact]
    public void ImbalaneSuppressionPutsAPointOnTheOtherSideAtEachTurnEnd()
    {
        Game.NewBattle();
        Game.Place(Game.Card("Suppressor", 0, 1, ImbalaneSuppression.ability), 0);
        // The player's turn end moves the balance to 1 and the opponent's turn end moves it back
        // to 0, so each turn end shifts one point.
        Game.Run(Singleton<TurnManager>.Instance.DoTurnEnd(true));
        Assert.Equal(1, Singleton<LifeManager>.Instance.Balance);
        Game.Run(Singleton<TurnManager>.Instance.DoTurnEnd(false));
        Assert.Equal(0, Singleton<LifeManager>.Instance.Balance);
    }

    [Fact]
    public void ExtremitySprintMovesTwiceAtItsOwnersTurnEndAndTurnsAtOccupiedSlots()
    {
        Game.NewBattle();
        PlayableCard sprinter = Game.Place(Game.Card("Sprinter", 0, 1, ExtremitySprint.ability), 0);
        Game.Place(Game.Card("Blocker", 0, 1), 3);
        // From slot 0 two moves reach 2; the opponent's turn end leaves it there; at the next
        // player turn end slot 3 is occupied, so it turns and moves 2 to 1 to 0.
        Game.Run(Singleton<TurnManager>.Instance.DoTurnEnd(true));
        Assert.Equal(2, sprinter.Slot.Index);
        Game.Run(Singleton<TurnManager>.Instance.DoTurnEnd(false));
        Assert.Equal(2, sprinter.Slot.Index);
        Game.Run(Singleton<TurnManager>.Instance.DoTurnEnd(true));
        Assert.Equal(0, sprinter.Slot.Index);
    }

    [Fact]
    public void RoarLowersOpposingAttackButNotMadeOfStoneOrAllies()
    {
        Game.NewBattle();
        PlayableCard ally = Game.Place(Game.Card("Ally", 2, 1), 1);
        PlayableCard enemy = Game.Place(Game.Card("Enemy", 2, 1), 0, player: false);
        PlayableCard stone = Game.Place(Game.Card("Stone", 2, 1, Ability.MadeOfStone), 1, player: false);
        // The roarer is placed last; only the opposing enemy then drops from 2 to 1, while the
        // ally and the MadeOfStone card keep 2.
        Game.Place(Game.Card("Roarer", 0, 1, Roar.ability), 0);
        Assert.Equal(new[] { 2, 1, 2 }, new[] { ally.Attack, enemy.Attack, stone.Attack });
    }

    [Fact]
    public void MadCowDiseaseSwapsWithItsAttackerUnlessItIsMadeOfStone()
    {
        Game.NewBattle();
        PlayableCard cow = Game.Place(Game.Card("Cow", 0, 5, MadCowDisease.ability), 0, player: false);
        PlayableCard stone = Game.Place(Game.Card("Stone", 1, 1, Ability.MadeOfStone), 0);
        // A MadeOfStone attacker leaves the cow where it was, on the opponent's side.
        Game.Run(Singleton<CombatPhaseManager>.Instance.SlotAttackSlot(stone.Slot, cow.Slot));
        Assert.False(cow.Slot.IsPlayerSlot);
        PlayableCard attacker = Game.Place(Game.Card("Attacker", 1, 1), 1);
        // Both slots are saved before the attack because the swap changes each card's Slot.
        CardSlot attackerSlot = attacker.Slot, cowSlot = cow.Slot;
        Game.Run(Singleton<CombatPhaseManager>.Instance.SlotAttackSlot(attackerSlot, cowSlot));
        // Slots and cards both trade places: the cow ends in the attacker's player slot and the
        // attacker in the cow's opponent slot.
        Assert.Same(attackerSlot, cow.Slot);
        Assert.Same(cowSlot, attacker.Slot);
        Assert.Same(cow, attackerSlot.Card);
        Assert.Same(attacker, cowSlot.Card);
    }

    [Fact]
    public void UndercurrentsSurgeSubmergesTheOpposingCardUnlessItIsStinky()
    {
        Game.NewBattle();
        PlayableCard target = Game.Place(Game.Card("Target", 1, 1), 0, player: false);
        CardInfo stinkyInfo = Game.Card("Stinky", 1, 1);
        stinkyInfo.traits.Add(Trait.Stinky);
        PlayableCard stinky = Game.Place(stinkyInfo, 1, player: false);
        // Surge in slot 0 faces the plain target and Surge in slot 1 faces the Stinky card; only
        // the plain one gains Submerge.
        Game.Place(Game.Card("Surge", 0, 1, UndercurrentsSurge.ability), 0);
        Game.Place(Game.Card("Surge", 0, 1, UndercurrentsSurge.ability), 1);
        Assert.True(target.HasAbility(Ability.Submerge));
        Assert.False(stinky.HasAbility(Ability.Submerge));
    }

    [Fact]
    public void HydroHunterKillsASubmergedOpposingCardAndGainsItsBoostAndSigil()
    {
        Game.NewBattle();
        PlayableCard plain = Game.Place(Game.Card("Plain", 1, 1), 0, player: false);
        PlayableCard diver = Game.Place(Game.Card("Diver", 1, 1, Ability.Submerge), 2, player: false);
        CardInfo info = Game.Card("Hunter", 1, 1, HydroHunter.ability);
        // The attack boost and the bonus sigil are given as text in the card's extended
        // properties.
        info.SetExtendedProperty("HydroHunter_AttackBoost", "2").SetExtendedProperty("HydroHunter_BonusSigil", "Fortified Armor");
        PlayableCard hunter = Game.Place(info, 0);
        // The submerged diver in slot 2 dies though the hunter sits in slot 0, while the plain
        // card opposite survives; attack 1 + boost 2 gives 3.
        Assert.True(diver.Dead);
        Assert.False(plain.Dead);
        Assert.Equal(3, hunter.Attack);
        Assert.True(hunter.HasAbility(FortifiedArmor.ability));
    }

    [Fact]
    public void HydroHunterWithNoFaceDownOrSubmergedTargetGainsNothing()
    {
        Game.NewBattle();
        Game.Place(Game.Card("Plain", 1, 1), 0, player: false);
        // With only a plain card opposite, the attack stays at its base 1.
        Assert.Equal(1, Game.Place(Game.Card("Hunter", 1, 1, HydroHunter.ability), 0).Attack);
    }

    [Fact]
    public void CoordinationCopiesItselfToTheLeftOnlyOnce()
    {
        Game.NewBattle();
        // Registered in AllData before placing, the card can be looked up by its name.
        CardLoader.AllData.Add(Game.Card("Coordinated", 1, 1, Coordination.ability));
        Game.Place(CardLoader.GetCardByName("Coordinated"), 2);
        List<CardSlot> slots = Singleton<BoardManager>.Instance.PlayerSlotsCopy;
        Assert.Equal("Coordinated", slots[1].Card.Info.name);
        // The copy in slot 1 has no Coordination and slot 0 stays empty, so copying stops after
        // one; nothing appears to the right in slot 3.
        Assert.False(slots[1].Card.HasAbility(Coordination.ability));
        Assert.Null(slots[0].Card);
        Assert.Null(slots[3].Card);
    }

    [Fact]
    public void EntangleKillsOnlyAnOpposingCardWhoseAttackIsNoHigherThanItsHealth()
    {
        Game.NewBattle();
        PlayableCard strong = Game.Place(Game.Card("Strong", 3, 1), 0, player: false);
        PlayableCard weak = Game.Place(Game.Card("Weak", 2, 1), 1, player: false);
        // The vine has health 2: the weak card's attack 2 is no higher, so it dies, while attack 3
        // lets the strong one live.
        Game.Place(Game.Card("Vine", 0, 2, Entangle.ability), 3);
        Assert.False(strong.Dead);
        Assert.True(weak.Dead);
    }

    [Fact]
    public void ShadowKillerKillsTheOpposingCardAndTheOneQueuedThere()
    {
        Game.NewBattle();
        PlayableCard opposing = Game.Place(Game.Card("Opposing", 1, 1), 2, player: false);
        TurnManager turns = Singleton<TurnManager>.Instance;
        Game.Run(turns.Opponent.QueueCard(Game.Card("Queued", 1, 1), opposing.Slot));
        // The queued card is read from the queue only after QueueCard has run to its end.
        PlayableCard queued = turns.Opponent.Queue[0];
        // The shadow in slot 2 faces the opposing card; placing it kills that card and the one
        // queued into the same slot.
        Game.Place(Game.Card("Shadow", 0, 1, ShadowKiller.ability), 2);
        Assert.True(opposing.Dead);
        Assert.True(queued.Dead);
    }

    [Fact]
    public void AnEyeForAnEyeDealsDamageTakenFromACardBackOnTheScales()
    {
        Game.NewBattle();
        PlayableCard eye = Game.Place(Game.Card("Eye", 0, 5, AnEyeForAnEye.ability), 0);
        PlayableCard enemy = Game.Place(Game.Card("Enemy", 2, 1), 0, player: false);
        // The enemy's 2 damage to the eye goes back onto the scales as 2.
        Game.Run(Singleton<CombatPhaseManager>.Instance.SlotAttackSlot(enemy.Slot, eye.Slot));
        Assert.Equal(2, Singleton<LifeManager>.Instance.Balance);
        // Damage with no attacking card (null) sends nothing to the scales, so the balance stays
        // 2.
        Game.Run(eye.TakeDamage(1, null));
        Assert.Equal(2, Singleton<LifeManager>.Instance.Balance);
    }

    [Fact]
    public void HoldingTheTidesDrawsAFreeFishOrTheArcherFishWhenNoFishIsUnlocked()
    {
        Game.NewBattle();
        CardInfo archer = Game.Card("SC_ArcherFish", 1, 1);
        archer.cost = 1;
        CardLoader.AllData.Add(archer);
        // The first Tides is placed while no fish card is in AllData, so it draws the ArcherFish.
        Game.Place(Game.Card("Tides", 0, 1, HoldingTheTides.ability), 0);
        CardInfo trout = Game.Card("Trout", 1, 1);
        trout.cost = 2;
        // The trout gets the fish tribe, looked up by GUID and name through GuidManager, and the
        // ChoiceNode category before the second Tides is placed.
        trout.tribes.Add(GuidManager.GetEnumValue<Tribe>("NK", "Fish"));
        trout.metaCategories.Add(CardMetaCategory.ChoiceNode);
        CardLoader.AllData.Add(trout);
        Game.Place(Game.Card("Tides", 0, 1, HoldingTheTides.ability), 1);
        CardLoader.AllData.Remove(trout);
        List<PlayableCard> hand = Singleton<PlayerHand>.Instance.CardsInHand;
        Assert.Equal(new[] { "SC_ArcherFish", "Trout" }, hand.ConvertAll(c => c.Info.name));
        // Both drawn cards cost 0 blood, though their cards were given cost 1 and 2.
        Assert.All(hand, c => Assert.Equal(0, c.Info.BloodCost));
    }

    [Fact]
    public void AllyCreatesTheNamedCardOrASquirrelInAnEmptySlot()
    {
        Game.NewBattle();
        CardLoader.AllData.Add(Game.Card("Squirrel", 0, 1));
        CardLoader.AllData.Add(Game.Card("Wolf", 3, 2));
        Game.Place(Game.Card("Caller", 0, 1, Ally.ability), 0);
        CardInfo named = Game.Card("Caller", 0, 1, Ally.ability).SetExtendedProperty("CustomAllyCreation", "Wolf");
        // The caller in slot 0 without the property gives a Squirrel in slot 1; the one in slot 2
        // naming Wolf gives a Wolf in slot 3, slot 1 being taken.
        Game.Place(named, 2);
        List<CardSlot> slots = Singleton<BoardManager>.Instance.PlayerSlotsCopy;
        Assert.Equal("Squirrel", slots[1].Card.Info.name);
        Assert.Equal("Wolf", slots[3].Card.Info.name);
    }

    [Fact]
    public void FrenziedRoarPowerGivesAChosenOwnCardOneAttackAtThePlayersUpkeep()
    {
        Game.NewBattle();
        PlayableCard frenzied = Game.Place(Game.Card("Frenzied", 1, 1, FrenziedRoarPower.ability), 0);
        TurnManager turns = Singleton<TurnManager>.Instance;
        // The opponent's upkeep leaves attack at 1; two player upkeeps then add one each, 1 to 3,
        // the frenzied card being the only own card to choose.
        Game.Run(turns.DoUpkeepPhase(false));
        Assert.Equal(1, frenzied.Attack);
        Game.Run(turns.DoUpkeepPhase(true));
        Game.Run(turns.DoUpkeepPhase(true));
        Assert.Equal(3, frenzied.Attack);
    }

    [Fact]
    public void SwamperBlocksDamageOnOddTurnsAndHitsItsSlotOnceOnOddTurnsOnly()
    {
        Game.NewBattle();
        PlayableCard swamper = Game.Place(Game.Card("Swamper", 1, 3, Swamper.ability), 0);
        PlayableCard enemy = Game.Place(Game.Card("Enemy", 1, 5), 0, player: false);
        CombatPhaseManager combat = Singleton<CombatPhaseManager>.Instance;
        // TurnNumber is set by hand to pick an odd or even turn; each pair of SlotAttackSlots
        // calls runs both sides' attacks.
        Singleton<TurnManager>.Instance.TurnNumber = 1;
        Game.Run(combat.SlotAttackSlots(false));
        Game.Run(combat.SlotAttackSlots(true));
        // Odd turn: the swamper takes no damage and hits the enemy once, 5 to 4.
        Assert.Equal(new[] { 3, 4 }, new[] { swamper.Health, enemy.Health });
        Singleton<TurnManager>.Instance.TurnNumber = 2;
        Game.Run(combat.SlotAttackSlots(false));
        Game.Run(combat.SlotAttackSlots(true));
        // Even turn: the swamper takes 1, 3 to 2, and the enemy stays at 4.
        Assert.Equal(new[] { 2, 4 }, new[] { swamper.Health, enemy.Health });
    }

    [Fact]
    public void BloodGuzzlerGainsHealthEqualToTheDamageItDeals()
    {
        Game.NewBattle();
        PlayableCard guzzler = Game.Place(Game.Card("Guzzler", 2, 1, BloodGuzzler.ability), 0);
        PlayableCard enemy = Game.Place(Game.Card("Enemy", 0, 5), 0, player: false);
        Game.Run(Singleton<CombatPhaseManager>.Instance.SlotAttackSlot(guzzler.Slot, enemy.Slot));
        // The guzzler deals 2 to the 0/5 enemy, so its health goes 1 + 2 = 3.
        Assert.Equal(3, guzzler.Health);
        PlayableCard swamper = Game.Place(Game.Card("Swamper", 0, 4, Swamper.ability), 1, player: false);
        Singleton<TurnManager>.Instance.TurnNumber = 1;
        Game.Run(Singleton<CombatPhaseManager>.Instance.SlotAttackSlot(guzzler.Slot, swamper.Slot));
        // On an odd turn the swamper blocks the hit, so no damage is dealt and the guzzler gains
        // nothing: 3 and 4 stay.
        Assert.Equal(new[] { 3, 4 }, new[] { guzzler.Health, swamper.Health });
    }
}

using DiskCardGame;
using NewCardsMod;
using Xunit;

public class SigilTests
{
    [Fact]
    public void FortifiedArmorTakesOneLessDamageAndNeverBelowZero()
    {
        Game.NewBattle();
        PlayableCard armored = Game.Place(Game.Card("Armored", 1, 5, FortifiedArmor.ability), 0);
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
        Game.Run(bystander.Die(false, null));
        Assert.Equal(1, killer.Health);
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
        Assert.Equal(1, Singleton<LifeManager>.Instance.Balance);
    }

    [Fact]
    public void ImbalaneSuppressionPutsAPointOnTheOtherSideAtEachTurnEnd()
    {
        Game.NewBattle();
        Game.Place(Game.Card("Suppressor", 0, 1, ImbalaneSuppression.ability), 0);
        Game.Run(Singleton<TurnManager>.Instance.DoTurnEnd(true));
        Assert.Equal(1, Singleton<LifeManager>.Instance.Balance);
        Game.Run(Singleton<TurnManager>.Instance.DoTurnEnd(false));
        Assert.Equal(0, Singleton<LifeManager>.Instance.Balance);
    }
}

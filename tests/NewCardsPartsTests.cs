using DiskCardGame;
using NewCardsMod;
using Xunit;

public class NewCardsPartsTests
{
    [Fact]
    public void ExtremelyFastAttackHitsTheScalesWhenPlayedOpposite()
    {
        Game.NewBattle();
        Game.Place(Game.Card("Fast", 2, 2, ExtremelyFastAttack.ability), 0);
        // 2 equals the card's attack, dealt to the scales as soon as it is placed with nothing
        // opposite.
        Assert.Equal(2, Singleton<LifeManager>.Instance.Balance);
    }

    [Fact]
    public void FanaticismAttacksAgainAfterItKills()
    {
        Game.NewBattle();
        PlayableCard victim = Game.Place(Game.Card("Victim", 0, 1), 0, player: false);
        PlayableCard zealot = Game.Place(Game.Card("Zealot", 1, 2, Fanaticism.ability), 0);
        Game.Run(Singleton<CombatPhaseManager>.Instance.SlotAttackSlot(zealot.Slot, victim.Slot));
        Assert.True(victim.Dead);
        // Attack 1 kills the 1-health victim and the second attack meets an empty slot, so 1
        // reaches the scales.
        Assert.Equal(1, Singleton<LifeManager>.Instance.Balance);
    }

    [Fact]
    public void CornerSmashAttacksWhenMovedButNotWhenPlaced()
    {
        Game.NewBattle();
        PlayableCard smasher = Game.Place(Game.Card("Smasher", 1, 2, CornerSmash.ability), 0);
        Assert.Equal(0, Singleton<LifeManager>.Instance.Balance);
        Game.Run(smasher.Slot.GetAdjacent(false).AssignCardToSlot(smasher));
        Assert.Equal(1, Singleton<LifeManager>.Instance.Balance);
    }

    [Fact]
    public void ProcessAntsPaysOneBloodForAFreeAntTwiceATurn()
    {
        Game.NewBattle();
        CardLoader.AllData.Add(Game.Card("SC_FreeAnts", 1, 1));
        PlayableCard ants = Game.Place(Game.Card("Ants", 0, 2, ProcessAnts.ability), 0);
        PlayableCard first = Game.Place(Game.Card("Squirrel", 0, 1), 1);
        Game.Place(Game.Card("Squirrel", 0, 1), 2);
        Game.Place(Game.Card("Squirrel", 0, 1), 3);
        // Three squirrels allow three payments, but the third activation in the same turn yields
        // no ant, so only two are in hand.
        for (int i = 0; i < 3; i++) Game.Run(ants.ActivateAbility(ProcessAnts.ability));
        Assert.True(first.Dead);
        Assert.Equal(2, Singleton<PlayerHand>.Instance.CardsInHand.FindAll(c => c.Info.name == "SC_FreeAnts").Count);
        Game.Run(Singleton<TurnManager>.Instance.DoUpkeepPhase(true));
        // After the upkeep one more activation works again, bringing the hand to three cards.
        Game.Run(ants.ActivateAbility(ProcessAnts.ability));
        Assert.Equal(3, Singleton<PlayerHand>.Instance.CardsInHand.Count);
    }
}

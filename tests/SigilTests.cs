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
}

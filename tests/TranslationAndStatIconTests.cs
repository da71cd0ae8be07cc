/*
 * Checks the Chinese name table and the Power of Death stat icon the plugins register at load.
 * NewBattle is called first so the plugins are loaded; the icon tests then read StatIconManager
 * and CardLoader.AllData, and the attack test counts deaths through DeathCounter between StartGame
 * calls.
 */
using System.Collections.Generic;
using System.Linq;
using DiskCardGame;
using GALBEFEN.StatIcon;
using InscryptionAPI.Card;
using InscryptionAPI.Localizing;
using Xunit;

public class TranslationAndStatIconTests
{
    /// <summary>
    /// A SpecialStatIcon value the tests use as an icon with no registered info.
    /// </summary>
    const SpecialStatIcon Unknown = (SpecialStatIcon)999;

    [Fact]
    public void AnEnglishNameRegisteredAtLoadGivesItsSimplifiedChineseText()
    {
        Game.NewBattle();
        // The name was registered when the plugins loaded; a name never registered gives null.
        Assert.Equal("棕熊", LocalizationManager.Localize("Brown Bear", Language.ChineseSimplified));
        Assert.Null(LocalizationManager.Localize("Never Registered", Language.ChineseSimplified));
    }

    [Fact]
    public void PowerOfDeathIsRegisteredOnceAndGivenOnlyToSCCardsWithAnUnknownIcon()
    {
        Game.NewBattle();
        // Calling Init again must still leave a single Power of Death icon with the same id.
        DeathHalfStat.Init();
        Assert.Single(StatIconManager.AllStatIcons, i => i.Info.rulebookName == "Power of Death" && i.Id == DeathHalfStat.iconType);
        List<CardInfo> before = CardLoader.AllData;
        CardInfo unknown = Game.Card("SC_Unknown", 0, 1), plain = Game.Card("SC_Plain", 0, 1), other = Game.Card("Other", 0, 1);
        unknown.specialStatIcon = other.specialStatIcon = Unknown;
        CardManager.BaseGameCards.AddRange(new[] { unknown, plain, other });
        CardManager.SyncCardList();
        CardManager.BaseGameCards.RemoveAll(c => c == unknown || c == plain || c == other);
        List<CardInfo> synced = CardLoader.AllData;
        // AllData is restored after SyncCardList and the test cards are taken out of
        // BaseGameCards, so later tests see neither.
        CardLoader.AllData = before;
        // Only the SC_ card with the unknown icon gets Power of Death; the SC_ card without one
        // keeps None and the non-SC card keeps its unknown icon.
        Assert.Equal(new[] { DeathHalfStat.iconType, SpecialStatIcon.None, Unknown },
            new[] { "SC_Unknown", "SC_Plain", "Other" }.Select(n => synced.Find(c => c.name == n).SpecialStatIcon));
    }

    [Fact]
    public void PowerOfDeathAttackIsHalfTheNonSacrificeDeathsOfThisBattle()
    {
        Game.NewBattle();
        TurnManager turns = Singleton<TurnManager>.Instance;
        Game.Run(turns.StartGame(new EncounterData()));
        CardInfo info = Game.Card("SC_Death", 0, 1);
        info.specialStatIcon = DeathHalfStat.iconType;
        PlayableCard death = Game.Place(info, 0);
        for (int i = 0; i < 3; i++) Game.Run(Game.Place(Game.Card("Victim", 0, 1), i, player: false).Die(false));
        PlayableCard last = Game.Place(Game.Card("Victim", 0, 1), 3, player: false);
        // The fourth victim dies twice and the sacrificed offering dies too, yet the counter reads
        // 3 + 1 = 4; half of 4 gives attack 2.
        Game.Run(last.Die(false));
        Game.Run(last.Die(false));
        Game.Run(Game.Place(Game.Card("Offering", 0, 1), 1).Die(true));
        Assert.Equal(4, DeathCounter.NonSacrificeDeaths);
        Assert.Equal(2, death.Attack);
        // A new StartGame resets the count, so attack falls to 0.
        Game.Run(turns.StartGame(new EncounterData()));
        Assert.Equal(0, death.Attack);
    }

    [Fact]
    public void AnIconWithNoInfoAppliesToNeitherAttackNorHealth()
    {
        Game.NewBattle();
        Assert.False(StatIconInfo.IconAppliesToAttack(Unknown));
        // The Power of Death icon applies to attack, the unknown one to neither.
        Assert.False(StatIconInfo.IconAppliesToHealth(Unknown));
        Assert.True(StatIconInfo.IconAppliesToAttack(DeathHalfStat.iconType));
    }
}

using System;
using System.IO;
using DiskCardGame;
using InscryptionAPI.Guid;
using Xunit;

public class LoaderTests
{
    [Fact]
    public void APluginWhoseHardDependencyIsMissingIsRefusedWithAMessage()
    {
        _ = Game.Plugins;
        var errors = new StringWriter();
        TextWriter before = Console.Error;
        Console.SetError(errors);
        try
        {
            var loaded = Host.PluginLoader.LoadAll(AppContext.BaseDirectory,
                new[] { "cyantist.inscryption.api", "DalvaVan.inscryption.TaldeRa", "dalvavan.galbefen" });
            Assert.Empty(loaded);
        }
        finally { Console.SetError(before); }
        Assert.Contains("TaldeRaMod 2.0.0] because it has a missing dependency: cyantist.inscryption.api", errors.ToString());
    }

    [Fact]
    public void GetEnumValueGivesANewValuePastTheGameAndTheSameOneLater()
    {
        Ability first = GuidManager.GetEnumValue<Ability>("tests", "Same");
        Assert.True((int)first > (int)Ability.NUM_ABILITIES);
        Assert.Equal(first, GuidManager.GetEnumValue<Ability>("tests", "Same"));
        Assert.NotEqual(first, GuidManager.GetEnumValue<Ability>("tests", "Other"));
    }
}

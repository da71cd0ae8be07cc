// Starts the plugins the way the loader does and prints what each registered with the API.
// "--skip GUID" leaves that plugin out, as if its DLL were missing.
using System;
using System.Collections.Generic;
using System.Linq;
using InscryptionAPI.Ascension;
using InscryptionAPI.Card;
using InscryptionAPI.Localizing;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var skip = new List<string>();
            // Each "--skip" takes the next argument as a GUID. A trailing "--skip" with nothing
            // after it is ignored, because i + 1 must stay within the arguments.
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--skip") skip.Add(args[i + 1]);

            // Set in the before callback just ahead of each plugin's Awake; the after callback
            // prints only the entries past these counts, so each plugin's report shows what came
            // in after its own snapshot.
            int abilities = 0, specials = 0, challenges = 0, icons = 0, translations = 0;
            var loaded = PluginLoader.LoadAll(AppContext.BaseDirectory, skip,
                before =>
                {
                    abilities = AbilityManager.AllAbilities.Count;
                    specials = SpecialTriggeredAbilityManager.AllSpecialTriggers.Count;
                    challenges = ChallengeManager.AllChallenges.Count;
                    icons = StatIconManager.AllStatIcons.Count;
                    translations = LocalizationManager.CustomTranslations.Count;
                },
                after =>
                {
                    Console.WriteLine($"== {after.Info.Name} ({after.Info.GUID}) {after.Info.Version} loaded");
                    foreach (var a in AbilityManager.AllAbilities.Skip(abilities))
                        Console.WriteLine($"   sigil {a.Info.rulebookName} (power {a.Info.powerLevel})");
                    foreach (var s in SpecialTriggeredAbilityManager.AllSpecialTriggers.Skip(specials))
                        Console.WriteLine($"   special behaviour {s.AbilityName}");
                    foreach (var c in ChallengeManager.AllChallenges.Skip(challenges))
                        Console.WriteLine($"   challenge {c.Challenge.title} ({c.Challenge.pointValue} points)");
                    foreach (var s in StatIconManager.AllStatIcons.Skip(icons))
                        Console.WriteLine($"   stat icon {s.Info.rulebookName}");
                    // Translations are counted rather than listed, and nothing is printed unless
                    // the count grew.
                    int added = LocalizationManager.CustomTranslations.Count - translations;
                    if (added > 0) Console.WriteLine($"   {added} translations");
                });
            // Runs once after every plugin has loaded; cards are not part of the per-plugin
            // report.
            CardManager.SyncCardList();
            Console.WriteLine($"{loaded.Count} plugins loaded");
            // Returns 0 even when a plugin was refused; a refusal shows only in the loader's error
            // log.
            return 0;
        }
    }
}

// Replacement for the modding API's managers, written from the mods' own calls: new enum values
// per mod, sigils, special abilities, stat icons, challenges, cards, images and translations.
// Each registration also tells the game stand-in which behaviour belongs to the new id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using BepInEx;
using DiskCardGame;
using InscryptionAPI.Helpers;
using UnityEngine;

namespace InscryptionAPI.Guid
{
    public static class GuidManager
    {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        /// <summary>The value of enum T that belongs to (guid, name): new on the first call, the same after.</summary>
        public static T GetEnumValue<T>(string guid, string name) where T : unmanaged, Enum
        {
            // The values live only in memory here, so the same name can get another number in
            // another run, while the API keeps them in its save data so that each id keeps its
            // number across sessions.
            string key = $"{typeof(T).FullName}|{guid}|{name}";
            if (!values.TryGetValue(key, out int value))
            {
                int gameMax = Enum.GetValues(typeof(T)).Cast<object>().Select(Convert.ToInt32).Max();
                int used = values.Where(kv => kv.Key.StartsWith(typeof(T).FullName + "|")).Select(kv => kv.Value).DefaultIfEmpty(gameMax).Max();
                value = Math.Max(gameMax, used) + 1;
                values[key] = value;
            }
            return (T)Enum.ToObject(typeof(T), value);
        }
    }
}

namespace InscryptionAPI.Helpers
{
    public static class TextureHelper
    {
        /// <summary>Loads the PNG of that file name from the plugin folders; a missing or broken file is a load error.</summary>
        public static Texture2D GetImageAsTexture(string pathCocatenated, FilterMode filterMode = FilterMode.Bilinear)
        {
            string path = File.Exists(pathCocatenated) ? pathCocatenated
                : Directory.EnumerateFiles(Paths.PluginPath, Path.GetFileName(pathCocatenated), SearchOption.AllDirectories).FirstOrDefault();
            if (path == null) throw new FileNotFoundException($"Image {pathCocatenated} not found under {Paths.PluginPath}");
            var texture = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(path), filterMode = filterMode };
            if (!texture.LoadImage(File.ReadAllBytes(path))) throw new InvalidDataException($"{path} is no PNG image");
            return texture;
        }
    }
}

namespace InscryptionAPI.Card
{
    public class FullAbility
    {
        public Ability Id { get; internal set; }
        public AbilityInfo Info { get; internal set; }
        public Type AbilityBehavior { get; internal set; }
        public Texture Texture { get; internal set; }
    }

    public static class AbilityManager
    {
        public static List<FullAbility> AllAbilities { get; } = new List<FullAbility>();

        public static AbilityInfo New(string guid, string rulebookName, string rulebookDescription, Type behavior, string pathToArt)
            => New(guid, rulebookName, rulebookDescription, behavior, TextureHelper.GetImageAsTexture(pathToArt));

        public static AbilityInfo New(string guid, string rulebookName, string rulebookDescription, Type behavior, Texture tex)
        {
            AbilityInfo info = ScriptableObject.CreateInstance<AbilityInfo>();
            info.ability = Guid.GuidManager.GetEnumValue<Ability>(guid, rulebookName);
            info.name = $"{guid}_{rulebookName}";
            info.rulebookName = rulebookName;
            info.rulebookDescription = rulebookDescription;
            AllAbilities.Add(new FullAbility { Id = info.ability, Info = info, AbilityBehavior = behavior, Texture = tex });
            AbilitiesUtil.AllData.Add(info);
            AbilitiesUtil.BehaviourTypes[info.ability] = behavior;
            return info;
        }
    }

    public class FullSpecialTriggeredAbility
    {
        public SpecialTriggeredAbility Id { get; internal set; }
        public string AbilityName { get; internal set; }
        public Type AbilityBehaviour { get; internal set; }
    }

    public static class SpecialTriggeredAbilityManager
    {
        public static List<FullSpecialTriggeredAbility> AllSpecialTriggers { get; } = new List<FullSpecialTriggeredAbility>();

        public static FullSpecialTriggeredAbility Add(string guid, string abilityName, Type behavior)
        {
            var full = new FullSpecialTriggeredAbility
            {
                Id = Guid.GuidManager.GetEnumValue<SpecialTriggeredAbility>(guid, abilityName),
                AbilityName = abilityName,
                AbilityBehaviour = behavior
            };
            AllSpecialTriggers.Add(full);
            AbilitiesUtil.SpecialBehaviourTypes[full.Id] = behavior;
            return full;
        }
    }

    public class FullStatIcon
    {
        public SpecialStatIcon Id { get; internal set; }
        public StatIconInfo Info { get; internal set; }
        public Type VariableStatBehavior { get; internal set; }
    }

    public static class StatIconManager
    {
        public static List<FullStatIcon> AllStatIcons { get; } = new List<FullStatIcon>();

        public static FullStatIcon Add(string guid, StatIconInfo info, Type behavior)
        {
            info.iconType = Guid.GuidManager.GetEnumValue<SpecialStatIcon>(guid, info.rulebookName);
            var full = new FullStatIcon { Id = info.iconType, Info = info, VariableStatBehavior = behavior };
            AllStatIcons.Add(full);
            StatIconInfo.AllIconInfo.Add(info);
            StatIconInfo.BehaviourTypes[info.iconType] = behavior;
            return full;
        }
    }

    public static class CardManager
    {
        /// <summary>The cards before the mods' changes; SyncCardList hands the game the changed list.</summary>
        public static List<CardInfo> BaseGameCards { get; } = new List<CardInfo>();

        public static event Func<List<CardInfo>, List<CardInfo>> ModifyCardList;

        public static void Add(string modPrefix, CardInfo newCard) => BaseGameCards.Add(newCard);

        public static void SyncCardList()
        {
            List<CardInfo> cards = BaseGameCards.Select(c => (CardInfo)c.Clone()).ToList();
            if (ModifyCardList != null)
                foreach (Func<List<CardInfo>, List<CardInfo>> modify in ModifyCardList.GetInvocationList())
                    cards = modify(cards);
            CardLoader.AllData = cards;
        }
    }

    public static class CardExtensions
    {
        private static readonly ConditionalWeakTable<CardInfo, Dictionary<string, string>> extendedProperties = new ConditionalWeakTable<CardInfo, Dictionary<string, string>>();

        public static AbilityInfo SetPixelAbilityIcon(this AbilityInfo info, Texture2D icon, FilterMode? filterMode = null)
        {
            if (filterMode.HasValue) icon.filterMode = filterMode.Value;
            info.pixelIcon = icon;
            return info;
        }

        public static AbilityInfo SetDefaultPart1Ability(this AbilityInfo info)
        {
            foreach (var category in new[] { AbilityMetaCategory.Part1Modular, AbilityMetaCategory.Part1Rulebook })
                if (!info.metaCategories.Contains(category)) info.metaCategories.Add(category);
            return info;
        }

        public static StatIconInfo SetPixelIcon(this StatIconInfo info, Texture2D icon)
        {
            info.pixelIconGraphic = icon;
            return info;
        }

        public static CardInfo SetStatIcon(this CardInfo info, SpecialStatIcon statIcon)
        {
            info.specialStatIcon = statIcon;
            return info;
        }

        public static CardInfo SetExtendedProperty(this CardInfo info, string propertyName, object value)
        {
            extendedProperties.GetOrCreateValue(info)[propertyName] = value?.ToString();
            return info;
        }

        public static string GetExtendedProperty(this CardInfo info, string propertyName)
            => extendedProperties.TryGetValue(info, out var properties) && properties.TryGetValue(propertyName, out string value) ? value : null;

        public static bool NotDead(this PlayableCard card) => card != null && !card.Dead;
    }
}

namespace InscryptionAPI.Ascension
{
    public static class ChallengeManager
    {
        public class FullChallenge
        {
            public AscensionChallengeInfo Challenge { get; internal set; }
            public int UnlockLevel { get; internal set; }
            public Func<List<AscensionChallenge>> IncompatibleChallengesGetter { get; private set; } = () => new List<AscensionChallenge>();

            public FullChallenge SetIncompatibleChallengeGetterStatic(params AscensionChallenge[] challenges)
            {
                IncompatibleChallengesGetter = () => challenges.ToList();
                return this;
            }
        }

        public static List<FullChallenge> AllChallenges { get; } = new List<FullChallenge>();

        public static FullChallenge Add(string pluginGuid, string title, string description, int pointValue, Texture2D iconTexture,
            Texture2D activatedTexture = null, int unlockLevel = 0)
        {
            AscensionChallengeInfo info = ScriptableObject.CreateInstance<AscensionChallengeInfo>();
            info.challengeType = Guid.GuidManager.GetEnumValue<AscensionChallenge>(pluginGuid, title);
            info.title = title;
            info.description = description;
            info.pointValue = pointValue;
            info.iconSprite = iconTexture;
            info.activatedSprite = activatedTexture;
            var full = new FullChallenge { Challenge = info, UnlockLevel = unlockLevel };
            AllChallenges.Add(full);
            return full;
        }
    }
}

namespace InscryptionAPI.Localizing
{
    public static class LocalizationManager
    {
        public class CustomTranslation
        {
            public string PluginGUID, ID, EnglishString, TranslatedString;
            public Language Language;
        }

        public static List<CustomTranslation> CustomTranslations { get; } = new List<CustomTranslation>();

        public static void Translate(string pluginGUID, string id, string englishString, string translatedString, Language language)
            => CustomTranslations.Add(new CustomTranslation { PluginGUID = pluginGUID, ID = id, EnglishString = englishString, TranslatedString = translatedString, Language = language });

        /// <summary>The text registered for that English line and language, or null when none was.</summary>
        public static string Localize(string englishString, Language language)
            => CustomTranslations.LastOrDefault(t => t.Language == language && t.EnglishString == englishString)?.TranslatedString;
    }
}

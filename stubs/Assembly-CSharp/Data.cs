// Stand-in for the game's data classes (cards, sigils, stat icons, runs and saves): only the
// members the mods call, with the plainest working behaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum Language { English, ChineseSimplified }

namespace DiskCardGame
{
    /// <summary>
    /// Far fewer sigils than the game's enum, so NUM_ABILITIES and any value worked out from it are
    /// much smaller here than in the game.
    /// </summary>
    public enum Ability { None = 0, Reach = 1, Submerge = 2, MadeOfStone = 3, SubmergeSquid = 4, NUM_ABILITIES = 5 }
    public enum SpecialTriggeredAbility { None = 0, NUM_ABILITIES = 1 }
    public enum SpecialStatIcon { None = 0, NUM_ICONS = 1 }
    public enum Trait { None = 0, Terrain = 1, Stinky = 2, Pelt = 3 }
    public enum Tribe { None = 0, NUM_TRIBES = 1 }
    public enum AbilityMetaCategory { Part1Rulebook = 0, Part1Modular = 1 }
    public enum CardMetaCategory { ChoiceNode = 0, Rare = 1 }
    public enum CardTemple { Nature = 0 }
    /// <summary>
    /// Only one real challenge is defined, unlike the game's long list, so NUM_CHALLENGES is much
    /// smaller here too.
    /// </summary>
    public enum AscensionChallenge { None = 0, GrizzlyMode = 1, NUM_CHALLENGES = 2 }
    public enum Achievement { None = 0 }
    public enum GameState { Map = 0, CardBattle = 1 }

    public class CardModificationInfo
    {
        public List<Ability> abilities = new List<Ability>();
        public List<Ability> negateAbilities = new List<Ability>();
        public int attackAdjustment, healthAdjustment;
        public int bloodCostAdjustment, bonesCostAdjustment, energyCostAdjustment;
        public string singletonId;
        public bool nonCopyable, fromTotem;

        public CardModificationInfo() { }
        public CardModificationInfo(Ability ability) => abilities.Add(ability);
        public CardModificationInfo(int attackAdjustment, int healthAdjustment)
        {
            this.attackAdjustment = attackAdjustment;
            this.healthAdjustment = healthAdjustment;
        }

        public object Clone()
        {
            var copy = (CardModificationInfo)MemberwiseClone();
            copy.abilities = new List<Ability>(abilities);
            copy.negateAbilities = new List<Ability>(negateAbilities);
            return copy;
        }
    }

    public class IceCubeParams
    {
        public CardInfo creatureWithin;
    }

    public class CardInfo : ScriptableObject
    {
        public string displayedName;
        public int baseAttack, baseHealth;
        public int cost, bonesCost, energyCost;
        public List<Ability> abilities = new List<Ability>();
        public List<SpecialTriggeredAbility> specialAbilities = new List<SpecialTriggeredAbility>();
        public SpecialStatIcon specialStatIcon;
        public List<Trait> traits = new List<Trait>();
        public List<Tribe> tribes = new List<Tribe>();
        public List<CardMetaCategory> metaCategories = new List<CardMetaCategory>();
        public CardTemple temple;
        public IceCubeParams iceCubeParams;
        public List<CardModificationInfo> Mods { get; set; } = new List<CardModificationInfo>();

        public int Attack => baseAttack + Mods.Sum(m => m.attackAdjustment);
        public int Health => baseHealth + Mods.Sum(m => m.healthAdjustment);
        public int BloodCost => Math.Max(0, cost + Mods.Sum(m => m.bloodCostAdjustment));
        public int BonesCost => Math.Max(0, bonesCost + Mods.Sum(m => m.bonesCostAdjustment));
        public int EnergyCost => Math.Max(0, energyCost + Mods.Sum(m => m.energyCostAdjustment));
        public SpecialStatIcon SpecialStatIcon => specialStatIcon;

        public List<Ability> Abilities => AbilitiesWith(Mods);

        internal List<Ability> AbilitiesWith(IEnumerable<CardModificationInfo> mods)
        {
            var all = abilities.Concat(mods.SelectMany(m => m.abilities)).ToList();
            var negated = mods.SelectMany(m => m.negateAbilities).ToList();
            return all.Where(a => !negated.Contains(a)).ToList();
        }

        public bool HasAbility(Ability ability) => Abilities.Contains(ability);
        public bool HasTrait(Trait trait) => traits.Contains(trait);

        public object Clone()
        {
            var copy = (CardInfo)MemberwiseClone();
            copy.abilities = new List<Ability>(abilities);
            copy.specialAbilities = new List<SpecialTriggeredAbility>(specialAbilities);
            copy.traits = new List<Trait>(traits);
            copy.tribes = new List<Tribe>(tribes);
            copy.metaCategories = new List<CardMetaCategory>(metaCategories);
            copy.Mods = Mods.Select(m => (CardModificationInfo)m.Clone()).ToList();
            return copy;
        }
    }

    public class AbilityInfo : ScriptableObject
    {
        public Ability ability;
        public string rulebookName, rulebookDescription;
        public bool canStack, passive, activated, opponentUsable;
        public int powerLevel;
        public Texture pixelIcon;
        public List<AbilityMetaCategory> metaCategories = new List<AbilityMetaCategory>();
    }

    /// <summary>The game's sigil tables: each sigil's info and the behaviour a card carrying it gets.</summary>
    public static class AbilitiesUtil
    {
        public static List<AbilityInfo> AllData { get; } = new List<AbilityInfo>();
        public static Dictionary<Ability, Type> BehaviourTypes { get; } = new Dictionary<Ability, Type>();
        public static Dictionary<SpecialTriggeredAbility, Type> SpecialBehaviourTypes { get; } = new Dictionary<SpecialTriggeredAbility, Type>();
        public static AbilityInfo GetInfo(Ability ability) => AllData.Find(a => a.ability == ability);
    }

    public class StatIconInfo : ScriptableObject
    {
        public static List<StatIconInfo> AllIconInfo { get; } = new List<StatIconInfo>();
        public static Dictionary<SpecialStatIcon, Type> BehaviourTypes { get; } = new Dictionary<SpecialStatIcon, Type>();

        public SpecialStatIcon iconType;
        public string rulebookName, rulebookDescription;
        public Texture iconGraphic, pixelIconGraphic;
        public List<AbilityMetaCategory> metaCategories = new List<AbilityMetaCategory>();
        public bool appliesToAttack, appliesToHealth;

        public static StatIconInfo GetIconInfo(SpecialStatIcon icon) => AllIconInfo.Find(i => i.iconType == icon);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IconAppliesToAttack(SpecialStatIcon icon) => GetIconInfo(icon).appliesToAttack;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IconAppliesToHealth(SpecialStatIcon icon) => GetIconInfo(icon).appliesToHealth;
    }

    public static class CardLoader
    {
        /// <summary>Every card the game knows; the API replacement fills it.</summary>
        public static List<CardInfo> AllData { get; set; } = new List<CardInfo>();

        public static CardInfo GetCardByName(string name)
        {
            var card = AllData.Find(c => c.name == name);
            return card == null ? null : (CardInfo)card.Clone();
        }

        public static List<CardInfo> GetUnlockedCards(CardMetaCategory category, CardTemple temple)
            => AllData.FindAll(c => c.metaCategories.Contains(category) && c.temple == temple);
    }

    public static class SeededRandom
    {
        public static int Range(int min, int max, int seed) => new System.Random(seed).Next(min, max);
    }

    public class DeckInfo
    {
        public List<CardInfo> Cards { get; } = new List<CardInfo>();
        public void ModifyCard(CardInfo card, CardModificationInfo mod) => card.Mods.Add(mod);
    }

    public class RegionData
    {
        public List<CardInfo> terrainCards = new List<CardInfo>();
    }

    public class RunState
    {
        public static RunState Run { get; set; }
        public DeckInfo playerDeck = new DeckInfo();
        public int regionTier;

        private List<RegionData> regions;

        public List<RegionData> CurrentMapRegions
        {
            get => regions;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => regions = value;
        }

        public static RegionData CurrentMapRegion
            => Run?.regions != null && Run.regionTier < Run.regions.Count ? Run.regions[Run.regionTier] : null;
    }

    public class AscensionSaveData
    {
        public static AscensionSaveData Data { get; set; }
        public List<AscensionChallenge> activeChallenges = new List<AscensionChallenge>();
        public bool ChallengeIsActive(AscensionChallenge challenge) => activeChallenges.Contains(challenge);
    }

    public class EncounterData { }
}

namespace DiskCardGame
{
    public class AscensionChallengeInfo : ScriptableObject
    {
        public AscensionChallenge challengeType;
        public string title, description;
        public int pointValue;
        public Texture iconSprite, activatedSprite;
    }
}

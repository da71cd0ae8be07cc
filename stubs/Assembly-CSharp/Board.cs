// Stand-in for the game's cards on the table, the board, combat, the scales, turns and the hand:
// only the members the mods call, each doing the plainest thing the game does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace DiskCardGame
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance { get; set; }
        protected Singleton() => Instance = this as T;
    }

    public class CardAnimationController
    {
        /// <summary>
        /// Empty in this stub, whereas the game plays the card's negation animation.
        /// </summary>
        public void StrongNegationEffect() { }
    }

    public class CardRenderInfo
    {
        public List<Ability> flippedAbilityIcons = new List<Ability>();
    }

    public class CardStatsLayer
    {
        public Color emissionColor;
        public void SetEmissionColor(Color color) => emissionColor = color;
    }

    public class Card : MonoBehaviour
    {
        public CardInfo Info { get; private set; }
        public CardRenderInfo RenderInfo { get; } = new CardRenderInfo();
        public CardAnimationController Anim { get; } = new CardAnimationController();
        public CardStatsLayer StatsLayer { get; } = new CardStatsLayer();
        public bool FaceDown { get; private set; }

        public virtual void SetInfo(CardInfo info)
        {
            Info = info;
            name = info.name;
        }

        public void SetFaceDown(bool faceDown) => FaceDown = faceDown;
        /// <summary>
        /// Does nothing here, while the game redraws the card's face.
        /// </summary>
        public void RenderCard() { }
    }

    public class PlayableCard : Card
    {
        public CardSlot Slot { get; set; }
        public CardSlot QueuedSlot { get; set; }
        public bool OpponentCard { get; set; }
        public bool Dead { get; private set; }
        public int damageTaken;
        public List<CardModificationInfo> TemporaryMods { get; } = new List<CardModificationInfo>();

        public bool OnBoard => Slot != null && !Dead;

        public int Attack
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                int attack = Info.Attack + TemporaryMods.Sum(m => m.attackAdjustment);
                var variable = GetComponent<VariableStatBehaviour>();
                if (variable != null && StatIconInfo.IconAppliesToAttack(Info.SpecialStatIcon)) attack += variable.GetStatValues()[0];
                return Math.Max(0, attack);
            }
        }

        public int MaxHealth => Info.Health + TemporaryMods.Sum(m => m.healthAdjustment);
        public int Health => MaxHealth - damageTaken;

        public List<Ability> Abilities => Info.AbilitiesWith(Info.Mods.Concat(TemporaryMods));
        public bool HasAbility(Ability ability) => Abilities.Contains(ability);
        public bool HasTrait(Trait trait) => Info.HasTrait(trait);

        public override void SetInfo(CardInfo info)
        {
            base.SetInfo(info);
            AddBehaviours();
        }

        /// <summary>Gives the card a behaviour for each sigil, special ability and stat icon it carries.</summary>
        private void AddBehaviours()
        {
            var types = Abilities.Where(AbilitiesUtil.BehaviourTypes.ContainsKey).Select(a => AbilitiesUtil.BehaviourTypes[a])
                .Concat(Info.specialAbilities.Where(AbilitiesUtil.SpecialBehaviourTypes.ContainsKey).Select(a => AbilitiesUtil.SpecialBehaviourTypes[a]));
            if (StatIconInfo.BehaviourTypes.TryGetValue(Info.SpecialStatIcon, out Type statType)) types = types.Append(statType);
            foreach (Type type in types.ToList())
                if (gameObject.GetComponents<Component>().All(c => c.GetType() != type)) gameObject.AddComponent(type);
        }

        public void AddTemporaryMod(CardModificationInfo mod)
        {
            TemporaryMods.Add(mod);
            AddBehaviours();
        }

        public void OnStatsChanged() { }
        public void UpdateFaceUpOnBoardEffects() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanAttackDirectly(CardSlot opposingSlot) => false;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<CardSlot> GetOpposingSlots() => Slot?.opposingSlot == null ? new List<CardSlot>() : new List<CardSlot> { Slot.opposingSlot };

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerator TakeDamage(int damage, PlayableCard attacker)
        {
            if (Dead) yield break;
            damageTaken += damage;
            yield return GlobalTriggerHandler.Trigger(new[] { this }, r => r.RespondsToTakeDamage(attacker), r => r.OnTakeDamage(attacker));
            if (Health <= 0) yield return Die(false, attacker);
        }

        public IEnumerator Sacrifice()
        {
            yield return GlobalTriggerHandler.Trigger(new[] { this }, r => r.RespondsToSacrifice(), r => r.OnSacrifice());
            yield return Die(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerator Die(bool wasSacrifice, PlayableCard killer = null, bool playSound = true)
        {
            if (Dead) yield break;
            Dead = true;
            CardSlot deathSlot = Slot;
            yield return GlobalTriggerHandler.Trigger(new[] { this }, r => r.RespondsToDie(wasSacrifice, killer), r => r.OnDie(wasSacrifice, killer));
            if (deathSlot != null && deathSlot.Card == this) deathSlot.Card = null;
            Singleton<TurnManager>.Instance?.Opponent.Queue.Remove(this);
            bool fromCombat = !wasSacrifice;
            yield return GlobalTriggerHandler.Trigger(GlobalTriggerHandler.CardsOnBoard.Where(c => c != this),
                r => r.RespondsToOtherCardDie(this, deathSlot, fromCombat, killer), r => r.OnOtherCardDie(this, deathSlot, fromCombat, killer));
        }

        /// <summary>The player uses an activated sigil of this card.</summary>
        public IEnumerator ActivateAbility(Ability ability)
        {
            yield return GlobalTriggerHandler.Trigger(new[] { this }, r => r.RespondsToActivatedAbility(ability), r => r.OnActivatedAbility());
        }
    }

    public class CardSlot : MonoBehaviour
    {
        public int Index { get; internal set; }
        public bool IsPlayerSlot { get; internal set; }
        public PlayableCard Card { get; set; }
        public CardSlot opposingSlot;

        public CardSlot GetAdjacent(bool adjacentOnLeft) => Singleton<BoardManager>.Instance.GetAdjacent(this, adjacentOnLeft);
        public IEnumerator AssignCardToSlot(PlayableCard card, float transitionDuration = 0.1f) => Singleton<BoardManager>.Instance.AssignCardToSlot(card, this, transitionDuration);
    }

    public static class CardSpawner
    {
        public static PlayableCard SpawnPlayableCard(CardInfo info)
        {
            var card = new GameObject(info.name).AddComponent<PlayableCard>();
            card.SetInfo(info);
            return card;
        }
    }

    public enum CursorType { Default, Target }

    public class BoardManager : Singleton<BoardManager>
    {
        private readonly List<CardSlot> playerSlots = new List<CardSlot>();
        private readonly List<CardSlot> opponentSlots = new List<CardSlot>();

        // The sacrifice state that activated blood sigils drive.
        private bool cancelledPlacementWithInput;
        private List<CardSlot> currentValidSlots;
        private PlayableCard currentSacrificeDemandingCard;
        public bool CancelledSacrifice;
        public List<CardInfo> LastSacrificesInfo = new List<CardInfo>();
        private List<CardSlot> currentSacrifices = new List<CardSlot>();
        private View defaultView = View.Board;
        private int sacrificeMarkersShown;

        /// <summary>Stands in for the player's click: picks one of the valid slots (the first by default).</summary>
        public Func<List<CardSlot>, CardSlot> TargetChooser { get; set; } = valid => valid.FirstOrDefault();

        public BoardManager()
        {
            for (int i = 0; i < 4; i++)
            {
                var player = new GameObject("PlayerSlot" + i).AddComponent<CardSlot>();
                var opponent = new GameObject("OpponentSlot" + i).AddComponent<CardSlot>();
                player.Index = opponent.Index = i;
                player.IsPlayerSlot = true;
                player.opposingSlot = opponent;
                opponent.opposingSlot = player;
                playerSlots.Add(player);
                opponentSlots.Add(opponent);
            }
        }

        public List<CardSlot> PlayerSlotsCopy => new List<CardSlot>(playerSlots);
        public List<CardSlot> OpponentSlotsCopy => new List<CardSlot>(opponentSlots);
        public List<CardSlot> AllSlotsCopy => playerSlots.Concat(opponentSlots).ToList();

        public CardSlot GetAdjacent(CardSlot slot, bool adjacentOnLeft)
        {
            List<CardSlot> row = slot.IsPlayerSlot ? playerSlots : opponentSlots;
            int index = slot.Index + (adjacentOnLeft ? -1 : 1);
            return index >= 0 && index < row.Count ? row[index] : null;
        }

        public PlayableCard GetCardQueuedForSlot(CardSlot slot)
            => Singleton<TurnManager>.Instance?.Opponent.Queue.Find(c => c.QueuedSlot == slot);

        public IEnumerator CreateCardInSlot(CardInfo info, CardSlot slot, float transitionLength = 0.1f, bool resolveTriggers = true)
        {
            PlayableCard card = CardSpawner.SpawnPlayableCard(info);
            card.OpponentCard = !slot.IsPlayerSlot;
            yield return AssignCardToSlot(card, slot, transitionLength, null, resolveTriggers);
            if (resolveTriggers) yield return GlobalTriggerHandler.Trigger(new[] { card }, r => r.RespondsToResolveOnBoard(), r => r.OnResolveOnBoard());
        }

        public IEnumerator AssignCardToSlot(PlayableCard card, CardSlot slot, float transitionDuration = 0.1f, Action tweenCompleteCallback = null, bool resolveTriggers = true)
        {
            if (card.Slot != null && card.Slot.Card == card) card.Slot.Card = null;
            slot.Card = card;
            card.Slot = slot;
            tweenCompleteCallback?.Invoke();
            if (resolveTriggers)
                yield return GlobalTriggerHandler.Trigger(GlobalTriggerHandler.CardsOnBoard, r => r.RespondsToOtherCardAssignedToSlot(card), r => r.OnOtherCardAssignedToSlot(card));
        }

        public IEnumerator ChooseTarget(List<CardSlot> allTargets, List<CardSlot> validTargets, Action<CardSlot> targetSelectedCallback,
            Action<CardSlot> invalidTargetCallback, Action<CardSlot> slotCursorEnterCallback, Func<bool> cancelCondition, CursorType cursor = CursorType.Target)
        {
            if (cancelCondition != null && cancelCondition()) yield break;
            // No cursor or input: TargetChooser stands in for the player's click, and allTargets
            // and invalidTargetCallback go unused. The cancel condition is checked only once, at
            // the start, whereas the game keeps checking it while it waits.
            CardSlot chosen = TargetChooser(validTargets);
            if (chosen == null) yield break;
            slotCursorEnterCallback?.Invoke(chosen);
            targetSelectedCallback?.Invoke(chosen);
        }

        private void SetQueueSlotsEnabled(bool enabled) { }
        private object SetSacrificeMarkersShown(int required) => sacrificeMarkersShown = required;
        private void SetSacrificeMarkersValue(int value) { }
        private void HideSacrificeMarkers() => sacrificeMarkersShown = 0;
        private int GetValueOfSacrifices(List<CardSlot> sacrifices) => sacrifices.Count(s => s.Card != null);
    }

    public class CombatPhaseManager : Singleton<CombatPhaseManager>
    {
        public int DamageDealtThisPhase { get; set; }

        private IEnumerator ShowCardBlocked(PlayableCard card)
        {
            card.Anim.StrongNegationEffect();
            yield break;
        }

        private IEnumerator PreOverkillDamage(PlayableCard queuedCard) { yield break; }
        private IEnumerator PostOverkillDamage(PlayableCard queuedCard) { yield break; }
        private void VisualizeClearSniperAbility() { }

        /// <summary>The attack of each card of the attacking side on each slot it opposes.</summary>
        public IEnumerator SlotAttackSlots(bool playerIsAttacker)
        {
            var board = Singleton<BoardManager>.Instance;
            foreach (CardSlot slot in playerIsAttacker ? board.PlayerSlotsCopy : board.OpponentSlotsCopy)
                if (slot.Card != null)
                    foreach (CardSlot opposing in slot.Card.GetOpposingSlots())
                        yield return SlotAttackSlot(slot, opposing);
        }

        public IEnumerator SlotAttackSlot(CardSlot attackingSlot, CardSlot opposingSlot, float waitAfter = 0f)
        {
            PlayableCard attacker = attackingSlot.Card;
            if (attacker == null || attacker.Attack <= 0) yield break;
            int damage = attacker.Attack;
            if (opposingSlot.Card == null || attacker.CanAttackDirectly(opposingSlot))
            {
                DamageDealtThisPhase += damage;
                yield return Singleton<LifeManager>.Instance.ShowDamageSequence(damage, damage, !attackingSlot.IsPlayerSlot);
            }
            else
            {
                PlayableCard target = opposingSlot.Card;
                int healthBefore = target.Health;
                yield return target.TakeDamage(damage, attacker);
                if (!target.Dead && target.Health == healthBefore) yield return ShowCardBlocked(target);
                else yield return GlobalTriggerHandler.Trigger(new[] { attacker }, r => r.RespondsToDealDamage(damage, target), r => r.OnDealDamage(damage, target));
            }
        }
    }

    public class CombatPhaseManager3D : CombatPhaseManager
    {
        private GameObject weightPrefab = new GameObject("Weight");
    }

    public static class AchievementManager
    {
        public static List<Achievement> Unlocked { get; } = new List<Achievement>();
        public static void Unlock(Achievement achievement) => Unlocked.Add(achievement);
    }

    public class LifeManager : Singleton<LifeManager>
    {
        public int PlayerDamage { get; private set; }
        public int OpponentDamage { get; private set; }

        /// <summary>Positive when the scales lean to the player's win.</summary>
        public int Balance => OpponentDamage - PlayerDamage;

        /// <summary>
        /// Only adds to the tally; numWeights, the waits, the weight prefab and the view change
        /// that the game animates are all ignored.
        /// </summary>
        public IEnumerator ShowDamageSequence(int damage, int numWeights, bool toPlayer, float waitAfter = 0.125f,
            GameObject alternateWeightPrefab = null, float waitBeforeCalcDamage = 0f, bool changeView = true)
        {
            if (toPlayer) PlayerDamage += damage;
            else OpponentDamage += damage;
            yield break;
        }
    }

    public class Opponent
    {
        public List<PlayableCard> Queue { get; } = new List<PlayableCard>();
        public List<CardSlot> QueuedSlots => Queue.Select(c => c.QueuedSlot).ToList();

        public IEnumerator QueueCard(CardInfo cardInfo, CardSlot slot, bool doTween = true, bool playSound = true, bool setStartPosition = true)
        {
            // No tween, sound or start position; the card is only created and put into the queue,
            // whatever the flags say.
            PlayableCard card = CardSpawner.SpawnPlayableCard(cardInfo);
            card.OpponentCard = true;
            card.QueuedSlot = slot;
            Queue.Add(card);
            yield break;
        }
    }

    public class TurnManager : Singleton<TurnManager>
    {
        public int TurnNumber { get; set; }
        public Opponent Opponent { get; } = new Opponent();
        private bool gameEnded;

        public bool GameEnded
        {
            get => gameEnded;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => gameEnded = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerator StartGame(EncounterData encounterData = null)
        {
            GameEnded = false;
            TurnNumber = 0;
            yield break;
        }

        /// <summary>The start of a side's turn: the turn count goes up on the player's, then upkeep runs.</summary>
        public IEnumerator DoUpkeepPhase(bool playerUpkeep)
        {
            if (playerUpkeep) TurnNumber++;
            yield return GlobalTriggerHandler.Trigger(GlobalTriggerHandler.CardsOnBoard, r => r.RespondsToUpkeep(playerUpkeep), r => r.OnUpkeep(playerUpkeep));
        }

        public IEnumerator DoTurnEnd(bool playerTurnEnd)
        {
            yield return GlobalTriggerHandler.Trigger(GlobalTriggerHandler.CardsOnBoard, r => r.RespondsToTurnEnd(playerTurnEnd), r => r.OnTurnEnd(playerTurnEnd));
        }
    }

    public class GameFlowManager : Singleton<GameFlowManager>
    {
        public GameState CurrentGameState { get; set; } = GameState.CardBattle;
    }

    public class PlayerHand : Singleton<PlayerHand>
    {
        public List<PlayableCard> CardsInHand { get; } = new List<PlayableCard>();

        public IEnumerator AddCardToHand(PlayableCard card, Vector3 spawnOffset, float onDrawnTriggerDelay = 0f)
        {
            CardsInHand.Add(card);
            yield break;
        }
    }
}

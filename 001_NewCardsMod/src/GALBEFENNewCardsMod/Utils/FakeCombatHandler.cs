/*
 * Runs one attack from one slot outside the combat phase, as the game's own slot attack does: the
 * card in each opposing slot takes the hit, or the damage goes onto the scales when the slot is
 * empty or the attacker can attack directly. The non-public combat steps come through CombatBridge.
 */
using System.Collections;
using System.Collections.Generic;
using DiskCardGame;
using UnityEngine;

namespace GALBEFENNewCardsMod.Utils.FakeCombatHandler;

public class FakeCombatThing
{
    /// <summary>Direct damage this fake combat has put onto the scales.</summary>
    public int DamageDealtThisPhase { get; private set; }

    /// <summary>
    /// opposingSlots null attacks the slots the attacker opposes, weightPrefab null uses the combat
    /// manager's weight, and damageOverride -1 hits with the attacker's own attack.
    /// </summary>
    public IEnumerator FakeCombat(bool playerIsAttacker, List<CardSlot> opposingSlots, CardSlot attackingSlot, GameObject weightPrefab, int damageOverride)
    {
        PlayableCard attacker = attackingSlot?.Card;
        if (attacker == null) yield break;
        if (weightPrefab == null) weightPrefab = CombatBridge.GetWeightPrefab();
        foreach (CardSlot opposingSlot in opposingSlots ?? attacker.GetOpposingSlots())
        {
            if (attacker.Dead || attackingSlot.Card != attacker) yield break;
            int damage = damageOverride >= 0 ? damageOverride : attacker.Attack;
            if (damage <= 0) continue;
            if (opposingSlot.Card == null || attacker.CanAttackDirectly(opposingSlot))
            {
                DamageDealtThisPhase += damage;
                yield return Singleton<LifeManager>.Instance.ShowDamageSequence(damage, damage, !playerIsAttacker, 0.125f, weightPrefab);
                continue;
            }
            PlayableCard target = opposingSlot.Card;
            PlayableCard queuedCard = Singleton<BoardManager>.Instance.GetCardQueuedForSlot(opposingSlot);
            if (queuedCard != null) yield return CombatBridge.PreOverkillDamage(queuedCard);
            int healthBefore = target.Health;
            yield return target.TakeDamage(damage, attacker);
            if (!target.Dead && target.Health == healthBefore) yield return CombatBridge.ShowCardBlocked(target);
            else
                foreach (TriggerReceiver receiver in attacker.GetComponents<TriggerReceiver>())
                    if (receiver.RespondsToDealDamage(damage, target)) yield return receiver.OnDealDamage(damage, target);
            if (queuedCard != null) yield return CombatBridge.PostOverkillDamage(queuedCard);
        }
    }
}

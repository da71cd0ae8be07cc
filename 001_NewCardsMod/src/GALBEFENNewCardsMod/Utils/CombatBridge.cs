/*
 * Gives the add-on access to non-public combat members of the game by resolving them once through
 * reflection and wrapping each in a public static call. The static constructor fills the cached
 * handles before any wrapper runs, and each wrapper then checks its handle and does nothing,
 * returns null or ends early when the member was not found. Instance calls target the current
 * CombatPhaseManager singleton, and the three coroutine wrappers hand back the game's own
 * enumerator so callers can yield on it.
 */
using System;
using System.Collections;
using System.Reflection;
using HarmonyLib;
using DiskCardGame;
using UnityEngine;
using InscryptionAPI.Guid;

namespace GALBEFENNewCardsMod.Utils;

internal static class CombatBridge
{
    private static MethodInfo _unlockAchievement;
    private static FieldInfo _weightPrefabField;
    private static MethodInfo _showCardBlocked;
    private static MethodInfo _preOverkillDamage;
    private static MethodInfo _postOverkillDamage;
    private static MethodInfo _visualizeClearSniper;

    /// <summary>
    /// Runs once, before the first use of the class, so every wrapper sees handles that are already
    /// resolved or left null.
    /// </summary>
    static CombatBridge()
    {
        Type tCmp  = typeof(CombatPhaseManager);
        Type tAchM = Type.GetType("DiskCardGame.AchievementManager, Assembly-CSharp");
        if (tAchM != null)
        {
            _unlockAchievement = AccessTools.Method(tAchM, "Unlock",
                new Type[] { typeof(Achievement) });
        }
        Type tCmp3D = Type.GetType("DiskCardGame.CombatPhaseManager3D, Assembly-CSharp");
        if (tCmp3D != null)
        {
            _weightPrefabField = AccessTools.Field(tCmp3D, "weightPrefab");
        }

        _unlockAchievement = AccessTools.Method(tAchM, "Unlock", new Type[] { typeof(Achievement) });
        _weightPrefabField = AccessTools.Field(typeof(CombatPhaseManager3D), "weightPrefab");
        _showCardBlocked      = AccessTools.Method(tCmp, "ShowCardBlocked",      new Type[] { typeof(PlayableCard) });
        _preOverkillDamage    = AccessTools.Method(tCmp, "PreOverkillDamage",    new Type[] { typeof(PlayableCard) });
        _postOverkillDamage   = AccessTools.Method(tCmp, "PostOverkillDamage",   new Type[] { typeof(PlayableCard) });
        _visualizeClearSniper = AccessTools.Method(tCmp, "VisualizeClearSniperAbility", Type.EmptyTypes);
    }

    /// <summary>
    /// Invokes with a null target, so the resolved Unlock is called as a static method; when the
    /// handle is unresolved, only a warning is logged.
    /// </summary>
    public static void UnlockAchievement(Achievement achievement)
    {
        if (_unlockAchievement != null)
            _unlockAchievement.Invoke(null, new object[] { achievement });
        else
            UnityEngine.Debug.LogWarning("[CombatBridge] UnlockAchievement 方法未找到");
    }

    public static GameObject GetWeightPrefab()
    {
        // The as-cast yields null when the active combat manager is not the 3D variant, and in
        // that case null is returned instead of reading the field.
        var mgr = Singleton<CombatPhaseManager>.Instance as CombatPhaseManager3D;
        if (mgr == null || _weightPrefabField == null) return null;
        return _weightPrefabField.GetValue(mgr) as GameObject;
    }

    /// <summary>
    /// Because this is an iterator, nothing runs when it is called; the handle check and the invoke
    /// happen on the first MoveNext, against whatever singleton is current at that moment.
    /// </summary>
    public static IEnumerator ShowCardBlocked(PlayableCard card)
    {
        if (_showCardBlocked == null) yield break;
        yield return _showCardBlocked.Invoke(Singleton<CombatPhaseManager>.Instance, new object[] { card }) as IEnumerator;
    }

    public static IEnumerator PreOverkillDamage(PlayableCard queuedCard)
    {
        if (_preOverkillDamage == null) yield break;
        yield return _preOverkillDamage.Invoke(Singleton<CombatPhaseManager>.Instance, new object[] { queuedCard }) as IEnumerator;
    }

    public static IEnumerator PostOverkillDamage(PlayableCard queuedCard)
    {
        if (_postOverkillDamage == null) yield break;
        yield return _postOverkillDamage.Invoke(Singleton<CombatPhaseManager>.Instance, new object[] { queuedCard }) as IEnumerator;
    }

    public static void VisualizeClearSniperAbility()
    {
        if (_visualizeClearSniper != null)
            _visualizeClearSniper.Invoke(Singleton<CombatPhaseManager>.Instance, null);
    }
}

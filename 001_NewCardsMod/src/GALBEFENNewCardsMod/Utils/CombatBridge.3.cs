/*
 * Looks up hidden game members once by reflection and caches them in static fields, then exposes
 * thin wrappers that call them. Each wrapper checks its cached member first, so a failed lookup
 * gives a no-op, a warning or a null result instead of an exception. The coroutine wrappers call
 * the hidden method on the current CombatPhaseManager.Instance and yield the enumerator it
 * returns, so callers must run them inside a Unity coroutine to get the game's timing.
 */
using System;
using System.Collections;
using System.Reflection;
using DiskCardGame;
using HarmonyLib;
using UnityEngine;

namespace GALBEFENNewCardsMod.Utils;

internal static class CombatBridge
{
    /// <summary>
    /// Cached reflection handles, each left null when its lookup finds nothing, which every wrapper
    /// below checks before use.
    /// </summary>
    private static MethodInfo _unlockAchievement;
    private static FieldInfo _weightPrefabField;
    private static MethodInfo _showCardBlocked;
    private static MethodInfo _preOverkillDamage;
    private static MethodInfo _postOverkillDamage;
    private static MethodInfo _visualizeClearSniper;

    /// <summary>
    /// Runs once before the first use of any member, so every lookup happens before any wrapper is
    /// called.
    /// </summary>
    static CombatBridge()
    {
        Type cpmType = typeof(CombatPhaseManager);

        // AchievementManager（DiskCardGame）
        Type achievementManagerType = Type.GetType("DiskCardGame.AchievementManager, Assembly-CSharp");
        // Type.GetType returns null when the name does not resolve, so the lookup only runs when
        // the type was found.
        if (achievementManagerType != null)
        {
            _unlockAchievement = AccessTools.Method(achievementManagerType, "Unlock", new[] { typeof(Achievement) });
        }

        // CombatPhaseManager3D.weightPrefab（DiskCardGame - 3D 版）
        Type cpm3DType = Type.GetType("DiskCardGame.CombatPhaseManager3D, Assembly-CSharp");
        if (cpm3DType != null)
        {
            _weightPrefabField = AccessTools.Field(cpm3DType, "weightPrefab");
        }

        // AchievementManager.Unlock（DiskCardGame）
        _unlockAchievement = AccessTools.Method(achievementManagerType, "Unlock", new[] { typeof(Achievement) });

        // CombatPhaseManager3D.weightPrefab
        _weightPrefabField = AccessTools.Field(typeof(CombatPhaseManager3D), "weightPrefab");

        // CombatPhaseManager 非公开方法（同程序集）
        _showCardBlocked = AccessTools.Method(cpmType, "ShowCardBlocked", new[] { typeof(PlayableCard) });
        _preOverkillDamage = AccessTools.Method(cpmType, "PreOverkillDamage", new[] { typeof(PlayableCard) });
        _postOverkillDamage = AccessTools.Method(cpmType, "PostOverkillDamage", new[] { typeof(PlayableCard) });
        _visualizeClearSniper = AccessTools.Method(cpmType, "VisualizeClearSniperAbility", Type.EmptyTypes);
    }

    public static void UnlockAchievement(Achievement achievement)
    {
        // The call passes a null target, so Unlock is invoked as a static method.
        if (_unlockAchievement != null)
            _unlockAchievement.Invoke(null, new object[] { achievement });
        else
            Debug.LogWarning("[CombatBridge] UnlockAchievement 方法未找到");
    }

    public static GameObject GetWeightPrefab()
    {
        // The field belongs to the 3D subclass, so any other kind of combat manager gives null
        // here.
        CombatPhaseManager3D cpm = CombatPhaseManager.Instance as CombatPhaseManager3D;
        if (cpm == null || _weightPrefabField == null) return null;
        return _weightPrefabField.GetValue(cpm) as GameObject;
    }

    public static IEnumerator ShowCardBlocked(PlayableCard card)
    {
        if (_showCardBlocked == null) yield break;
        // Yielding the returned enumerator makes Unity run the game's coroutine to completion
        // before this one resumes.
        yield return _showCardBlocked.Invoke(CombatPhaseManager.Instance, new object[] { card }) as IEnumerator;
    }

    public static IEnumerator PreOverkillDamage(PlayableCard queuedCard)
    {
        if (_preOverkillDamage == null) yield break;
        yield return _preOverkillDamage.Invoke(CombatPhaseManager.Instance, new object[] { queuedCard }) as IEnumerator;
    }

    public static IEnumerator PostOverkillDamage(PlayableCard queuedCard)
    {
        if (_postOverkillDamage == null) yield break;
        yield return _postOverkillDamage.Invoke(CombatPhaseManager.Instance, new object[] { queuedCard }) as IEnumerator;
    }

    public static void VisualizeClearSniperAbility()
    {
        // The call passes no arguments, which matches the Type.EmptyTypes signature used to look
        // it up.
        if (_visualizeClearSniper != null)
            _visualizeClearSniper.Invoke(CombatPhaseManager.Instance, null);
    }
}

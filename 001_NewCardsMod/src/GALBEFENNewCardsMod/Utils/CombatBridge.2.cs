/*
 * Wraps non-public game routines for achievements, the scale's weight prefab and combat visuals
 * behind static methods. The static constructor looks up each MethodInfo or FieldInfo once, by
 * name and exact parameter types. Each public method checks its handle for null and then invokes
 * it, either on the current CombatPhaseManager singleton or, for Unlock, with no target. The
 * coroutine wrappers hand back the game's own IEnumerator, so callers can yield on them inside
 * their own sequences.
 */
using System;
using System.Collections;
using System.Reflection;
using HarmonyLib;
using UnityEngine;
using DiskCardGame;


namespace GALBEFENNewCardsMod.Utils
{
    /// <summary>
    /// 与原版战斗管理器（CombatPhaseManager / 2D / 3D）交互的静态桥接类。
    /// 所有 internal / private 方法已在静态构造中通过反射绑定，
    /// 调用时无需重复查找。
    /// 额外暴露原版 Achievements 系统以便解锁成就。
    /// </summary>
    internal static class CombatBridge
    {
        // ------------------------------------------------------------------
        // 运行时绑定的 MethodInfo / FieldInfo
        // ------------------------------------------------------------------
        private static MethodInfo _unlockAchievement;
        private static FieldInfo _weightPrefabField;      // 反射能确保拿到 private 字段
        /// <summary>
        /// Each of these stays null if no matching method exists, and the wrapper that uses it then
        /// does nothing.
        /// </summary>
        private static MethodInfo _showCardBlocked;
        private static MethodInfo _preOverkillDamage;
        private static MethodInfo _postOverkillDamage;
        private static MethodInfo _visualizeClearSniper;

        static CombatBridge()
        {
            var managerType = typeof(CombatPhaseManager);
            // Resolved by assembly-qualified name, so this is null when the type is absent from
            // Assembly-CSharp, and the guarded lookup below is skipped.
            var managerTypeAml = Type.GetType("DiskCardGame.AchievementManager, Assembly-CSharp");
            if (managerTypeAml != null)
            {
                _unlockAchievement = AccessTools.Method(managerTypeAml, "Unlock", new Type[] { typeof(Achievement) });
            }
            var combatType = Type.GetType("DiskCardGame.CombatPhaseManager3D, Assembly-CSharp");
            if (combatType != null)
            {
                _weightPrefabField = AccessTools.Field(combatType, "weightPrefab");
            }

            // 成就
            _unlockAchievement = AccessTools.Method(managerTypeAml, "Unlock", new Type[] { typeof(Achievement) });
            _weightPrefabField = AccessTools.Field(
                typeof(CombatPhaseManager3D), "weightPrefab");

            // 战斗流程
            _showCardBlocked = AccessTools.Method(
                managerType, "ShowCardBlocked",
                new Type[] { typeof(PlayableCard) });
            _preOverkillDamage = AccessTools.Method(
                managerType, "PreOverkillDamage",
                new Type[] { typeof(PlayableCard) });
            _postOverkillDamage = AccessTools.Method(
                managerType, "PostOverkillDamage",
                new Type[] { typeof(PlayableCard) });
            // Type.EmptyTypes matches only the parameterless form.
            _visualizeClearSniper = AccessTools.Method(
                managerType, "VisualizeClearSniperAbility",
                Type.EmptyTypes);
        }

        // ==================================================================
        //  公开 API
        // ==================================================================

        /// <summary>解锁成就。调此方法前确保原版 AchievementManager 已加载。</summary>
        public static void UnlockAchievement(Achievement achievement)
        {
            // Invoking with a null target works only for a static Unlock, and an exception thrown
            // by the game method arrives wrapped in TargetInvocationException.
            if (_unlockAchievement != null)
                _unlockAchievement.Invoke(null, new object[] { achievement });
            else
                Debug.LogWarning("[CombatBridge] UnlockAchievement 方法未找到");
        }

        /// <summary>仅适用于 CombatPhaseManager3D（3D 环境）；2D 模式返回 null。</summary>
        public static GameObject GetWeightPrefab()
        {
            // The as cast yields null when the singleton is the 2D manager or missing, which is
            // how 2D mode ends up returning null.
            var mgr = Singleton<CombatPhaseManager>.Instance as CombatPhaseManager3D;
            if (mgr == null || _weightPrefabField == null)
                return null;

            // Reads the field from this manager instance, and the as cast gives null if the stored
            // value is not a GameObject.
            return _weightPrefabField.GetValue(mgr) as GameObject;
        }

        /// <summary>显示卡牌被封锁的提示（IEnumerator 协程）。</summary>
        public static IEnumerator ShowCardBlocked(PlayableCard card)
        {
            // Ending at once when the method is unbound lets callers always yield on this without
            // any effect.
            if (_showCardBlocked == null)
                yield break;
            // Yielding the returned enumerator makes Unity run the game's coroutine to completion
            // before this one resumes. If the result is not an IEnumerator, this yields null and
            // waits one frame.
            yield return _showCardBlocked.Invoke(
                Singleton<CombatPhaseManager>.Instance,
                new object[] { card }) as IEnumerator;
        }

        /// <summary>过度杀伤前的动效（IEnumerator 协程）。</summary>
        public static IEnumerator PreOverkillDamage(PlayableCard queuedCard)
        {
            if (_preOverkillDamage == null)
                yield break;
            yield return _preOverkillDamage.Invoke(
                Singleton<CombatPhaseManager>.Instance,
                new object[] { queuedCard }) as IEnumerator;
        }

        /// <summary>过度杀伤后的处理（IEnumerator 协程）。</summary>
        public static IEnumerator PostOverkillDamage(PlayableCard queuedCard)
        {
            // Same pattern as PreOverkillDamage: no effect when unbound, otherwise the game's
            // coroutine runs nested.
            if (_postOverkillDamage == null)
                yield break;
            yield return _postOverkillDamage.Invoke(
                Singleton<CombatPhaseManager>.Instance,
                new object[] { queuedCard }) as IEnumerator;
        }

        /// <summary>清除神枪手能力的可视化提示。</summary>
        public static void VisualizeClearSniperAbility()
        {
            // Runs synchronously: the null argument array matches the parameterless signature, and
            // any return value is discarded.
            if (_visualizeClearSniper != null)
                _visualizeClearSniper.Invoke(
                    Singleton<CombatPhaseManager>.Instance, null);
        }
    }
}

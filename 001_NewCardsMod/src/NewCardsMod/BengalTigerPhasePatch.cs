/*
 * Harmony postfix that forces Part1BossOpponent.HasGrizzlyGlitchPhase to return true while the
 * TigerModeChallengeID ascension challenge is active, otherwise leaving the result unchanged.
 */
using DiskCardGame;
using HarmonyLib;
using UnityEngine;

namespace NewCardsMod
{
    [HarmonyPatch(typeof(Part1BossOpponent), "HasGrizzlyGlitchPhase")]
    public static class BengalTigerPhasePatch
    {
        [HarmonyPostfix]
        public static void Postfix(ref bool __result)
        {
            // Without ascension save data, the original result is kept.
            if (AscensionSaveData.Data == null) return;
            if (AscensionSaveData.Data.ChallengeIsActive(Plugin.TigerModeChallengeID)) __result = true;
        }
    }

}

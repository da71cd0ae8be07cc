// Stand-in for the one member of the loader's Harmony build (HarmonyX) that the mods call and
// Lib.Harmony lacks: Harmony.CreateAndPatchAll. It hands on to Lib.Harmony's PatchAll.
using System.Reflection;

namespace HarmonyLib
{
    public static class HarmonyXExtensions
    {
        extension(Harmony)
        {
            public static Harmony CreateAndPatchAll(Assembly assembly, string harmonyInstanceId = null)
            {
                var harmony = new Harmony(harmonyInstanceId ?? assembly.GetName().Name);
                harmony.PatchAll(assembly);
                return harmony;
            }
        }
    }
}

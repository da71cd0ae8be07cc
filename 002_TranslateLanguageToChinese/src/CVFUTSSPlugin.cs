/*
 * Defines a BepInEx plugin that, on Awake, logs a message, applies the Harmony patches found in
 * this assembly, and then calls TaldeRa.RegisterTranslations.
 */
using BepInEx;
using HarmonyLib;
using UnityEngine;
using System.Reflection;
using DiskCardGame;
using BepInEx.Configuration;
using InscryptionAPI.Triggers;
using InscryptionAPI.Saves;
using TranslateLanguageToChinese;


namespace TranslateLanguageToChinese
{
    /// <summary>
    /// As a hard dependency, BepInEx refuses to load this plugin unless the plugin with this GUID
    /// is present, and it loads that one first.
    /// </summary>
    [BepInDependency("cyantist.inscryption.api", BepInDependency.DependencyFlags.HardDependency)]
    [BepInPlugin("DalvaVan.inscryption.TaldeRa", "SCSimplifiedChineseLanguage", "1.0.0")]
    public class CVFUTSSPlugin : BaseUnityPlugin
    {
        void Awake()
        {
            base.Logger.LogInfo("Loaded GALBEFEN!");
            Harmony.CreateAndPatchAll(Assembly.GetExecutingAssembly(), "DalvaVan.inscryption.TaldeRa");
            TaldeRa.RegisterTranslations();
        }
    }
}

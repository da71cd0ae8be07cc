// Loads the plugins once as the host example does, and lays a fresh battle on the game stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using DiskCardGame;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared helpers for the test classes: most tests call NewBattle first, then build cards with Card
/// and put them on the board with Place.
/// </summary>
public static class Game
{
    public static readonly List<Host.PluginLoader.LoadedPlugin> Plugins = Host.PluginLoader.LoadAll(AppContext.BaseDirectory);

    public static void NewBattle()
    {
        // Reading the static field makes the plugins load before the first scene is built; later
        // calls reuse the same list.
        _ = Plugins;
        var scene = new GameObject("Battle");
        foreach (var type in new[] { typeof(BoardManager), typeof(TurnManager), typeof(LifeManager), typeof(CombatPhaseManager3D),
            typeof(PlayerHand), typeof(ViewManager), typeof(GameFlowManager), typeof(UIManager), typeof(CameraEffects), typeof(AudioController), typeof(GameColors) })
            scene.AddComponent(type);
        // Tests reach combat through Singleton<CombatPhaseManager>, so the 3D manager added above
        // is registered under its base type by hand.
        Singleton<CombatPhaseManager>.Instance = scene.GetComponent<CombatPhaseManager3D>();
    }

    public static void Run(IEnumerator routine) => MonoBehaviour.Run(routine);

    public static CardInfo Card(string name, int attack, int health, params Ability[] abilities)
    {
        var info = ScriptableObject.CreateInstance<CardInfo>();
        info.name = name;
        info.baseAttack = attack;
        info.baseHealth = health;
        info.abilities.AddRange(abilities);
        return info;
    }

    public static PlayableCard Place(CardInfo info, int index, bool player = true)
    {
        var board = Singleton<BoardManager>.Instance;
        var slot = (player ? board.PlayerSlotsCopy : board.OpponentSlotsCopy)[index];
        // Running the creation routine to its end means the card already sits in the slot when
        // slot.Card is read.
        Run(board.CreateCardInSlot(info, slot));
        return slot.Card;
    }
}

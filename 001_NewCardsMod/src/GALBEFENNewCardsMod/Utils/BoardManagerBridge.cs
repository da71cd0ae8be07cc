/*
 * Reads, writes and calls non-public members of the game's BoardManager through reflection handles
 * resolved once when the class is first used. Callers pass the board instance, and each accessor
 * falls back to a neutral result when its handle is null: setters and void calls do nothing, and
 * getters give false, null or zero. The sacrifice members let add-on code drive the sacrifice
 * marker display and read or reset the placement and sacrifice state the board keeps between
 * steps.
 */
using System.Collections.Generic;
using HarmonyLib;
using DiskCardGame;

namespace GALBEFENNewCardsMod.Utils;

internal static class BoardManagerBridge
{
    /// <summary>
    /// These static readonly handles are set during type initialization; a name that does not match
    /// leaves the handle null rather than failing here.
    /// </summary>
    private static readonly System.Reflection.FieldInfo _cancelledPlacementWithInputField = AccessTools.Field(typeof(BoardManager), "cancelledPlacementWithInput");

    private static readonly System.Reflection.FieldInfo _currentValidSlotsField =
        AccessTools.Field(typeof(BoardManager), "currentValidSlots");

    private static readonly System.Reflection.FieldInfo _currentSacrificeDemandingCardField =
        AccessTools.Field(typeof(BoardManager), "currentSacrificeDemandingCard");

    private static readonly System.Reflection.FieldInfo _cancelledSacrificeField =
        AccessTools.Field(typeof(BoardManager), "CancelledSacrifice");

    private static readonly System.Reflection.FieldInfo _lastSacrificesInfoField =
        AccessTools.Field(typeof(BoardManager), "LastSacrificesInfo");

    private static readonly System.Reflection.FieldInfo _currentSacrificesField =
        AccessTools.Field(typeof(BoardManager), "currentSacrifices");

    private static readonly System.Reflection.FieldInfo _defaultViewField =
        AccessTools.Field(typeof(BoardManager), "defaultView");

    private static readonly System.Reflection.MethodInfo _setQueueSlotsEnabledMethod =
        AccessTools.Method(typeof(BoardManager), "SetQueueSlotsEnabled");

    private static readonly System.Reflection.MethodInfo _setSacrificeMarkersShownMethod =
        AccessTools.Method(typeof(BoardManager), "SetSacrificeMarkersShown");

    private static readonly System.Reflection.MethodInfo _setSacrificeMarkersValueMethod =
        AccessTools.Method(typeof(BoardManager), "SetSacrificeMarkersValue");

    private static readonly System.Reflection.MethodInfo _hideSacrificeMarkersMethod =
        AccessTools.Method(typeof(BoardManager), "HideSacrificeMarkers");

    private static readonly System.Reflection.MethodInfo _getValueOfSacrificesMethod =
        AccessTools.Method(typeof(BoardManager), "GetValueOfSacrifices");

    // ── 字段 getter / setter ──
    public static bool GetCancelledPlacementWithInput(BoardManager board)
        => _cancelledPlacementWithInputField != null && (bool)_cancelledPlacementWithInputField.GetValue(board);

    public static void SetCancelledPlacementWithInput(BoardManager board, bool value)
    {
        _cancelledPlacementWithInputField?.SetValue(board, value);
    }
    /// <summary>
    /// Returns the board's own list object, not a copy, so adding or removing slots through it
    /// changes the board's state directly; a missing handle, or a field holding another type, gives
    /// null.
    /// </summary>
    public static List<CardSlot> GetCurrentValidSlots(BoardManager board)
        => _currentValidSlotsField?.GetValue(board) as List<CardSlot>;

    public static void SetCurrentValidSlots(BoardManager board, List<CardSlot> value)
        => _currentValidSlotsField?.SetValue(board, value);

    public static void SetCurrentSacrificeDemandingCard(BoardManager board, PlayableCard card)
        => _currentSacrificeDemandingCardField?.SetValue(board, card);

    public static void SetCancelledSacrifice(BoardManager board, bool value)
        => _cancelledSacrificeField?.SetValue(board, value);

    public static List<CardInfo> GetLastSacrificesInfo(BoardManager board)
        => _lastSacrificesInfoField?.GetValue(board) as List<CardInfo>;

    /// <summary>
    /// The same live-list rule applies: the result is the board's current sacrifice slot list,
    /// which can be passed straight to GetValueOfSacrifices.
    /// </summary>
    public static List<CardSlot> GetCurrentSacrifices(BoardManager board)
        => _currentSacrificesField?.GetValue(board) as List<CardSlot>;

    public static object GetDefaultView(BoardManager board)
        => _defaultViewField?.GetValue(board);

    // ── private 方法 ──
    public static void SetQueueSlotsEnabled(BoardManager board, bool enabled)
        => _setQueueSlotsEnabledMethod?.Invoke(board, new object[] { enabled });

    /// <summary>
    /// Returns the invoked method's result as a plain object, or null when the handle is
    /// unresolved, so the caller has to cast it before using it.
    /// </summary>
    public static object SetSacrificeMarkersShown(BoardManager board, int required)
        => _setSacrificeMarkersShownMethod?.Invoke(board, new object[] { required });

    public static void SetSacrificeMarkersValue(BoardManager board, int value)
        => _setSacrificeMarkersValueMethod?.Invoke(board, new object[] { value });

    public static void HideSacrificeMarkers(BoardManager board)
        => _hideSacrificeMarkersMethod?.Invoke(board, null);

    /// <summary>
    /// Falls back to 0 when the method is missing, so a caller comparing the value against a card's
    /// required count, say 0 against 2, would see the demand as unmet.
    /// </summary>
    public static int GetValueOfSacrifices(BoardManager board, List<CardSlot> slots)
        => _getValueOfSacrificesMethod != null
            ? (int)_getValueOfSacrificesMethod.Invoke(board, new object[] { slots })
            : 0;
}

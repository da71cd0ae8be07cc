/*
 * Card names that the region-setter postfix adds to the current region's terrain cards.
 */
using System.Collections.Generic;

namespace NewCardsMod;

public static class TerrainsList
{
    public static List<string> CardsName = new List<string>()
    {
        "SC_ShamanTotem"
    };
}

/*
 * Harmony postfix that runs after RunState's CurrentMapRegions setter and adds each card named in
 * TerrainsList to the current region's terrain cards, skipping names that fail to load.
 */
using DiskCardGame;
using HarmonyLib;
using System.Linq;


namespace NewCardsMod
{
    [HarmonyPatch(typeof(RunState), "set_CurrentMapRegions")]
    public static class AddTerrainCards
    {
        [HarmonyPostfix]
        public static void Postfix()
        {
            if (RunState.CurrentMapRegion?.terrainCards == null) return;

            foreach (var cardName in TerrainsList.CardsName)
            {
                CardInfo card = CardLoader.GetCardByName(cardName);
                if (card == null) continue;

                // Matching by name stops repeated setter calls from adding the same card twice.
                if (!RunState.CurrentMapRegion.terrainCards.Any(c => c.name == cardName))
                {
                    RunState.CurrentMapRegion.terrainCards.Add(card);
                }
            }
        }
    }
}

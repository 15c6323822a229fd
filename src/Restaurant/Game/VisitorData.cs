/*
 * Show data for a visitor: its character row and starting map node.
 */
using static Restaurant.Game.IslandMap;

namespace Restaurant.Game
{
    public class VisitorData : EntityData
    {
        public DRCharactor Data;

        public MapNode initMapNode;
    }
}

/*
 * Abstract base for game entities that records the map node each one occupies and hands out ids
 * from one counter shared by all subclasses.
 */
using static Restaurant.Game.IslandMap;
using UnityGameFramework.Runtime;

namespace Restaurant.Game
{
    public abstract class Entity : EntityLogic
    {
        private static int ENTITY_ID_GENERATOR = 1;

        /// <summary>
        /// Returns the current value, then increments it: the first call yields 1 and the next
        /// yields 2.
        /// </summary>
        public static int nextEntityId => ENTITY_ID_GENERATOR++;

        protected MapNode currentMapNode;

        public MapNode CurrentMapNode
        {
            get => currentMapNode;
            set => currentMapNode = value;
        }

        protected Entity()
        {
            
        }

    }
}

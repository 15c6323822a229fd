/*
 * Builds the island walking grid and finds paths on it. Start makes a rowNum by colNum grid of
 * MapNode, applies the serialized roadNodes to set cell types and shop indices, collects shop
 * cells as orderPoints and queue cells per shop index, fixes the entry and exit cells, and builds
 * an A* finder over the grid. Entities move with MapNode.Enter and Leave, which keep each node's
 * entity list and raise MapEventListener events through the map. Start must run before GetNode,
 * FindPath or Reset, since mapData and astarFinder are set there.
 */
using System.Collections.Generic;
using System.Drawing;

using SettlersEngine;
using System;
using System.Linq;
using System.Linq.Expressions;

using UnityEngine;
using UnityGameFramework.Runtime;

namespace Restaurant.Game
{
    public class IslandMap : MonoBehaviour
    {
        /// <summary>
        /// rowNum sizes the first grid index (x) and colNum the second (y).
        /// </summary>
        public int rowNum = 37;
        public int colNum = 19;
        /// <summary>
        /// World distance between neighbouring cell centres, used by CalcMapNodePosition.
        /// </summary>
        public float nodeSize = 0.8f;
        public Vector3 basePoint;

        public List<ShopConfig> shopConfigs = new List<ShopConfig>();

        /// <summary>
        /// Returns the first config with that shopIndex, or null when there is none.
        /// </summary>
        public ShopConfig GetShopConfigByIndex(int index)
        {
            return shopConfigs.Find(s => s.shopIndex == index);
        }


        [NonSerialized]
        public MapNode[,] mapData;
        [SerializeField]
        List<SerializeRoadNodeData> roadNodes;

        [NonSerialized]
        public List<MapNode> orderPoints = new List<MapNode>();

        public MapNode GetShoppingPoint(int index)
        {
            // First shop cell with that shop index, or null.
            return orderPoints.Find(n => n.shopIndex == index);
        }

        private Dictionary<int, List<MapNode>> queueNodes = new Dictionary<int, List<MapNode>>();

        public List<MapNode> GetQueueNodes(int index)
        {
            // Returns null, not an empty list, for a shop index with no queue cells.
            queueNodes.TryGetValue(index, out var nodes);
            return nodes;
        }

        [Serializable]
        public enum MapNodeType
        {
            /// <summary>
            /// First member, so it is the default type of every new MapNode.
            /// </summary>
            Wall, //墙壁不可走动
            Road, //道路儿童随便走
            Shop, //商店区域，进入成功买东西
            Out, //流出区域成功买东西消失
            Queue
        }

        [Serializable]
        class SerializeRoadNodeData
        {
            public int x;
            public int y;
            public MapNodeType type;
            /// <summary>
            /// -1 means no shop; Start skips queue cells with a negative index.
            /// </summary>
            public int shopIndex = -1;

            public SerializeRoadNodeData(MapNode node)
            {
                this.x = node.X;
                this.y = node.Y;
                this.type = node.type;
                this.shopIndex = node.shopIndex;
            }
        }

        private MapNode enterMapNode;
        public MapNode EnterMapNode => enterMapNode;

        private MapNode exitNode;
        public MapNode ExitNode => exitNode;

        public MapNode GetNode(Point point)
        {
            // X indexes the rowNum dimension and Y the colNum dimension; a point outside the grid
            // throws IndexOutOfRangeException.
            return mapData[point.X, point.Y];
        }


        public class NodeSearchObject
        {
            Entity entity;
            private readonly MapNodeType[] validTypes;

            public NodeSearchObject(Entity obj)
            {
                entity = obj;
            }

            public NodeSearchObject(Entity obj, MapNodeType[] mapNodeTypes) : this(obj)
            {
                // A null type list becomes an empty one, which ValidNode treats as allowing any
                // type that is not Wall.
                validTypes = mapNodeTypes ?? new MapNodeType[] { };
            }

            public bool ValidNode(MapNode node)
            {
                // Blocked cells are rejected first. Then a non-empty list must contain the cell's
                // type, and Wall is rejected even when listed: with {Road, Shop} a Queue cell
                // fails, and with an empty list Road, Shop, Out and Queue all pass.
                if (node.Block) return false;

                if (validTypes.Length != 0 && Array.IndexOf(validTypes, node.type) == -1)
                {
                    return false;
                }

                return node.type != MapNodeType.Wall;
            }
        }

        [Serializable]
        public class MapNode : IPathNode<NodeSearchObject>
        {
            [SerializeField]
            private Point point;
            public Point Point => point;
            public int X => point.X;
            public int Y => point.Y;

            /// <summary>
            /// Back reference so Enter and Leave can raise the map's events.
            /// </summary>
            private IslandMap map;
            /// <summary>
            /// Several entities can stand on one cell; the oldest still present comes first.
            /// </summary>
            readonly public List<Entity> entities = new List<Entity>();
            [SerializeField]
            public MapNodeType type;

            [SerializeField]
            public Vector2 pos;

            public Entity entity
            {
                get
                {
                    if (entities.Count > 0)
                    {
                        return entities[0];
                    }
                    return null;
                }
            }

            bool block = false;
            public bool Block
            {
                get => block;
                set { block = value; }
            }

            /// <summary>
            /// Default 0 here, unlike -1 in SerializeRoadNodeData; Start overwrites it only for
            /// listed cells.
            /// </summary>
            public int shopIndex = 0;

            public MapNode(IslandMap map, int x, int y)
            {
                this.map = map;
                point.X = x;
                point.Y = y;
            }

            public void Clear()
            {
                entities.Clear();
            }

            public bool IsWalkable(NodeSearchObject obj)
            {
                return obj.ValidNode(this);
            }

            public void Enter(Entity entity)
            {
                // Leaving the old node first keeps an entity in only one node's list, and its
                // leave event fires before this enter event. Entering the node it already stands
                // on removes it and adds it again.
                if (entity.CurrentMapNode != null)
                {
                    entity.CurrentMapNode.Leave(entity);
                }
                entity.CurrentMapNode = this;
                entities.Add(entity);

                map.OnEntityEnterNode(this, entity);
            }

            public void Leave(Entity entity)
            {
                // CurrentMapNode is not cleared here; only Enter changes it.
                this.entities.Remove(entity);
                map.OnEntityLeaveNode(this, entity);
            }


            public float Distance(Entity entity)
            {
                // Compares the node's pos with the entity's local position, both reduced to 2D.
                return Vector2.Distance(pos, entity.transform.localPosition.ToVector2());
            }

            public bool IsJam()
            {
                // Only queue and shop cells count as jammed, and only while an entity stands on
                // them; road cells never jam.
                return (this.type == MapNodeType.Queue
                    || this.type == MapNodeType.Shop)
                    && this.entities.Count > 0;
            }

            /// <summary>
            /// True when node is null, so !node works as a null test.
            /// </summary>
            public static bool operator !(MapNode node) => node == null;
        }

        public enum MapEvent
        {
            UNKNOWN = 0,
            NODE_ENTER,
            NODE_LEAVE
        }

        public abstract class MapEventArgs : EventArgs
        {
            /// <summary>
            /// Listeners can switch on EventId without type checks; the base value is UNKNOWN.
            /// </summary>
            public virtual MapEvent EventId => MapEvent.UNKNOWN;
        }

        public abstract class NodeArgs : MapEventArgs
        {
            public readonly MapNode node;
            public readonly Entity entity;

            public NodeArgs(MapNode node, Entity entity)
            {
                this.node = node;
                this.entity = entity;
            }
        }

        public class EnterNodeArgs : NodeArgs
        {
            public override MapEvent EventId => MapEvent.NODE_ENTER;
            public EnterNodeArgs(MapNode node, Entity entity) : base(node, entity)
            {
            }
        }

        public class LeaveNodeArgs : NodeArgs
        {
            public override MapEvent EventId => MapEvent.NODE_LEAVE;
            public LeaveNodeArgs(MapNode node, Entity entity) : base(node, entity)
            {
            }
        }
        public event EventHandler<MapEventArgs> MapEventListener;

        internal void OnEntityEnterNode(MapNode node, Entity entity)
        {
            if (MapEventListener != null)
            {
                MapEventListener.Invoke(this, new EnterNodeArgs(node, entity));
            }
        }

        internal void OnEntityLeaveNode(MapNode node, Entity entity)
        {
            if (MapEventListener != null)
            {
                MapEventListener.Invoke(this, new LeaveNodeArgs(node, entity));
            }
        }
        /// <summary>
        /// Filled in Start from child SceneButtonQueue components, keyed by their shopIndex.
        /// </summary>
        Dictionary<int, SceneButtonQueue> m_QueueButtons = new Dictionary<int, SceneButtonQueue>();

        public Dictionary<int, SceneButtonQueue> QueueButtons => m_QueueButtons;

        public void Reset()
        {
            // Empties every cell's entity list without raising leave events and without resetting
            // each entity's CurrentMapNode.
            var nodes = this.mapData;
            int xm = nodes.GetUpperBound(0);
            int ym = nodes.GetUpperBound(1);
            for (int x = nodes.GetLowerBound(0); x <= xm; ++x)
            {
                for (int y = nodes.GetLowerBound(1); y <= ym; ++y)
                {
                    nodes[x, y].Clear();
                }
            }
        }

        public SceneButtonQueue GetSceneQueueCompoment(int index)
        {
            if (m_QueueButtons.TryGetValue(index, out var q))
            {
                return q;
            }
            return null;
        }

        public void Clear()
        {
            // Destroys every active IslandShopConfigHelper object found in the loaded scenes, not
            // only children of this map.
            foreach (var sb in FindObjectsOfType<IslandShopConfigHelper>())
            {
                Destroy(sb.gameObject);
            }

            // Queue buttons are turned off but stay in m_QueueButtons, so GetSceneQueueCompoment
            // still returns them.
            foreach (var q in m_QueueButtons.Values)
            {
                q.SetEnable(false);
            }
        }

        void Start()
        {
            var mapNodes = CreateMapNodeGrid();
            foreach (var n in this.roadNodes)
            {
                var mnode = mapNodes[n.x, n.y];
                mnode.type = n.type;
                mnode.shopIndex = n.shopIndex;
                switch (n.type)
                {
                    case MapNodeType.Shop:
                        orderPoints.Add(mnode);
                        break;
                    case MapNodeType.Queue:
                        if (mnode.shopIndex >= 0)
                        {
                            List<MapNode> key = null;
                            queueNodes.TryGetValue(mnode.shopIndex, out key);
                            if (key == null)
                            {
                                key = new List<MapNode>();
                                queueNodes.Add(mnode.shopIndex, key);
                            }
                            key.Add(mnode);
                        }
                        break;
                }
            }
            // Fixed cells, so the grid needs at least 103 rows and 80 columns or these lines
            // throw.
            enterMapNode = mapNodes[102, 1];
            exitNode = mapNodes[4, 79];

            mapData = mapNodes;
            // Built only after cell types are set, so pathfinding sees the final grid.
            astarFinder = new AStarPathFinder<MapNode, NodeSearchObject>(mapData);

            // Dictionary.Add throws ArgumentException if two child buttons share a shopIndex.
            foreach (var b in GetComponentsInChildren<SceneButtonQueue>())
            {
                m_QueueButtons.Add(b.shopIndex, b);
            }
        }

        AStarPathFinder<MapNode, NodeSearchObject> astarFinder;

        /// <summary> 
        /// 使用A*找到两点的路线。全部向量都是图块向量，不是屏幕向量。 
        /// 返回的LinkedList中的图块是包含from和to的。
        /// 如果没有找到路径，则返回为空。 
        /// </summary> 
        public LinkedList<MapNode> FindPath(Point from, Point to, Entity entity, MapNodeType[] mapNodeTypes)
        {
            // from and to are grid coordinates; each call makes a new filter from the entity and
            // the allowed cell types.
            return astarFinder.Search(from, to, new NodeSearchObject(entity, mapNodeTypes));
        }

        private Vector2 CalcMapNodePosition(int x, int y)
        {
            // Cell (2, 3) with nodeSize 0.8 lies at basePoint's x and y plus (1.6, 2.4).
            return basePoint.ToVector2() + new Vector2(x * nodeSize, y * nodeSize);
        }
        public MapNode[,] CreateMapNodeGrid()
        {
            // Non-positive sizes throw before any allocation. Each new node is a Wall at the
            // position given by CalcMapNodePosition.
            if (rowNum <= 0)
                throw new System.Exception($"rowNum isValid,current value:{rowNum}");
            if (colNum <= 0)
                throw new System.Exception($"colNum isValid,current value:{colNum}");

            var mapNodes = new MapNode[rowNum, colNum];

            for (int x = 0; x < rowNum; x++)
            {
                for (int y = 0; y < colNum; y++)
                {
                    var pos = CalcMapNodePosition(x, y);
                    var n = new MapNode(this, x, y)
                    {
                        pos = pos
                    };
                    mapNodes[x, y] = n;
                }
            }

            return mapNodes;
        }


        private class AStarPathFinder<TPathNode, TUserContext> : SpatialAStar<TPathNode, TUserContext> where TPathNode : IPathNode<TUserContext>
        {
            protected override double Heuristic(SpatialAStar<TPathNode, TUserContext>.PathNode inStart,
         SpatialAStar<TPathNode, TUserContext>.PathNode inEnd)
            {
                // Manhattan distance: from (1, 2) to (4, 0) this is 3 + 2 = 5.
                return Math.Abs(inStart.X - inEnd.X) + Math.Abs(inStart.Y - inEnd.Y);
            }

            protected override double NeighborDistance(SpatialAStar<TPathNode, TUserContext>.PathNode inStart,
                SpatialAStar<TPathNode, TUserContext>.PathNode inEnd)
            {
                // Step cost uses the same measure, so a move of one cell in both x and y costs 2,
                // the same as two straight moves.
                return Heuristic(inStart, inEnd);
            }

            public AStarPathFinder(TPathNode[,] inGrid) : base(inGrid)
            {
            }
        }
    }
}

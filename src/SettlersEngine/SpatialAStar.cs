/*
 * A* search on a grid of path nodes indexed [x, y], with eight neighbours.
 * The open set is a priority queue keyed by f = g + h, finished nodes go to a closed set. A diagonal
 * step is taken only where both cells beside it can be walked, so a path never cuts a wall's corner.
 * Subclasses give the estimate to the goal (Heuristic) and the cost of one step (NeighborDistance).
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SettlersEngine
{
    /// <summary>
    /// The class wraps each caller's TPathNode in a PathNode that carries the search state, and it
    /// only asks the caller's node whether it is walkable.
    /// </summary>
    public class SpatialAStar<TPathNode, TUserContext> where TPathNode : IPathNode<TUserContext>
    {
        /// <summary>
        /// One PathNode exists per cell and is reused by every search. G, F and Parent keep their
        /// values from earlier searches, and Search relies on them only for cells in its seen set.
        /// </summary>
        protected class PathNode : IIndexedObject
        {
            public PathNode(int x, int y, TPathNode userNode)
            {
                X = x;
                Y = y;
                UserNode = userNode;
            }

            public int X { get; }
            public int Y { get; }
            public TPathNode UserNode { get; }
            public double G { get; set; }
            public double F { get; set; }
            public PathNode Parent { get; set; }
            public int Index { get; set; }
        }

        private readonly PathNode[,] grid;

        public SpatialAStar(TPathNode[,] inGrid)
        {
            grid = new PathNode[inGrid.GetLength(0), inGrid.GetLength(1)];
            for (int x = 0; x < grid.GetLength(0); x++)
            {
                for (int y = 0; y < grid.GetLength(1); y++)
                {
                    grid[x, y] = new PathNode(x, y, inGrid[x, y]);
                }
            }
        }

        protected virtual double Heuristic(PathNode inStart, PathNode inEnd)
        {
            // This is the straight-line distance: a diagonal neighbour gives about 1.414 and an
            // orthogonal one gives 1.
            return Math.Sqrt((inStart.X - inEnd.X) * (inStart.X - inEnd.X) + (inStart.Y - inEnd.Y) * (inStart.Y - inEnd.Y));
        }

        protected virtual double NeighborDistance(PathNode inStart, PathNode inEnd)
        {
            // With both defaults, the estimate never exceeds the real remaining cost, so the path
            // found is a shortest one.
            return Heuristic(inStart, inEnd);
        }

        public LinkedList<TPathNode> Search(Point inStartNode, Point inEndNode, TUserContext inUserContext)
        {
            // A point outside the grid throws. The start cell is not checked for walkability, and
            // an unwalkable end is never reached unless it is the start cell itself.
            PathNode start = grid[inStartNode.X, inStartNode.Y];
            PathNode end = grid[inEndNode.X, inEndNode.Y];
            var open = new PriorityQueue<PathNode>((a, b) => a.F.CompareTo(b.F));
            // Membership in seen marks the cells whose G belongs to this search, which is how
            // stale values from an earlier search are ignored.
            var seen = new HashSet<PathNode> { start };
            var closed = new HashSet<PathNode>();
            start.G = 0;
            start.F = Heuristic(start, end);
            start.Parent = null;
            open.Push(start);
            while (open.Count > 0)
            {
                PathNode node = open.Pop();
                // The path is rebuilt by following Parent links back to the start. It holds both
                // end cells, or only the start cell when start equals end.
                if (node == end)
                {
                    var path = new LinkedList<TPathNode>();
                    for (; node != null; node = node.Parent)
                        path.AddFirst(node.UserNode);
                    return path;
                }
                closed.Add(node);
                for (int dx = -1; dx <= 1; dx++)
                {
                    for (int dy = -1; dy <= 1; dy++)
                    {
                        // The loop also visits dx = dy = 0, the node itself, which is skipped
                        // because it has just been closed.
                        PathNode next = Walkable(node.X + dx, node.Y + dy, inUserContext);
                        if (next == null || closed.Contains(next))
                            continue;
                        // For example, a step from (2,2) to (3,3) needs both (3,2) and (2,3) to be
                        // walkable.
                        if (dx != 0 && dy != 0 && (Walkable(node.X + dx, node.Y, inUserContext) == null
                            || Walkable(node.X, node.Y + dy, inUserContext) == null))
                            continue;
                        double g = node.G + NeighborDistance(node, next);
                        bool isNew = seen.Add(next);
                        // Any seen cell that is not closed is still in the open set. It is
                        // improved only when the new cost is strictly lower, so a tie keeps the
                        // earlier parent.
                        if (!isNew && g >= next.G)
                            continue;
                        next.G = g;
                        next.F = g + Heuristic(next, end);
                        next.Parent = node;
                        // A lower G lowers F, so sifting up through Update is enough for a cell
                        // that is already queued.
                        if (isNew)
                            open.Push(next);
                        else
                            open.Update(next);
                    }
                }
            }
            // The open set ran out without reaching the end cell, so no path exists.
            return null;
        }

        private PathNode Walkable(int x, int y, TUserContext context)
        {
            if (x < 0 || y < 0 || x >= grid.GetLength(0) || y >= grid.GetLength(1))
                return null;
            return grid[x, y].UserNode.IsWalkable(context) ? grid[x, y] : null;
        }
    }
}

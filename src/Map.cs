/*
 * Builds a 10 by 10 grid of path nodes, runs an A* search from one corner to the opposite one, and
 * logs the path length and each cell on it. PathNode tells the search which cells can be entered.
 * AStarPathFinder uses Manhattan distance both as the estimate to the goal and as the cost of one
 * step, so a diagonal step costs 2.
 */
using System.Collections.Generic;
using UnityEngine;
using SettlersEngine;

public class Map : MonoBehaviour {
    public void test(){
        int gridX = 10;
        int gridY = 10;
        PathNode[,] nodes = new PathNode[gridY,gridX];
        for (int x = 0; x < gridY; x++){
            for (int y = 0; y < gridX; y++){
                // Only cells with x equal to 0 or y equal to 9 stay open, so the one route from
                // (0,0) to (9,9) runs along x = 0 to (0,9), then along y = 9.
                nodes[x,y] = new PathNode() {
                                IsWall = (x != 0 && y != 9),
                                X = x,
                                Y = y
                            };
            }
        }
        AStarPathFinder<PathNode, Object> mFinder = new AStarPathFinder<PathNode, Object>(nodes);
        LinkedList<PathNode> mPath = mFinder.Search(new System.Drawing.Point(0, 0), new System.Drawing.Point(9,9), null);
        Debug.Log("path:" + mPath.Count);
        foreach(var p in mPath){
            Debug.Log(p.X + "," + p.Y);
        }
    }

    public void AddCharacter(){
        
    }

    public class PathNode : IPathNode<Object>
    {
        public bool IsWall { get; set; }

        public int X { get; set; }

        public int Y { get; set; }

        public bool IsWalkable(Object unused)
        {
            return !IsWall;
        }
    }

    public class AStarPathFinder<TPathNode, TUserContext> : SpatialAStar<TPathNode, TUserContext> where TPathNode : IPathNode<TUserContext>
    {
        protected override double Heuristic(PathNode inStart, PathNode inEnd)
        {
            return System.Math.Abs(inStart.X - inEnd.X) + System.Math.Abs(inStart.Y - inEnd.Y);
        }

        protected override double NeighborDistance(PathNode inStart, PathNode inEnd)
        {
            return Heuristic(inStart, inEnd);
        }


        public AStarPathFinder(TPathNode[,] inGrid) : base(inGrid)
        {
        }
    }
}

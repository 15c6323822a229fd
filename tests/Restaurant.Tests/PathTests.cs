/*
 * Runs IslandMap.FindPath from the first shop's point to the exit over Out and Road nodes. The
 * returned list starts at the shop node, ends at the exit, and every later node has an allowed
 * type. Turning the node at (4, 40) into a Wall leaves no route, so FindPath returns null.
 */
using System.Drawing;
using System.Linq;
using Restaurant.Game;
using Xunit;

/// <summary>Issue 6: the A* search visitors walk by, on the island's road grid.</summary>
public class PathTests
{
    [Fact]
    public void ALeavingVisitorFindsTheExitFromItsShopUnlessAWallCutsTheRoad()
    {
        var map = GameBoot.NewGame().Map;
        var shopNode = map.GetShoppingPoint(0);
        var types = new[] { IslandMap.MapNodeType.Out, IslandMap.MapNodeType.Road };

        var path = map.FindPath(shopNode.Point, map.ExitNode.Point, null, types);

        Assert.Same(shopNode, path.First.Value);
        Assert.Same(map.ExitNode, path.Last.Value);
        Assert.All(path.Skip(1), n => Assert.Contains(n.type, types));
        map.GetNode(new Point(4, 40)).type = IslandMap.MapNodeType.Wall;
        Assert.Null(map.FindPath(shopNode.Point, map.ExitNode.Point, null, types));
    }
}

/*
 * Inspector data for an island shop item: its floating reward position index and its shop id.
 */
using UnityEngine;

public class IslandShopConfigHelper : MonoBehaviour
{
    /// <summary>
    /// 悬浮奖励的位置表
    /// </summary>
    public int PositionIndex;
    public int ShopId;
}

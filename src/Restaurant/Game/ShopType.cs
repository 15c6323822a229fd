/*
 * Shop kinds: UNKNOW is 0, the default, and the real kinds are 1 to 4.
 */
using GameFramework.DataTable;

namespace Restaurant.Game
{
    public enum ShopType
    {
        UNKNOW = 0,
        ICECREAM = 1,
        COFFEE = 2,
        DOUGHNT = 3,
        CAKE = 4
    }
}

/*
 * Card kinds fixed at 0 to 3, so each keeps its number if reordered.
 */
using UnityEngine;

namespace Restaurant
{   
    public enum CardType
    {
        Profit = 0,
        CommodityPrice = 1,
        FreeTax = 2,
        ManagerAddition = 3,
    }
}

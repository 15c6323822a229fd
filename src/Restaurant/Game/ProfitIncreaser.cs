/*
 * Keeps a list of IIslandProfitAddition components; AddIncreaser appends without checking for null
 * or duplicates.
 */
using Restaurant.Game;

using System.Collections.Generic;

namespace Restaurant.Game
{
    public class ProfitIncreaser
    {
        public void AddIncreaser(IIslandProfitAddition increaser)
        {
            compoments.Add(increaser);
        }

        List<IIslandProfitAddition> compoments = new List<IIslandProfitAddition>();
    }
}

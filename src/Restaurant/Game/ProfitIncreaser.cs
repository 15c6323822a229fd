using Restaurant.Game;

using System.Collections.Generic;

namespace Restaurant.Game
{
    public class ProfitIncreaser
    {
        public void AddIncreaser(IProfitIncreaserCompoment increaser)
        {
            compoments.Add(increaser);
        }

        List<IProfitIncreaserCompoment> compoments = new List<IProfitIncreaserCompoment>();
    }
}

/*
 * Keeps per-island values that outlive a start: the price of the next money box, saved in the
 * settings under the island's id.
 */
using UnityGameFramework.Runtime;

namespace Restaurant
{
    public class IslandComponent : GameFrameworkComponent
    {
        private const string MoneyBoxKey = "MoneyBox.";

        public string GetMoneyBoxById(int islandId)
        {
            return GameEntry.Setting.GetString(MoneyBoxKey + islandId, "");
        }

        public void UpdateMoneyBox(int islandId, string money)
        {
            GameEntry.Setting.SetString(MoneyBoxKey + islandId, money);
        }
    }
}

/*
 * A row of the achievement table (Assets/GameMain/DataTables/Achievement.txt): one stage of an
 * achievement group on an island, with its kind, description format, target value, the title and
 * sprite shown in the task list, and the coin reward.
 */
using System.Globalization;
using UnityGameFramework.Runtime;

namespace Restaurant
{
    public class DRAchievement : DataRowBase
    {
        private int m_Id;

        public override int Id => m_Id;
        public int IslandId { get; private set; }
        public int GroupId { get; private set; }
        public AchievementType AchievementType { get; private set; }
        public string Title { get; private set; }
        public string Desc { get; private set; }
        public double Value { get; private set; }
        public string SpriteId { get; private set; }
        public int CoinBonus { get; private set; }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            string[] columns = dataRowString.Split('\t');
            int index = 0;
            m_Id = int.Parse(columns[index++], CultureInfo.InvariantCulture);
            IslandId = int.Parse(columns[index++], CultureInfo.InvariantCulture);
            GroupId = int.Parse(columns[index++], CultureInfo.InvariantCulture);
            AchievementType = (AchievementType)int.Parse(columns[index++], CultureInfo.InvariantCulture);
            Title = columns[index++];
            Desc = columns[index++];
            Value = double.Parse(columns[index++], CultureInfo.InvariantCulture);
            SpriteId = columns[index++];
            CoinBonus = int.Parse(columns[index++], CultureInfo.InvariantCulture);
            return true;
        }
    }
}

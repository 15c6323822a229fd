/*
 * Parses one tab-separated row of the achievement table into typed properties. It reads nine
 * columns in a fixed order: id, island, group, type, title, description, target value, sprite and
 * coin bonus. Numbers use the invariant culture, so decimals are written with a dot whatever the
 * device locale.
 */
using System.Globalization;
using UnityGameFramework.Runtime;

namespace Restaurant
{
    /// <summary>
    /// 成就配置表，每行是一组成就中的一个阶段。
    /// </summary>
    public class DRAchievement : DataRowBase
    {
        private int m_Id = 0;

        public override int Id
        {
            get { return m_Id; }
        }

        public int IslandId { get; private set; }

        public int GroupId { get; private set; }

        public AchievementType AchievementType { get; private set; }

        public string Title { get; private set; }

        /// <summary>
        /// 描述，{0} 为目标值。
        /// </summary>
        public string Desc { get; private set; }

        /// <summary>
        /// 目标值。
        /// </summary>
        public double Value { get; private set; }

        public string SpriteId { get; private set; }

        /// <summary>
        /// 金条奖励。
        /// </summary>
        public int CoinBonus { get; private set; }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // Columns are read by a running index, so this order must match the table's. A short
            // row throws IndexOutOfRangeException and a bad number throws FormatException; the
            // method never returns false. For example, "3\t1\t2\t4\tChef\tServe
            // {0}\t1000\tach_3\t5" gives Id 3, island 1, group 2, a type cast from 4 with no
            // defined-value check, Value 1000 and CoinBonus 5.
            string[] columnStrings = dataRowString.Split('\t');
            int index = 0;
            m_Id = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            IslandId = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            GroupId = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            AchievementType = (AchievementType)int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            Title = columnStrings[index++];
            Desc = columnStrings[index++];
            Value = double.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            SpriteId = columnStrings[index++];
            CoinBonus = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            return true;
        }
    }
}

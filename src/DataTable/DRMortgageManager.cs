/*
 * Parses one manager-table row of six tab-separated columns: id, move time, capacity, load time,
 * upgrade cost and growth factor. Capacity and cost are wrapped in Money. MortgageManagerData
 * scales these base values by level.
 */
using System.Globalization;
using UnityGameFramework.Runtime;

namespace Restaurant
{
    /// <summary>
    /// 经理人（飞艇）配置表。
    /// </summary>
    public class DRMortgageManager : DataRowBase
    {
        private int m_Id = 0;

        public override int Id
        {
            get { return m_Id; }
        }

        /// <summary>
        /// 每段移动时间（秒）。
        /// </summary>
        public float BaseSpeed { get; private set; }

        public Money BaseCapacity { get; private set; }

        /// <summary>
        /// 装卸时间（秒）。
        /// </summary>
        public float BaseLoadSpeed { get; private set; }

        public Money BaseCost { get; private set; }

        public float Factor { get; private set; }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // For example, "1\t3\t100\t1\t50\t1.1" gives BaseSpeed 3 s, BaseCapacity Money(100),
            // BaseLoadSpeed 1 s, BaseCost Money(50) and Factor 1.1f.
            string[] columnStrings = dataRowString.Split('\t');
            int index = 0;
            m_Id = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            BaseSpeed = float.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            BaseCapacity = new Money(double.Parse(columnStrings[index++], CultureInfo.InvariantCulture));
            BaseLoadSpeed = float.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            BaseCost = new Money(double.Parse(columnStrings[index++], CultureInfo.InvariantCulture));
            Factor = float.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            return true;
        }
    }
}

/*
 * Parses a commodity-table row of six tab-separated columns: id, name, price, make time in
 * seconds, upgrade cost and asset path.
 */
using System.Globalization;
using UnityGameFramework.Runtime;

namespace Restaurant
{
    /// <summary>
    /// 商品配置表。
    /// </summary>
    public class DRCommodity : DataRowBase
    {
        private int m_Id = 0;

        public override int Id
        {
            get { return m_Id; }
        }

        public string Name { get; private set; }

        public double Price { get; private set; }

        /// <summary>
        /// 制作时间（秒）。
        /// </summary>
        public float MakeTime { get; private set; }

        public Money UpgradeCost { get; private set; }

        public string AssetPath { get; private set; }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // For example, "101\tIce cream\t10\t2.5\t50\tshop/ice" gives Price 10, MakeTime 2.5f
            // and UpgradeCost new Money(50). The cost column is parsed as a double before it is
            // wrapped in Money.
            string[] columnStrings = dataRowString.Split('\t');
            int index = 0;
            m_Id = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            Name = columnStrings[index++];
            Price = double.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            MakeTime = float.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            UpgradeCost = new Money(double.Parse(columnStrings[index++], CultureInfo.InvariantCulture));
            AssetPath = columnStrings[index++];
            return true;
        }
    }
}

/*
 * Parses a shop-table row of nine tab-separated columns. These are the id, name, asset path,
 * commodity and character ids, the storekeeper position, the base upgrade cost, the cost growth
 * factor and the price multiplier.
 */
using System.Globalization;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Restaurant
{
    /// <summary>
    /// 商店配置表。
    /// </summary>
    public class DRShop : DataRowBase
    {
        private int m_Id = 0;

        public override int Id
        {
            get { return m_Id; }
        }

        public string Name { get; private set; }

        public string AssetPath { get; private set; }

        public int CommodityId { get; private set; }

        public int CharactorId { get; private set; }

        public Vector3 StoreKeeperPosition { get; private set; }

        public Money BaseCost { get; private set; }

        public float Factor { get; private set; }

        public float MultiValue { get; private set; }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            string[] columnStrings = dataRowString.Split('\t');
            int index = 0;
            m_Id = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            Name = columnStrings[index++];
            AssetPath = columnStrings[index++];
            CommodityId = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            CharactorId = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            // The position is one column holding three comma-separated floats; "1.5,0,-3" becomes
            // Vector3(1.5, 0, -3). Fewer than three parts throws IndexOutOfRangeException.
            string[] position = columnStrings[index++].Split(',');
            StoreKeeperPosition = new Vector3(float.Parse(position[0], CultureInfo.InvariantCulture),
                float.Parse(position[1], CultureInfo.InvariantCulture), float.Parse(position[2], CultureInfo.InvariantCulture));
            // Like the other numbers, the cost is read in the invariant culture, so a decimal
            // point is a dot and never a comma.
            BaseCost = new Money(double.Parse(columnStrings[index++], CultureInfo.InvariantCulture));
            Factor = float.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            MultiValue = float.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            return true;
        }
    }
}

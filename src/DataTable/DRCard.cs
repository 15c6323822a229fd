/*
 * Parses one card-table row of nine tab-separated columns in a fixed order, with numbers in the
 * invariant culture. The row also implements IWeightRandomElement.
 */
using System.Globalization;
using Restaurant.Util;
using UnityGameFramework.Runtime;

namespace Restaurant
{
    /// <summary>
    /// 卡牌配置表。
    /// </summary>
    public class DRCard : DataRowBase, IWeightRandomElement
    {
        private int m_Id = 0;

        public override int Id
        {
            get { return m_Id; }
        }

        public string Title { get; private set; }

        public CardType CardType { get; private set; }

        /// <summary>
        /// 描述，{0} 为效果百分比。
        /// </summary>
        public string Desc { get; private set; }

        /// <summary>
        /// 稀有度 0..2。
        /// </summary>
        public int Rare { get; private set; }

        /// <summary>
        /// 每级效果。
        /// </summary>
        public float Value { get; private set; }

        public int CommodityId { get; private set; }

        public int IslandId { get; private set; }

        /// <summary>
        /// 抽卡权重。
        /// </summary>
        public int Weight { get; private set; }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // For example, "12\tLucky\t1\tSell {0}% more\t2\t0.05\t101\t1\t30" gives Title
            // "Lucky", a CardType cast from 1, Rare 2, Value 0.05f, CommodityId 101, IslandId 1
            // and Weight 30. Rare and the enum value are stored as read, with no range check.
            string[] columnStrings = dataRowString.Split('\t');
            int index = 0;
            m_Id = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            Title = columnStrings[index++];
            CardType = (CardType)int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            Desc = columnStrings[index++];
            Rare = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            Value = float.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            CommodityId = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            IslandId = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            Weight = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            return true;
        }
    }
}

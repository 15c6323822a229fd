/*
 * Parses a purchase-table row of eight tab-separated columns. The first three are kept as text:
 * the id, the store product id and the discount text. The rest are integers: money in seconds of
 * profit speed, gold bars from packs or ads, the ad count for a free claim, gold bars from buying,
 * and the chest count.
 */
using System.Globalization;
using UnityGameFramework.Runtime;

namespace Restaurant
{
    /// <summary>
    /// 商品购买（礼包、金条）配置表。
    /// </summary>
    public class DRPurchaser : DataRowBase
    {
        private int m_Id = 0;

        public override int Id
        {
            get { return m_Id; }
        }

        public string appleProductId { get; private set; }

        /// <summary>
        /// 优惠文字。
        /// </summary>
        public string preferential { get; private set; }

        /// <summary>
        /// 现金奖励，按收益速度的秒数计。
        /// </summary>
        public int money { get; private set; }

        /// <summary>
        /// 礼包或看广告得到的金条。
        /// </summary>
        public int adcoin { get; private set; }

        /// <summary>
        /// 免费领取需要看广告的次数。
        /// </summary>
        public int adtimes { get; private set; }

        /// <summary>
        /// 购买得到的金条。
        /// </summary>
        public int coin { get; private set; }

        /// <summary>
        /// 宝箱数量。
        /// </summary>
        public int baoxiang { get; private set; }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // For example, "2\tp2\t-50%\t600\t10\t3\t100\t1" gives money 600, adcoin 10, adtimes
            // 3, coin 100 and baoxiang 1. An empty preferential column stays an empty string, but
            // every numeric column has to parse.
            string[] columnStrings = dataRowString.Split('\t');
            int index = 0;
            m_Id = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            appleProductId = columnStrings[index++];
            preferential = columnStrings[index++];
            money = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            adcoin = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            adtimes = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            coin = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            baoxiang = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            return true;
        }
    }
}

/*
 * Parses a magic-keeper row of nine tab-separated columns. These are the id, the name, the name
 * and favourite colours and the favourite's name (all kept as raw text), the favourite commodity
 * id, the unlock cost, and the base and per-level additions.
 */
using System.Globalization;
using UnityGameFramework.Runtime;

namespace Restaurant
{
    /// <summary>
    /// 魔法店长配置表。
    /// </summary>
    public class DRMagicStoreKeeper : DataRowBase
    {
        private int m_Id = 0;

        public override int Id
        {
            get { return m_Id; }
        }

        public string Name { get; private set; }

        public string NameColor { get; private set; }

        public string FavColor { get; private set; }

        public string FavName { get; private set; }

        public int FavoriteCommodityId { get; private set; }

        public int UnlockCost { get; private set; }

        public float BaseAdd { get; private set; }

        public float LevelAdd { get; private set; }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // The two additions are floats parsed in the invariant culture, so "0.15" gives 0.15f
            // on any locale. The unlock cost must be a whole number, or int.Parse throws.
            string[] columnStrings = dataRowString.Split('\t');
            int index = 0;
            m_Id = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            Name = columnStrings[index++];
            NameColor = columnStrings[index++];
            FavColor = columnStrings[index++];
            FavName = columnStrings[index++];
            FavoriteCommodityId = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            UnlockCost = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            BaseAdd = float.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            LevelAdd = float.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            return true;
        }
    }
}

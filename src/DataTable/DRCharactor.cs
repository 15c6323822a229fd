/*
 * Parses a character-table row of two tab-separated columns: the id and the asset path, kept as
 * text.
 */
using System.Globalization;
using UnityGameFramework.Runtime;

namespace Restaurant
{
    /// <summary>
    /// 角色配置表，游客和店员共用。
    /// </summary>
    public class DRCharactor : DataRowBase
    {
        private int m_Id = 0;

        public override int Id
        {
            get { return m_Id; }
        }

        public string AssetPath { get; private set; }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // Extra columns are ignored and a missing second column throws. "4\tChar/guest" gives
            // Id 4.
            string[] columnStrings = dataRowString.Split('\t');
            int index = 0;
            m_Id = int.Parse(columnStrings[index++], CultureInfo.InvariantCulture);
            AssetPath = columnStrings[index++];
            return true;
        }
    }
}

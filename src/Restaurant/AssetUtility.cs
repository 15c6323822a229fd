/*
 * Builds the asset paths of data files from their names.
 */
using GameFramework;
using UnityGameFramework.Runtime;

namespace Restaurant.Game
{
    public static class AssetUtility
    {
        /// <summary>
        /// Returns "Assets/GameMain/DataTables/&lt;name&gt;.txt" for LoadType.Text and ".bytes" for
        /// any other load type; ("Shop", LoadType.Text) gives
        /// "Assets/GameMain/DataTables/Shop.txt".
        /// </summary>
        public static string GetDataTableAsset(string assetName, LoadType loadType)
        {
            return Utility.Text.Format("Assets/GameMain/DataTables/{0}.{1}", assetName, loadType == LoadType.Text ? "txt" : "bytes");
        }

        /// <summary>
        /// Builds the same kind of path under Assets/GameMain/Localization, with the same choice of
        /// extension.
        /// </summary>
        public static string GetDictionaryAsset(string assetName, LoadType loadType)
        {
            return Utility.Text.Format("Assets/GameMain/Localization/{0}.{1}", assetName, loadType == LoadType.Text ? "txt" : "bytes");
        }
    }
}

// Replaces the GameFramework / UnityGameFramework (UGF) framework's Localization component and the asset LoadType:
// a dictionary file holds one "key<TAB>value" entry per line ('#' lines are comments). Written from the callers in
// src/, not from the framework's source.
using System.Collections.Generic;
using GameFramework;

namespace GameFramework
{
    public enum LoadType
    {
        Text
    }
}

namespace UnityGameFramework.Runtime
{
    public sealed class LocalizationComponent : GameFrameworkComponent
    {
        private readonly Dictionary<string, string> m_Dictionary = new Dictionary<string, string>();

        /// <summary>
        /// Reads the dictionary at once from its asset path under the program's folder; its entries are added to
        /// (or replace) the ones loaded before.
        /// </summary>
        public void LoadDictionary(string dictionaryName, string dictionaryAssetName, LoadType loadType, int priority, object userData)
        {
            foreach (string line in ResourceComponent.ReadDataLines(dictionaryAssetName))
            {
                string[] entry = line.Split('\t', 2);
                m_Dictionary[entry[0]] = entry[1];
            }
        }

        public string GetString(string key)
        {
            return m_Dictionary.TryGetValue(key, out string value) ? value : Utility.Text.Format("<NoKey>{0}", key);
        }
    }
}

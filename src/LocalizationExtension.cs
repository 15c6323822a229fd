/*
 * Loads a localization dictionary by name, resolving its asset path through AssetUtility and
 * loading it with priority 100. An empty name only logs a warning.
 */
using UnityEngine;
using UnityGameFramework.Runtime;
using GameFramework;
using Restaurant.Game;

public static class LocalizationExtension
{
    public static void LoadDictionary(this LocalizationComponent localizationComponent, string dictionaryName, LoadType loadType, object userData = null)
    {
        if (string.IsNullOrEmpty(dictionaryName))
        {
            Log.Warning("Dictionary name is invalid.");
            return;
        }

        localizationComponent.LoadDictionary(dictionaryName, AssetUtility.GetDictionaryAsset(dictionaryName, loadType),
            loadType, 100, userData);
    }
}

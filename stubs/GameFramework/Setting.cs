// Replaces the GameFramework / UnityGameFramework (UGF) framework's Setting component: settings are kept in
// PlayerPrefs, objects as JSON. Written from the callers in src/, not from the framework's source.
using GameFramework;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class SettingComponent : GameFrameworkComponent
    {
        /// <summary>
        /// In this stub, a null or empty setting name goes straight to PlayerPrefs here and in
        /// every other method, unlike GameFramework's setting manager, which throws on an invalid
        /// name.
        /// </summary>
        public bool GetBool(string settingName)
        {
            return PlayerPrefs.GetInt(settingName, 0) != 0;
        }

        public void SetBool(string settingName, bool value)
        {
            PlayerPrefs.SetInt(settingName, value ? 1 : 0);
        }

        public int GetInt(string settingName, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(settingName, defaultValue);
        }

        public void SetInt(string settingName, int value)
        {
            PlayerPrefs.SetInt(settingName, value);
        }

        public string GetString(string settingName, string defaultValue = "")
        {
            return PlayerPrefs.GetString(settingName, defaultValue);
        }

        public void SetString(string settingName, string value)
        {
            PlayerPrefs.SetString(settingName, value);
        }

        public T GetObject<T>(string settingName, T defaultObj)
        {
            string json = PlayerPrefs.GetString(settingName);
            return string.IsNullOrEmpty(json) ? defaultObj : Utility.Json.ToObject<T>(json);
        }

        public void SetObject<T>(string settingName, T obj)
        {
            PlayerPrefs.SetString(settingName, Utility.Json.ToJson(obj));
        }

        public void Save()
        {
            PlayerPrefs.Save();
        }
    }
}

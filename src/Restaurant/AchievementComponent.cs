/*
 * Loads achievement definitions from the data table, restores saved progress for each one, routes
 * game events to them and saves their state on pause and quit. Achievements are kept per island
 * id, and key 0 holds the ones shared by every island. Lookups and event dispatch always include
 * key 0, then the given island. Load must run before events arrive, or the lists stay empty, and
 * the DRAchievement data table must already be loaded. Save writes one JSON string holding every
 * achievement's state keyed by its Id.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using static Restaurant.Game.ShopGame;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Restaurant
{
    public class AchievementComponent : GameFrameworkComponent
    {
        /// <summary>
        /// Achievements keyed by island id; key 0 holds the ones that apply whatever the current
        /// island.
        /// </summary>
        private Dictionary<int, List<IAchievement>> achievements = new Dictionary<int, List<IAchievement>>();

        #region 读取成就数据

        /// <summary>
        /// Saved progress wrapper: Unity serialization does not store Dictionary fields, so the
        /// callbacks flatten the map into index-aligned key and value arrays before serializing and
        /// rebuild it afterwards.
        /// </summary>
        [Serializable]
        private class AchievementStateCollection: ISerializationCallbackReceiver
        {
            /// <summary>
            /// 成就进度信息
            /// </summary>
            private Dictionary<string, AchievementState> states = new Dictionary<string, AchievementState>();

            [SerializeField]
            private string[] _keys;
            [SerializeField]
            private AchievementState[] _values;

            public AchievementState GetById(string id)
            {
                AchievementState state;
                if(states.TryGetValue(id, out state)){
                    return state;
                }
                return null;
            }

            public void Add(string id, AchievementState state)
            {
                states.Add(id, state);
            }

            /// <summary>
            /// Pairs keys and values by index, so both arrays must have the same length; a repeated
            /// key makes Dictionary.Add throw.
            /// </summary>
            void ISerializationCallbackReceiver.OnAfterDeserialize()
            {
                var count = _keys.Length;
                states = new Dictionary<string, AchievementState>();
                for (var i = 0; i < count; i++)
                {
                    states.Add(_keys[i], _values[i]);
                }
            }

            /// <summary>
            /// A Dictionary's Keys and Values enumerate in matching order, so index i in both
            /// arrays refers to the same entry.
            /// </summary>
            void ISerializationCallbackReceiver.OnBeforeSerialize()
            {
                var count = states.Count;
                _keys = new string[count];
                states.Keys.CopyTo(_keys, 0);
                _values = new AchievementState[count];
                states.Values.CopyTo(_values, 0);
            }
        }

        #endregion

        /// <summary>
        /// 是否可以完成任务
        /// </summary>
        /// <returns></returns>
        public bool TaskCanComplete(int islands)
        {
            // Returns true as soon as any shared (key 0) or island-specific achievement has
            // reached its target but has not been fetched; when islands is 0 the shared list is
            // simply checked twice.
            if (achievements.ContainsKey(0))
            {
                for (int i = 0; i < achievements[0].Count; i++)
                {
                    if(!achievements[0][i].Fetched && achievements[0][i].Reached)
                    {
                        return true;
                    }
                }
            }
            if (achievements.ContainsKey(islands))
            {
                for (int i = 0; i < achievements[islands].Count; i++)
                {
                    if(!achievements[islands][i].Fetched && achievements[islands][i].Reached)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 成就列表
        /// </summary>
        /// <returns></returns>
        public List<IAchievement> GetAchievementList(int islandId=0)
        {
            // Builds a fresh list on each call, shared achievements first and then those of
            // islandId when it is positive, so callers can change it without touching the stored
            // lists.
            List<IAchievement> list = new List<IAchievement>();
            List<IAchievement> tempList;
            if (achievements.TryGetValue(0, out tempList))
            {
                list.AddRange(tempList);
            }
            if (islandId > 0 && achievements.TryGetValue(islandId, out tempList))
            {
                list.AddRange(tempList);
            }

            return list;
        }

        private void InitAchievementList(IDataTable<DRAchievement> achievementTable, AchievementStateCollection stateCollection = null)
        {
            // First pass groups rows as island id, then group id, then rows; each group of rows
            // becomes one staged achievement.
            Dictionary<int, Dictionary<int, List<DRAchievement>>> groupList = new Dictionary<int, Dictionary<int, List<DRAchievement>>>();
            foreach (var drAchievement in achievementTable.GetAllDataRows())
            {
                Dictionary<int, List<DRAchievement>> islandCol;
                if (!groupList.TryGetValue(drAchievement.IslandId, out islandCol))
                {
                    islandCol = new Dictionary<int, List<DRAchievement>>();
                    groupList.Add(drAchievement.IslandId, islandCol);
                }

                List<DRAchievement> lst;
                if (!islandCol.TryGetValue(drAchievement.GroupId, out lst))
                {
                    lst = new List<DRAchievement>();
                    islandCol.Add(drAchievement.GroupId, lst);
                }

                lst.Add(drAchievement);
            }

            foreach (var pair in groupList)
            {
                List<IAchievement> list;
                if (!achievements.TryGetValue(pair.Key, out list))
                {
                    list = new List<IAchievement>();
                    achievements.Add(pair.Key, list);
                }

                foreach (var achievementList in pair.Value)
                {
                    Achievement achievement = null;
                    // The group's type comes from its first row; a type not listed here leaves
                    // achievement null, so that group is skipped and gets no saved state.
                    switch (achievementList.Value[0].AchievementType)
                    {

                        case AchievementType.CollectMoney:
                            achievement = new AchievementCollectMoney(achievementList.Value);
                            list.Add(achievement);
                            break;
                        case AchievementType.UpgradeCounter:
                            achievement = new AchievementUpgradeCounter(achievementList.Value);
                            list.Add(achievement);
                            break;
                        case AchievementType.UnlockCounter:
                            achievement = new AchievementUnlockCounter(achievementList.Value);
                            list.Add(achievement);
                            break;
                        case AchievementType.UnlockDirector:
                            achievement = new AchievementUnlockDirector(achievementList.Value);
                            list.Add(achievement);
                            break;
                        case AchievementType.UpgradeManager:
                            achievement = new AchievementUpgradeManager(achievementList.Value);
                            list.Add(achievement);
                            break;
                        case AchievementType.Prestige:
                            achievement = new AchievementPrestige(achievementList.Value);
                            list.Add(achievement);
                            break;
                    }

                    // Saved progress is matched by achievement Id; GetById returns null for an Id
                    // with no saved entry, and that null is passed on to UpdateState.
                    if (achievement != null && stateCollection != null)
                    {
                        achievement.UpdateState(stateCollection.GetById(achievement.Id));
                    }
                }
                
            }
        }

        public void Load()
        {
            AchievementStateCollection stateCollection = null;
            string data = GameEntry.Setting.GetString(Constant.DataSaveKey.Achievement);
            if (!string.IsNullOrEmpty(data))
            {
                try
                {
                    // A save that cannot be parsed is logged and ignored, so achievements are
                    // built without saved progress instead of the load failing.
                    stateCollection = GameFramework.Utility.Json.ToObject<AchievementStateCollection>(data);
                }
                catch (Exception e)
                {
                   Log.Error(e);
                }
            }
            InitAchievementList(GameEntry.DataTable.GetDataTable<DRAchievement>(), stateCollection);
        }

        public void Save()
        {
            AchievementStateCollection col = new AchievementStateCollection();
            // Gathers the current state of every achievement on every island; two achievements
            // with the same Id would make Add throw.
            foreach (var list in achievements.Values)
            {
                foreach (var achievement in list)
                {
                    col.Add(achievement.Id, achievement.State);
                }
            }

            string data = GameFramework.Utility.Json.ToJson(col);
            Debug.LogError("[AchievementComponent] save state:" + data);
            // Settings are only written and flushed when serialization produced a string.
            if (data != null)
            {
                GameEntry.Setting.SetString(Constant.DataSaveKey.Achievement, data);
                GameEntry.Setting.Save();
            }
        }

        private void OnApplicationPause(bool pause)
        {
            // Saves when the app goes to the background, not when it resumes.
            if (pause)
            {
                Save();
            }
        }

        private void OnApplicationQuit()
        {
            Save();
        }

        public void OnEvent(object sender, EventArgs e)
        {
            // Events that are not ShopGameEventArgs carry no island, so they reach only the shared
            // achievements.
            var islandId = 0;
            if (e is ShopGameEventArgs)
            {
                islandId = ((ShopGameEventArgs) e).IslandId;
            }

            List<IAchievement> tempList;
            if (achievements.TryGetValue(0, out tempList))
            {
                foreach (var achievement in tempList)
                {
                    // Every achievement receives every event; each subclass ignores event types it
                    // does not track.
                    achievement.DealEvent(sender, e);
                }
            }
            if (islandId > 0 && achievements.TryGetValue(islandId, out tempList))
            {
                foreach (var achievement in tempList)
                {
                    achievement.DealEvent(sender, e);
                }
            }
        }
    }
}

/*
 * Stores the section table and groups levels under it. Each SectionData row holds its rewards and
 * lock settings, and AddLevelData appends levels and groups them by kingdom. SectionDataSerialize
 * rebuilds DicSectionDatas from the serialized list after loading.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace PriroNex
{
    [Serializable]
    public class SectionData
    {
        public int Id;
        public string Name;
        public int AwardGold;
        public List<int> RewardsPropsID;
        public List<int> RewardsPropsNum;
        public int BackgroudSprite;
        public int LockSprite;
        public bool BLock;
        public int LockID;
        /// <summary>
        /// These runtime fields are marked NonSerialized, and Unity does not serialize KingDatasDic
        /// because it is a dictionary. None of the grouping is stored with the asset; it exists
        /// only after AddLevelData calls.
        /// </summary>
        [NonSerialized] public List<LevelData> LevelDatas = new List<LevelData>();
        [NonSerialized] public int levelCount = 0;
        [NonSerialized] public List<KingData> KingDatasList = new List<KingData>();
        public Dictionary<int, KingData> KingDatasDic = new Dictionary<int, KingData>();
        [NonSerialized] public int KingCount = 0;

        public void AddLevelData(LevelData data)
        {
            LevelDatas.Add(data);
            levelCount = levelCount + 1;
            if (!KingDatasDic.ContainsKey(data.KingdomID))
            {
                // A kingdom's KingData takes its ChapterID from the first level seen with that
                // KingdomID. Example: adding levels with kingdoms 1, 1 and 2 gives levelCount 3,
                // KingCount 2, and KingDatasList ordered 1 then 2.
                KingData kingData = new KingData(data.KingdomID, data.ChapterID);
                KingDatasList.Add(kingData);
                KingDatasDic.Add(data.KingdomID, kingData);
                KingCount = KingCount + 1;
            }

            KingDatasDic[data.KingdomID].AddLevelDatas(data);
        }
    }

    public class SectionDataSerialize : ScriptableObject, ISerializationCallbackReceiver
    {
        public Dictionary<int, SectionData> DicSectionDatas = new Dictionary<int, SectionData>();
        public List<SectionData> mSectionDatas = new List<SectionData>();
        public SectionData GetSectionDataData(int id)
        {
            SectionData data = null;
            DicSectionDatas.TryGetValue(id, out data);

            return data;
        }

        public void OnBeforeSerialize()
        {

        }

        public void OnAfterDeserialize()
        {
            DicSectionDatas.Clear();

            SectionData data = null;
            for (int i = 0; i < mSectionDatas.Count; i++)
            {
                data = mSectionDatas[i];
                DicSectionDatas.Add(data.Id, data);
            }
        }
    }
}

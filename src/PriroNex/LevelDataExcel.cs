/*
 * Stores the level table. Each row carries gold rewards, reward lists, difficulty, question count
 * and ids, boss and kingdom sprites, and its kingdom and chapter ids. The serialized list is
 * indexed into DicLevelDatas by Id after each load.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace PriroNex
{
    [Serializable]
    public class LevelData
    {
        public int Id;
        public int AwardGold;
        public List<int> RewardsPropsID;
        public List<int> RewardsID;
        public List<int> RewardsPropsNum;
        public int BasicGold;
        public int BasicNum;
        public double Difficult;
        public int QuestionNum;
        public int BossSpriteID;
        public int BossLockSpriteID;
        public int KingdomID;
        public string KingdomName;
        public int KindomSprite;
        public int KindomLockSprite;
        public List<int> QuestionID;
        public int Effect;
        public int ChapterID;
    }

    public class LevelDataSerialize : ScriptableObject, ISerializationCallbackReceiver
    {
        public Dictionary<int, LevelData> DicLevelDatas = new Dictionary<int, LevelData>();
        public List<LevelData> mLevelDatas = new List<LevelData>();
        /// <summary>
        /// Returns null when the id is missing.
        /// </summary>
        public LevelData GetLevelDataData(int id)
        {
            LevelData data = null;
            DicLevelDatas.TryGetValue(id, out data);

            return data;
        }

        public void OnBeforeSerialize()
        {

        }

        public void OnAfterDeserialize()
        {
            // Clearing first lets the rebuild run again on a later load without duplicate-key
            // errors.
            DicLevelDatas.Clear();

            LevelData data = null;
            for (int i = 0; i < mLevelDatas.Count; i++)
            {
                data = mLevelDatas[i];
                // Duplicate Ids make Add throw ArgumentException; rows before the duplicate stay
                // indexed and later ones do not.
                DicLevelDatas.Add(data.Id, data);
            }
        }
    }
}

/*
 * Stores the section rewards table of id, path and description rows. Unity serializes only
 * mSectionRewardss, and OnAfterDeserialize rebuilds DicSectionRewardss from it for lookup by Id.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace PriroNex
{
    [Serializable]
    public class SectionRewards
    {
        public int Id;
        public string Path;
        public string Des;
    }

    public class SectionRewardsSerialize : ScriptableObject, ISerializationCallbackReceiver
    {
        public Dictionary<int, SectionRewards> DicSectionRewardss = new Dictionary<int, SectionRewards>();
        public List<SectionRewards> mSectionRewardss = new List<SectionRewards>();
        /// <summary>
        /// Returns null if no row has the id.
        /// </summary>
        public SectionRewards GetSectionRewardsData(int id)
        {
            SectionRewards data = null;
            DicSectionRewardss.TryGetValue(id, out data);

            return data;
        }

        public void OnBeforeSerialize()
        {

        }

        public void OnAfterDeserialize()
        {
            DicSectionRewardss.Clear();

            SectionRewards data = null;
            for (int i = 0; i < mSectionRewardss.Count; i++)
            {
                data = mSectionRewardss[i];
                // A duplicate Id makes Add throw ArgumentException, leaving the dictionary partly
                // filled.
                DicSectionRewardss.Add(data.Id, data);
            }
        }
    }
}

/*
 * Stores the dress-up table. The serialized mDressUpDates list is the source of truth, and
 * DicDressUpDates is refilled from it after every deserialization so GetDressUpDateData can find
 * rows by Id.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace PriroNex
{
    [Serializable]
    public class DressUpDate
    {
        public int Id;
        public string Name;
        public int DressUpType;
        public int IconResourceID;
        public int ResourceID;
        public string DressUpExplain;
    }

    public class DressUpDateSerialize : ScriptableObject, ISerializationCallbackReceiver
    {
        public Dictionary<int, DressUpDate> DicDressUpDates = new Dictionary<int, DressUpDate>();
        public List<DressUpDate> mDressUpDates = new List<DressUpDate>();
        public DressUpDate GetDressUpDateData(int id)
        {
            DressUpDate data = null;
            DicDressUpDates.TryGetValue(id, out data);

            return data;
        }

        /// <summary>
        /// Empty because nothing is derived for saving; changes made only to the dictionary are not
        /// written back to the list.
        /// </summary>
        public void OnBeforeSerialize()
        {

        }

        public void OnAfterDeserialize()
        {
            DicDressUpDates.Clear();

            DressUpDate data = null;
            for (int i = 0; i < mDressUpDates.Count; i++)
            {
                data = mDressUpDates[i];
                // A duplicate Id makes Add throw ArgumentException.
                DicDressUpDates.Add(data.Id, data);
            }
        }
    }
}

/*
 * Stores the UI table of id, name and UILevel rows. After deserialization, DicUIDatas is refilled
 * from the serialized list so rows can be found by Id.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace PriroNex
{
    [Serializable]
    public class UIData
    {
        public int Id;
        public string Name;
        public int UILevel;
    }

    public class UIDataSerialize : ScriptableObject, ISerializationCallbackReceiver
    {
        public Dictionary<int, UIData> DicUIDatas = new Dictionary<int, UIData>();
        public List<UIData> mUIDatas = new List<UIData>();
        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public UIData GetUIDataData(int id)
        {
            UIData data = null;
            DicUIDatas.TryGetValue(id, out data);

            return data;
        }

        /// <summary>
        /// Empty because the list is already the stored form, so nothing is prepared before saving.
        /// </summary>
        public void OnBeforeSerialize()
        {

        }

        public void OnAfterDeserialize()
        {
            DicUIDatas.Clear();

            UIData data = null;
            for (int i = 0; i < mUIDatas.Count; i++)
            {
                data = mUIDatas[i];
                // Duplicate Ids throw ArgumentException.
                DicUIDatas.Add(data.Id, data);
            }
        }
    }
}

/*
 * Stores the shape items table, one row per item with its shape, colour, edge and angle counts and
 * resource id. The list is serialized, and DicItemsDatas is rebuilt from it after loading for
 * lookup by Id.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace PriroNex
{
    [Serializable]
    public class ItemsData
    {
        public int Id;
        public int Shape;
        public int Color;
        public int EdgeCount;
        public bool bRegulation;
        public int RightAngle;
        public int AcuteAngle;
        public int ObtuseAngle;
        public bool CanChangeColor;
        public int ResouceID;
        public int Pattern;
    }

    public class ItemsDataSerialize : ScriptableObject, ISerializationCallbackReceiver
    {
        public Dictionary<int, ItemsData> DicItemsDatas = new Dictionary<int, ItemsData>();
        public List<ItemsData> mItemsDatas = new List<ItemsData>();
        /// <summary>
        /// A missing id returns null rather than throwing an exception.
        /// </summary>
        public ItemsData GetItemsDataData(int id)
        {
            ItemsData data = null;
            DicItemsDatas.TryGetValue(id, out data);

            return data;
        }

        public void OnBeforeSerialize()
        {

        }

        public void OnAfterDeserialize()
        {
            // Clearing first keeps a repeated deserialization from adding the same ids twice and
            // throwing.
            DicItemsDatas.Clear();

            ItemsData data = null;
            for (int i = 0; i < mItemsDatas.Count; i++)
            {
                data = mItemsDatas[i];
                DicItemsDatas.Add(data.Id, data);
            }
        }
    }
}

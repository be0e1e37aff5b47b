/*
 * Stores the props table used by the shop and the sign-in popup. Unity keeps mPropsDates, and
 * OnAfterDeserialize rebuilds DicPropsDates by Id; ShopPanel reads that dictionary directly.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace PriroNex
{
    [Serializable]
    public class PropsDate
    {
        public int Id;
        public string PropsName;
        public int PropsValue;
        public int PropsType;
        public int PropsIconResourceID;
        public string PropsExplain;
        public List<string> Tips;
        public string PropsStroy;
        public int PropsNameResourceID;
    }

    public class PropsDateSerialize : ScriptableObject, ISerializationCallbackReceiver
    {
        public Dictionary<int, PropsDate> DicPropsDates = new Dictionary<int, PropsDate>();
        public List<PropsDate> mPropsDates = new List<PropsDate>();
        /// <summary>
        /// Returns null for a missing id, whereas ShopPanel's direct Props[ID] indexing throws
        /// instead.
        /// </summary>
        public PropsDate GetPropsDateData(int id)
        {
            PropsDate data = null;
            DicPropsDates.TryGetValue(id, out data);

            return data;
        }

        public void OnBeforeSerialize()
        {

        }

        public void OnAfterDeserialize()
        {
            // Clearing first keeps a second deserialization from re-adding existing ids.
            DicPropsDates.Clear();

            PropsDate data = null;
            for (int i = 0; i < mPropsDates.Count; i++)
            {
                data = mPropsDates[i];
                // A repeated Id throws ArgumentException from Add.
                DicPropsDates.Add(data.Id, data);
            }
        }
    }
}

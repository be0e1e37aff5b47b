/*
 * Stores the table of named integer constants. Unity serializes only the list, and
 * OnAfterDeserialize indexes it into DicConstNumbers by the string Key, not by Id.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace PriroNex
{
    [Serializable]
    public class ConstNumber
    {
        public int Id;
        public string Key;
        public int Number;
        public string Remarks;
    }

    public class ConstNumberSerialize : ScriptableObject, ISerializationCallbackReceiver
    {
        public Dictionary<string, ConstNumber> DicConstNumbers = new Dictionary<string, ConstNumber>();
        public List<ConstNumber> mConstNumbers = new List<ConstNumber>();
        /// <summary>
        /// Lookup is by Key, is case-sensitive, and returns null for an unknown key.
        /// </summary>
        public ConstNumber GetConstNumberData(string key)
        {
            ConstNumber data = null;
            DicConstNumbers.TryGetValue(key, out data);

            return data;
        }

        public void OnBeforeSerialize()
        {

        }

        public void OnAfterDeserialize()
        {
            DicConstNumbers.Clear();

            ConstNumber data = null;
            for (int i = 0; i < mConstNumbers.Count; i++)
            {
                data = mConstNumbers[i];
                // A repeated Key throws ArgumentException here, and a null Key throws
                // ArgumentNullException.
                DicConstNumbers.Add(data.Key, data);
            }
        }
    }
}

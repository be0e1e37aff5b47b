/*
 * Stores the payment table, indexed by Id through DicPayDares after loading and also searchable by
 * its HuaWeiID string.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace PriroNex
{
    [Serializable]
    public class PayDare
    {
        public int Id;
        public string PayName;
        public int PayNameId;
        public int PayValue;
        public List<int> RewardsPropsID;
        public List<int> RewardsPropsNum;
        public int PayGold;
        public int PayValueId;
        public List<int> DressIDList;
        public int DressId;
        public int AllPreviewId;
        public int LabelId;
        public int Type;
        public bool IsShow;
        public string HuaWeiID;
        public int LockID;//解锁获得Id
    }

    public class PayDareSerialize : ScriptableObject, ISerializationCallbackReceiver
    {
        public Dictionary<int, PayDare> DicPayDares = new Dictionary<int, PayDare>();
        public List<PayDare> mPayDares = new List<PayDare>();
        public PayDare GetPayDareData(int id)
        {
            PayDare data = null;
            DicPayDares.TryGetValue(id, out data);

            return data;
        }

        public void OnBeforeSerialize()
        {

        }

        public void OnAfterDeserialize()
        {
            DicPayDares.Clear();

            PayDare data = null;
            for (int i = 0; i < mPayDares.Count; i++)
            {
                data = mPayDares[i];
                // A duplicate Id throws ArgumentException.
                DicPayDares.Add(data.Id, data);
            }
        }

        /// <summary>
        /// Searches the list directly rather than the dictionary, so it works even before the
        /// dictionary is rebuilt. It returns the first row whose HuaWeiID exactly equals the
        /// argument (case-sensitive), or null when none match. A null argument matches a row whose
        /// HuaWeiID is null.
        /// </summary>
        public PayDare GetPayDareByHuaWeiID(string huaweiid)
        {
            return mPayDares.Find(x => x.HuaWeiID == huaweiid);
        }
    }
}

/*
 * Stores the daily sign-in reward table. The serialized list is indexed by Id into DicSignInDates
 * after loading, and SigninBtnprop looks rows up with the number parsed from a button's name.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace PriroNex
{
    [Serializable]
    public class SignInDate
    {
        public int Id;
        public int AwardGold;
        public int PropsID;
        public int PropsNum;
        public int DressID;
        public int PropsIconResourceID;
    }

    public class SignInDateSerialize : ScriptableObject, ISerializationCallbackReceiver
    {
        public Dictionary<int, SignInDate> DicSignInDates = new Dictionary<int, SignInDate>();
        public List<SignInDate> mSignInDates = new List<SignInDate>();
        /// <summary>
        /// An id with no row returns null.
        /// </summary>
        public SignInDate GetSignInDateData(int id)
        {
            SignInDate data = null;
            DicSignInDates.TryGetValue(id, out data);

            return data;
        }

        public void OnBeforeSerialize()
        {

        }

        public void OnAfterDeserialize()
        {
            // Clearing first lets a repeated load rebuild the dictionary without duplicate keys.
            DicSignInDates.Clear();

            SignInDate data = null;
            for (int i = 0; i < mSignInDates.Count; i++)
            {
                data = mSignInDates[i];
                // A repeated Id throws ArgumentException from Add.
                DicSignInDates.Add(data.Id, data);
            }
        }
    }
}

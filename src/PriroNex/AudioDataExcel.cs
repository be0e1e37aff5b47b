/*
 * Holds the audio table as a ScriptableObject. Unity serializes the mAudioDatas list but not
 * dictionaries, so OnAfterDeserialize rebuilds DicAudioDatas from the list after loading.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace PriroNex
{
    [Serializable]
    public class AudioData
    {
        public int Id;
        public int type;
        public string Des;
        public int ResourecID;
    }

    public class AudioDataSerialize : ScriptableObject, ISerializationCallbackReceiver
    {
        public Dictionary<int, AudioData> DicAudioDatas = new Dictionary<int, AudioData>();
        public List<AudioData> mAudioDatas = new List<AudioData>();
        /// <summary>
        /// Returns null when no row has this id.
        /// </summary>
        public AudioData GetAudioDataData(int id)
        {
            AudioData data = null;
            DicAudioDatas.TryGetValue(id, out data);

            return data;
        }

        public void OnBeforeSerialize()
        {

        }

        public void OnAfterDeserialize()
        {
            DicAudioDatas.Clear();

            AudioData data = null;
            for (int i = 0; i < mAudioDatas.Count; i++)
            {
                data = mAudioDatas[i];
                // Two rows with the same Id make Dictionary.Add throw ArgumentException and stop
                // the rebuild partway.
                DicAudioDatas.Add(data.Id, data);
            }
        }
    }
}

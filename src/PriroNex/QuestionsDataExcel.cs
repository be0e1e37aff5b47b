/*
 * Stores the question table. Each row has its text, answer id, answer strings, audio id, colour
 * and pattern settings and an AnswerList. The serialized list is indexed by Id into
 * DicQuestionsDatas after loading.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace PriroNex
{
    [Serializable]
    public class QuestionsData
    {
        public int Id;
        public string Des;
        public int Answer;
        public string RandomAnswer;
        public string WrongAnswer;
        public int AudioID;
        [SerializeField] public int ColorType;
        [SerializeField] public int Pattern;
        [SerializeField] public bool BModifyColor;
        /// <summary>
        /// Starts as an empty list rather than null when a row is created in code.
        /// </summary>
        [SerializeField] public List<int> AnswerList = new List<int>();
    }

    public class QuestionsDataSerialize : ScriptableObject, ISerializationCallbackReceiver
    {
        public Dictionary<int, QuestionsData> DicQuestionsDatas = new Dictionary<int, QuestionsData>();
        public List<QuestionsData> mQuestionsDatas = new List<QuestionsData>();
        /// <summary>
        /// Returns null when the id is missing.
        /// </summary>
        public QuestionsData GetQuestionsDataData(int id)
        {
            QuestionsData data = null;
            DicQuestionsDatas.TryGetValue(id, out data);

            return data;
        }

        public void OnBeforeSerialize()
        {

        }

        public void OnAfterDeserialize()
        {
            DicQuestionsDatas.Clear();

            QuestionsData data = null;
            for (int i = 0; i < mQuestionsDatas.Count; i++)
            {
                data = mQuestionsDatas[i];
                // Duplicate Ids throw ArgumentException here.
                DicQuestionsDatas.Add(data.Id, data);
            }
        }
    }
}

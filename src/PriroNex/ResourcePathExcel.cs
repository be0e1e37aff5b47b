/*
 * Maps resource ids to path strings. The serialized list is indexed into DicResourcePaths by Id
 * after every load so GetResourcePathData can look up a path.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace PriroNex
{
    [Serializable]
    public class ResourcePath
    {
        public int Id;
        public string Path;
        public string Des;
    }

    public class ResourcePathSerialize : ScriptableObject, ISerializationCallbackReceiver
    {
        public Dictionary<int, ResourcePath> DicResourcePaths = new Dictionary<int, ResourcePath>();
        public List<ResourcePath> mResourcePaths = new List<ResourcePath>();
        /// <summary>
        /// A missing id returns null, not an empty entry.
        /// </summary>
        public ResourcePath GetResourcePathData(int id)
        {
            ResourcePath data = null;
            DicResourcePaths.TryGetValue(id, out data);

            return data;
        }

        public void OnBeforeSerialize()
        {

        }

        public void OnAfterDeserialize()
        {
            DicResourcePaths.Clear();

            ResourcePath data = null;
            for (int i = 0; i < mResourcePaths.Count; i++)
            {
                data = mResourcePaths[i];
                // Two rows sharing an Id make Add throw ArgumentException.
                DicResourcePaths.Add(data.Id, data);
            }
        }
    }
}

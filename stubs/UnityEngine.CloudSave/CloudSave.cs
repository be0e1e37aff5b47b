// Stand-in for UnityEngine.CloudSave (Unity's cloud save): a dataset per signed-in user and name, kept as JSON in
// Application.persistentDataPath/CloudSave/<userId>/<name>.json, and the stand-in's remote copy in
// CloudSave/remote/<userId>/<name>.json ({"key": {"Value": "...", "Version": n}}, Version rising with each write).
// A sync runs on a later frame through CloudSaveInitializer: keys changed remotely since the last sync come in,
// those changed on both sides go to OnConflict, local changes go out, then OnSuccess; a failure goes to OnError.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.CloudSave.Internal;
using UnityEngine.PlayerIdentity;

namespace UnityEngine.CloudSave
{
    public class CloudSave
    {
        readonly IPlayerIdentityCore identity;
        public CloudSave(IPlayerIdentityCore identity) { this.identity = identity; }

        /// <summary>The named dataset of the player signed in now.</summary>
        public IDataset OpenOrCreateDataset(string name) => new Dataset((PlayerIdentityManager)identity, name);
    }

    public interface IDataset
    {
        string Name { get; }
        string Get(string key);
        void Put(string key, string value);
        void SynchronizeAsync(ISyncCallback callback);
        void ResolveConflicts(IList<Record> records);
    }

    public interface ISyncCallback
    {
        /// <summary>Returns true to go on with the sync (after ResolveConflicts) and end in OnSuccess.</summary>
        bool OnConflict(IDataset dataset, IList<SyncConflict> conflicts);
        void OnError(IDataset dataset, DatasetSyncException syncEx);
        void OnSuccess(IDataset dataset);
    }

    public class Record
    {
        internal readonly string Key, Value;
        internal Record(string key, string value) { Key = key; Value = value; }
    }

    public class SyncConflict
    {
        internal readonly string Key;
        internal readonly Dataset.Entry Remote;
        internal SyncConflict(string key, Dataset.Entry remote) { Key = key; Remote = remote; }
        public Record ResolveWithRemoteRecord() => new Record(Key, Remote.Value);
    }

    public class DatasetSyncException : Exception
    {
        public DatasetSyncException(string message, Exception inner = null) : base(message, inner) { }
    }

    internal class Dataset : IDataset
    {
        /// <summary>A value; Version is the remote version it was last synced with, Dirty marks a change since.</summary>
        internal class Entry { public string Value { get; set; } public int Version { get; set; } public bool Dirty { get; set; } }

        readonly PlayerIdentityManager identity;
        readonly string user, file, remoteFile;
        readonly Dictionary<string, Entry> local;
        List<SyncConflict> unresolved = new List<SyncConflict>();
        public string Name { get; }

        internal Dataset(PlayerIdentityManager identity, string name)
        {
            this.identity = identity;
            user = identity.userId ?? throw new InvalidOperationException("CloudSave: no player is signed in");
            Name = name;
            var root = Path.Combine(Application.persistentDataPath, "CloudSave");
            file = Path.Combine(root, user, name + ".json");
            remoteFile = Path.Combine(root, "remote", user, name + ".json");
            local = Load(file);
        }

        static Dictionary<string, Entry> Load(string f) =>
            File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(f)) : new Dictionary<string, Entry>();
        static void Store(string f, Dictionary<string, Entry> d)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(f));
            File.WriteAllText(f, JsonSerializer.Serialize(d));
        }

        public string Get(string key) => local.TryGetValue(key, out var e) ? e.Value : null;

        public void Put(string key, string value)
        {
            if (!local.TryGetValue(key, out var e)) local[key] = e = new Entry();
            e.Value = value;
            e.Dirty = true;
            Store(file, local);
        }

        public void SynchronizeAsync(ISyncCallback callback)
        {
            if (!CloudSaveInitializer.Run(() => Synchronize(callback)))
                callback.OnError(this, new DatasetSyncException("CloudSaveInitializer.AttachToGameObject was not called"));
        }

        void Synchronize(ISyncCallback callback)
        {
            try
            {
                if (identity.userId != user) throw new DatasetSyncException($"the player of dataset {Name} is not signed in");
                var remote = Load(remoteFile);
                unresolved = new List<SyncConflict>();
                foreach (var (key, r) in remote)
                {
                    local.TryGetValue(key, out var l);
                    if (l != null && r.Version <= l.Version) continue;
                    if (l != null && l.Dirty && l.Value != r.Value) unresolved.Add(new SyncConflict(key, r));
                    else local[key] = new Entry { Value = r.Value, Version = r.Version };
                }
                Store(file, local);
                if (unresolved.Count > 0)
                {
                    if (!callback.OnConflict(this, unresolved.ToList())) return;
                    if (unresolved.Count > 0) throw new DatasetSyncException($"{unresolved.Count} conflicts in dataset {Name} left unresolved");
                }
                foreach (var (key, l) in local.Where(p => p.Value.Dirty))
                {
                    l.Version = (remote.TryGetValue(key, out var r) ? r.Version : 0) + 1;
                    l.Dirty = false;
                    remote[key] = new Entry { Value = l.Value, Version = l.Version };
                }
                Store(remoteFile, remote);
                Store(file, local);
            }
            catch (Exception e)
            {
                callback.OnError(this, e as DatasetSyncException ?? new DatasetSyncException(e.Message, e));
                return;
            }
            callback.OnSuccess(this);
        }

        public void ResolveConflicts(IList<Record> records)
        {
            foreach (var rec in records)
            {
                var c = unresolved.FirstOrDefault(x => x.Key == rec.Key);
                if (c == null) continue;
                unresolved.Remove(c);
                local[rec.Key] = new Entry { Value = rec.Value, Version = c.Remote.Version, Dirty = rec.Value != c.Remote.Value };
            }
            Store(file, local);
        }
    }
}

namespace UnityEngine.CloudSave.Internal
{
    /// <summary>Runs the datasets' syncs on the main thread, on the frame after they are asked for.</summary>
    public class CloudSaveInitializer : MonoBehaviour
    {
        static CloudSaveInitializer live;
        [NonSerialized] readonly Queue<Action> pending = new Queue<Action>();

        public static void AttachToGameObject(GameObject gameObject) =>
            live = gameObject.GetComponent<CloudSaveInitializer>() ?? gameObject.AddComponent<CloudSaveInitializer>();

        internal static bool Run(Action sync)
        {
            if (!live) return false;
            live.pending.Enqueue(sync);
            return true;
        }

        void Update()
        {
            for (int n = pending.Count; n > 0; n--) pending.Dequeue()();
        }
    }
}

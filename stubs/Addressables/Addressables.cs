// Stand-in for Unity's Addressables package (UnityEngine.AddressableAssets, ResourceManagement): assets
// load through the Resources stand-in at once; scene loads complete and add nothing (scenes are not
// written); downloads and download sizes complete over a few frames with a rising PercentComplete;
// Release frees nothing.
using System;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        public static AsyncOperationHandle<T> LoadAssetAsync<T>(object key)
        {
            var asset = Resources.Load(key.ToString(), typeof(T));
            return new AsyncOperationHandle<T>(new Operation(asset, asset != null, 1));
        }

        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single, bool activateOnLoad = true, int priority = 100)
        {
            Debug.Log("LoadScene " + key);
            return new AsyncOperationHandle<SceneInstance>(new Operation(new SceneInstance(), true, 1));
        }

        public static AsyncOperationHandle DownloadDependenciesAsync(object key, bool autoReleaseHandle = false) =>
            new AsyncOperationHandle(new Operation(null, true, 0).Run(4));

        /// <summary>
        /// The size is always 0 in this stub; Addressables reports the bytes still to be downloaded
        /// for the key.
        /// </summary>
        public static AsyncOperationHandle<long> GetDownloadSizeAsync(object key) =>
            new AsyncOperationHandle<long>(new Operation(0L, true, 0).Run(2));

        /// <summary>Lets go of a handle; the stand-in keeps nothing alive for one, so nothing is freed.</summary>
        public static void Release(AsyncOperationHandle handle) { }
    }
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance { }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    /// <summary>The work behind a handle: done at once, or over some frames.</summary>
    public class Operation
    {
        internal readonly object result;
        internal readonly bool succeeded;
        internal float percent;
        internal event Action done;

        internal Operation(object result, bool succeeded, float percent)
        {
            this.result = result;
            this.succeeded = succeeded;
            this.percent = percent;
        }

        internal Operation Run(int frames)
        {
            void Tick()
            {
                percent = Math.Min(1, percent + 1f / frames);
                if (percent < 1) return;
                PlayerLoop.Frame -= Tick;
                done?.Invoke();
            }
            PlayerLoop.Frame += Tick;
            return this;
        }

        internal bool IsDone => percent >= 1;
        internal AsyncOperationStatus Status => !IsDone ? AsyncOperationStatus.None : succeeded ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed;

        internal void OnDone(Action action)
        {
            if (IsDone) action();
            else done += action;
        }
    }

    public struct AsyncOperationHandle
    {
        readonly Operation op;
        internal AsyncOperationHandle(Operation op) { this.op = op; }
        public bool IsDone => op.IsDone;
        public float PercentComplete => op.percent;
        public AsyncOperationStatus Status => op.Status;
        public object Result => op.result;
        public event Action<AsyncOperationHandle> Completed
        {
            add { var self = this; op.OnDone(() => value(self)); }
            // Removing a handler does nothing in this stub, unlike Addressables, where it
            // unsubscribes; a handler once added still runs when the operation completes.
            remove { }
        }
    }

    public struct AsyncOperationHandle<T>
    {
        readonly Operation op;
        internal AsyncOperationHandle(Operation op) { this.op = op; }
        public bool IsDone => op.IsDone;
        public float PercentComplete => op.percent;
        public AsyncOperationStatus Status => op.Status;
        public T Result => op.result is T t ? t : default;
        public event Action<AsyncOperationHandle<T>> Completed
        {
            add { var self = this; op.OnDone(() => value(self)); }
            remove { }
        }
        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<T> h) => new AsyncOperationHandle(h.op);
    }
}

/*
 * Loads Unity assets by path or by resource ID and caches each loaded object by path, so repeated
 * requests are served from memory. The singleton is created on first use as a component on
 * GameManager's object, so that object must exist before any load. An ID is resolved to a path
 * through ExcelDataManager's resource-path table and then takes the path route.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.Rendering;
using PriroNex;

public class ResourceMgr : MonoBehaviour
{
    private Dictionary<string, UnityEngine.Object> ResourcePathDic;

    /// <summary>
    /// This stays null until ExcelDataManager has loaded the resource-path table, so ID-based loads
    /// depend on that load.
    /// </summary>
    private ResourcePathSerialize mResourcePathSerialize => ExcelDataManager.Instance.mResourcePathSerialize;

    private static ResourceMgr instance;

    public static ResourceMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameManager.Instance.AddManager<ResourceMgr>();
                instance.Init();
            }

            return instance;
        }
    }


    public void Init()
    {
        DontDestroyOnLoad(this.gameObject);

        ResourcePathDic = new Dictionary<string, UnityEngine.Object>();
    }

    public void LoadSprite(int resouceID, Action<Sprite> action)
    {
        ResourcePath resourcePath = mResourcePathSerialize.GetResourcePathData(resouceID);

        if (resourcePath == null)
        {
            Debug.LogError($"图集:{resouceID}resouceID没找到");
            return;
        }

        LoadSprite(resourcePath.Path, action);
    }

    public void LoadSprite(string name, Action<Sprite> action)
    {
        Load<Sprite>(name, (Sprite e) => { action?.Invoke(e); });
    }

    public void Load<T>(int resourceid, Action<T> action) where T : UnityEngine.Object

    {
        ResourcePath resourcePath = ExcelDataManager.Instance.mResourcePathSerialize.GetResourcePathData(resourceid);

        if (resourcePath == null)
        {
            Debug.LogError("资源ID不存在：" + resourceid);
            return;
        }


        Load<T>(resourcePath.Path, action);
    }

    public void Load<T>(string path, Action<T> action) where T : UnityEngine.Object
    {
        T prefab = default(T);

        // A cache hit invokes the callback synchronously, before Load returns. The cast throws if
        // the path was cached under a different type.
        if (ResourcePathDic.ContainsKey(path))
        {
            prefab = (T) ResourcePathDic[path];

            action?.Invoke(prefab);
            return;
        }

        var data = Addressables.LoadAssetAsync<T>(path);

        data.Completed += (e) =>
        {
            // If Addressables fails, Resources.Load is tried with the same path. If both fail, the
            // callback still runs with null and nothing is cached.
            if (data.Status !=AsyncOperationStatus.Succeeded)
            {
                Addressables.Release(data);
                prefab = Resources.Load<T>(path);

                if (prefab == null)
                {
                    Debug.LogError("路径出错请确认路径:" + path);
                }
            }
            else
            {
                prefab = data.Result;
            }

            // Two requests for an uncached path both start a load, and this check keeps the second
            // completion from adding a duplicate key.
            if (null != prefab && !ResourcePathDic.ContainsKey(path))
            {
                ResourcePathDic.Add(path, prefab);
            }

            action?.Invoke(prefab);
        };
    }
}

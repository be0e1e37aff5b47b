/*
 * Keeps one cloud-synced dataset, "CharacterInfo", for the signed-in player and syncs it through
 * CloudSave, resolving conflicts in favour of the remote copy. Init must run before Put, Get or
 * SyncData, since all of them use the dataset. Put writes only changed values and then syncs, and
 * its action runs after a successful sync, or at once if the value was unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.CloudSave;
using UnityEngine.CloudSave.Internal;
using UnityEngine.PlayerIdentity;

public class SaveManager : MonoBehaviour, ISyncCallback
{
     /// <summary>
     /// Computed once when the class is first used, so it keeps that day's date for the rest of the
     /// session.
     /// </summary>
     public static string OnlineTime = DateTime.Now.ToString("yyyy/MM/dd") + "OnlineTime";
    
    


    static public SaveManager Instance { get; private set; }

    CloudSave _cloudSave;

    public IDataset characterInfo { get; private set; }

    public const string Verified = "Verified";
    public const string SignContract = "SignContract";
    public CloudSave CloudSave
    {
        get
        {
            if (_cloudSave == null)
            {
                _cloudSave = new CloudSave(PlayerIdentityManager.Current);
            }

            return _cloudSave;
        }
    }

    public void Awake()
    {
        // Later copies remove only this component, not their GameObject.
        if (Instance == null)
        {
            // First instance created, make it the singleton.
            Instance = this;
            CloudSaveInitializer.AttachToGameObject(gameObject);
        }
        else
        {
            // We are already a Singleton.
            if (this != Instance)
                Destroy(this);
        }
    }
    
    public void Init()
    {
        characterInfo = CloudSave.OpenOrCreateDataset("CharacterInfo");
       
    }
    

    public bool OnConflict(IDataset dataset, IList<SyncConflict> conflicts)
    {
        Debug.Log("OnSyncConflict");

        // Resolve each conflict with the remote record.
        var results = new List<Record>();
        foreach (var conflict in conflicts)
        {
            // Every conflicting key takes the remote value, and the local change for that key is
            // discarded.
            results.Add(conflict.ResolveWithRemoteRecord());
        }

        dataset.ResolveConflicts(results);

        return true; // Return true to signal that OnSuccess should be invoked after resolution.
    }

    public void OnError(IDataset dataset, DatasetSyncException syncEx)
    {
        Debug.Log($"Sync failed for dataset : {dataset.Name}");
        Debug.LogException(syncEx);
    }

    public void OnSuccess(IDataset dataset)
    {
        Debug.Log($"Successfully synced for dataset: {dataset.Name}");

        if (dataset == characterInfo)
        {
            asyncAction?.Invoke();
            asyncAction = null;
        }
    }

    /// <summary>
    /// Only one pending action is held: a second SyncData before the first succeeds replaces it,
    /// and a failed sync leaves it in place.
    /// </summary>
    private Action asyncAction;
    public void SyncData(Action action=null)
    {
        // When the player is not logged in, nothing syncs and the action is never invoked.
        if (PlayerIdentityManager.Current.loginStatus == LoginStatus.LoggedIn)
        {
            asyncAction = action;
            characterInfo.SynchronizeAsync(this);
        }
    }

    public void Put(string key, string value, Action action = null)
    {
        if (characterInfo.Get(key) == value)
        {
            action?.Invoke();
            
            return;
        }
        
        characterInfo.Put(key, value);
        SyncData(action);
    }

    public string Get(string key)
    {
        return characterInfo.Get(key);
    }

    public void Delete(string key)
    {
        // Deleting stores an empty string rather than removing the key.
        Put(key, "");
    }

   
}

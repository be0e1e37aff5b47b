/*
 * Acts as the startup object kept across scenes: it starts data loading and adds managers as
 * components on itself.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    

    public static GameManager Instance;

    void Awake()
    {
        // Set first, because table loading reaches ResourceMgr.Instance, which adds itself to
        // GameManager.Instance.
        Instance = this;
        
        ExcelDataManager.Instance.Init();
        DontDestroyOnLoad(this);
        AddManager<SaveManager>();
        Debug.Log("启动游戏");
    }

    public T AddManager<T>() where T : MonoBehaviour
    {
        return this.gameObject.AddComponent<T>();
    }
}

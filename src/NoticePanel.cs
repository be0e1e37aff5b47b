/*
 * Single-button notice dialog. ShowUI accepts a NoticePanelData, displays its text and keeps its
 * configAction. The confirm button runs that action once and hides the panel. A null or wrongly
 * typed argument leaves the panel as it was.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class NoticePanel : MonoBehaviour
{
    public Button BtnConfig;
    public Text TextContent;
    private Action ConfigAction;
    
    private void Awake()
    {
        BtnConfig.onClick.AddListener(OnClickBtnConfig);
    }

    private void OnClickBtnConfig()
    {
        AudioManager.Instance.PlayAudio(5);
        if (ConfigAction != null)
        {
            ConfigAction();
            // Cleared after running, so a later click without new data does not repeat the action.
            ConfigAction = null;
        }
        gameObject.SetActive(false);
    }

    public void ShowUI(object obj)
    {
        NoticePanelData noticePanelData = obj as NoticePanelData;
       
        if (noticePanelData != null)
        {
            gameObject.SetActive(true);
            ConfigAction = noticePanelData.configAction;
            TextContent.text =noticePanelData.content;
            Debug.Log("PlayTimeNotice:" + noticePanelData.content);

        }
    }
}

public class NoticePanelData
{
    public string content;
    /// <summary>
    /// Stored by the constructor but not read by NoticePanel.
    /// </summary>
    public int id;
    public Action configAction;

    public NoticePanelData(string content, int id, Action configAction)
    {
        this.content = content;
        this.id = id;
        this.configAction = configAction;
    }
}

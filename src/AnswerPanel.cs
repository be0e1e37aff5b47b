/*
 * Keeps references to an answer grid, a sprite grid and their prefabs, plus an object list, and
 * runs Init on Awake or from the inspector's context menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnswerPanel : MonoBehaviour
{
    [SerializeField] private Transform AnswerGrid;
    [SerializeField] private Transform SpriteGrid;
    [SerializeField] private GameObject AnswerPrefab;
    [SerializeField] private GameObject SpritePefab;
    List<GameObject> GameObjects = new List<GameObject>();

    void Awake()
    {
        Init();
    }

    [ContextMenu("Init")]
    public void Init()
    {

    }
}

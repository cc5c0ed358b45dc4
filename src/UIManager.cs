using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the UI panels. A panel is made from Resources/UIPrefab/ (named after its
/// EnumUIType) under one root that survives scene loads; closing hides it, and opening it again
/// replaces it with a new one.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    /// <summary>
    /// Back handlers of the open panels; each panel adds its SetBack on enable and removes it on
    /// disable.
    /// </summary>
    public List<Action> PanelAction = new List<Action>();
    /// <summary>
    /// The in-level HUD, set when the GamePanel opens.
    /// </summary>
    public GamePanel panelGame;

    private GameObject uiRoot;
    private Dictionary<EnumUIType, GameObject> uiObjects = new Dictionary<EnumUIType, GameObject>();

    public void OpenUI(EnumUIType type)
    {
        GameObject go = GetUIObject(type);
        // A closed panel is not reused: opening it again makes a new one, so its Start runs again
        // (the game's panels count on it: the task rows are rebuilt, the boxes open once per panel).
        if (go != null && !go.activeSelf)
        {
            UnityEngine.Object.Destroy(go);
            go = null;
        }
        if (go == null)
        {
            if (uiRoot == null)
            {
                uiRoot = new GameObject("UIRoot");
                UnityEngine.Object.DontDestroyOnLoad(uiRoot);
            }
            GameObject prefab = Resources.Load<GameObject>("UIPrefab/" + type);
            go = UnityEngine.Object.Instantiate(prefab, uiRoot.transform);
            go.name = type.ToString();
            uiObjects[type] = go;
        }
        // The last opened panel is drawn on top.
        go.transform.SetAsLastSibling();
        go.SetActive(true);
        if (type == EnumUIType.GamePanel)
        {
            panelGame = go.GetComponent<GamePanel>();
        }
    }

    public void CloseUI(EnumUIType type)
    {
        GameObject go = GetUIObject(type);
        if (go != null)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// The panel's object, open or hidden; null if it was never opened.
    /// </summary>
    public GameObject GetUIObject(EnumUIType type)
    {
        GameObject go;
        if (uiObjects.TryGetValue(type, out go) && go != null)
        {
            return go;
        }
        return null;
    }
}

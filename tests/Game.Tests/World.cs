using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty world, a fresh profile and the SDK's default answers, then boots
// the start scene as the host does.
public abstract class World
{
    protected World()
    {
        NewStart();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        GMGSDK.chargeResult = false;
        GMGSDK.adResult = true;
        GMGSDK.adType = PushType.Video;
        GMGSDK.adCode = AdPlayResultCode.VIDEO_SUCCESS;
        GMGSDK.adCdTime = 0;
        GMGSDK.shareResult = true;
        GMGSDK.promotionData = new List<GameShowData>();
    }

    // The game is closed (and may be started again with Boot): the scene goes, the profile stays.
    protected static void NewStart()
    {
        foreach (Transform t in Resources.FindObjectsOfTypeAll<Transform>().Where(t => t.parent == null))
            Object.Destroy(t.gameObject);
        Singleton<UIManager>.mInstance.PanelAction.Clear();
    }

    protected static void Boot()
    {
        StartScene.Build();
        Frames(2);
    }

    protected static void Frames(int count, float seconds = 1f / 30f)
    {
        for (int i = 0; i < count; i++)
            Frame.Step(seconds);
    }

    protected static GameObject Panel(EnumUIType type)
    {
        return Singleton<UIManager>.mInstance.GetUIObject(type);
    }

    // A panel opened as a menu button opens it, then one frame for its Start.
    protected static T Open<T>(EnumUIType type) where T : Component
    {
        Singleton<UIManager>.mInstance.OpenUI(type);
        DataManager.Instance.uiPanels.Add(type);
        Frames(1);
        return Panel(type).GetComponent<T>();
    }

    // A click where the game code wired an EventTriggerListener.
    protected static void Click(Component c) { Click(c.gameObject); }
    protected static void Click(GameObject go) { EventTriggerListener.Get(go).OnPointerClick(null); }

    // Prefab or scene content: a child object carrying T.
    protected static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    // The UpdratePanel prefab carries UpgradePanel.
    protected static void LevelUpPrefab()
    {
        GameObject prefab = Resources.Load<GameObject>("UIPrefab/UpdratePanel");
        if (prefab.GetComponent<UpgradePanel>() == null)
        {
            UpgradePanel p = prefab.AddComponent<UpgradePanel>();
            p.backBtn = Child<Button>(prefab, "backBtn");
            p.goBtn = Child<Button>(prefab, "goBtn");
            p.tip = Child<Text>(prefab, "tip");
            p.Lv = Child<Text>(prefab, "Lv");
            p.gride = Child<Transform>(prefab, "gride");
        }
    }

    // The level-select prefab's three pages, which it reads when it wakes.
    protected static ChoiceLevelPanel LevelSelectPages()
    {
        GameObject prefab = Resources.Load<GameObject>("UIPrefab/ChoiceLevelPanel");
        ChoiceLevelPanel content = prefab.GetComponent<ChoiceLevelPanel>();
        content.PageBtns = Enumerable.Range(0, 3).Select(i => Child<PageInfo>(prefab, "page" + i)).ToArray();
        return content;
    }
}

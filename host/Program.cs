// The start. In Unity the engine loads the start scene and calls the game's scripts; here this
// program builds the start scene's objects with the game's real components, gives them the few
// inspector values the scene would, runs the engine stand-in's frames and prints the log.
using System.Collections.Generic;
using UnityEngine;

public static class StartScene
{
    // The start scene: its objects are built inactive, given their inspector values, then woken
    // in order, as Unity wakes a loaded scene.
    public static void Build()
    {
        GameObject init = Make("InitData");
        init.AddComponent<InitData>();

        GameObject data = Make("DataManager");
        DataManager dataManager = data.AddComponent<DataManager>();
        dataManager.PayConfigItems = new PayConfig[]
        {
            new PayConfig { chargId = 1, itemType = ItemIdEnum.JinBi20000, numGet = 20000 },
            new PayConfig { chargId = 2, itemType = ItemIdEnum.JinBi65000, numGet = 65000 },
            new PayConfig { chargId = 3, itemType = ItemIdEnum.JinBi150000, numGet = 150000 },
            new PayConfig { chargId = 4, itemType = ItemIdEnum.ZuanShi165, numGet = 165 },
            new PayConfig { chargId = 5, itemType = ItemIdEnum.ZuanShi715, numGet = 715 },
            new PayConfig { chargId = 6, itemType = ItemIdEnum.Zuanshi1500, numGet = 1500 },
            new PayConfig { chargId = 7, itemType = ItemIdEnum.ShopVideoJinBi, numGet = 500 },
            new PayConfig { chargId = 8, itemType = ItemIdEnum.ShopVideoZuanShi, numGet = 5 },
            new PayConfig { chargId = 9, itemType = ItemIdEnum.GunsBag, numGet = 1 },
        };
        // The gun bag's guns.
        dataManager.gunsBagId = new int[] { 4, 8, 12 };

        // The scene's gun table: slot i holds gun i.
        for (int i = 0; i < dataManager._savePlayers.haveGuns.Length; i++)
            dataManager._savePlayers.haveGuns[i] = new DataManager.SaveGunProperty { gunId = i };

        GameObject sound = Make("SoundManager");
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        soundManager.bgAS = sound.AddComponent<AudioSource>();
        soundManager.bgAS.loop = true;
        soundManager.effectAS = sound.AddComponent<AudioSource>();
        soundManager.speakAS = sound.AddComponent<AudioSource>();
        soundManager.uiBtnAS = sound.AddComponent<AudioSource>();
        soundManager.playerSpeakAs = sound.AddComponent<AudioSource>();
        soundManager.ef_UI = new AudioClip { name = "ef_UI" };
        // The UI click sounds the panels play by index (0..8).
        soundManager.uiBtnAudioClip = new AudioClip[9];
        for (int i = 0; i < 9; i++)
            soundManager.uiBtnAudioClip[i] = new AudioClip { name = "uiBtn" + i };

        Make("TaskManager").AddComponent<TaskManager>();
        Make("PromotionManager").AddComponent<PromotionManager>();
        Make("ResourcePool").AddComponent<ResourcePool>();
        // LevelManager sits on GameManager's object, which survives scene loads, so its chapter
        // loading coroutine runs on through the load.
        GameObject game = Make("GameManager");
        game.AddComponent<LevelManager>();
        game.AddComponent<GameManager>();
        // The managers a level uses sit under that object too, so they also live on through
        // chapter loads.
        foreach (string name in new[] { "InitData", "DataManager", "TaskManager", "PromotionManager" })
            scene.Find(g => g.name == name).transform.SetParent(game.transform);

        foreach (GameObject go in scene)
            go.SetActive(true);
        scene.Clear();
    }

    static List<GameObject> scene = new List<GameObject>();

    static GameObject Make(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        scene.Add(go);
        return go;
    }

    public static void Main()
    {
        Debug.Log(PlayerPrefs.HasKey("PlayerLevel") ? "Profile: saved by an earlier run" : "Profile: new");
        Build();
        for (int i = 0; i < 30; i++)
            Frame.Step(1f / 30f);
        PlayerPrefs.Save();
        DataManager.SavePlayer player = DataManager.Instance._savePlayers;
        Debug.Log("Level " + player.level + ", gun in use " + player.selectGunIs + ", gold " + DataManager.Instance.goldNum + ", diamonds " + DataManager.Instance.diamondNum);
        Debug.Log("Open panels: " + string.Join(", ", DataManager.Instance.uiPanels));
        Debug.Log("PanelMain shown: " + (Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelMain) != null));
    }
}

/*
 * Holds the one scene-surviving game object that other scripts reach through GameManager.instance
 * to read shared settings, the current game state and many effect and prop prefabs. On Start it
 * initializes the resource pool, closes the loading panel, opens the main panel and records it as
 * open, logs the page change and starts the UI background music. Each frame it sends the Escape
 * key to the most recently registered panel back action.
 */
using UnityEngine;

//用來 処理 關卡 與 遊戲進行的物品與行為
public class GameManager : MonoBehaviour {

    public static GameManager instance;

    public int maxEnemyCount; // 同时在场上的最大敌人数量

    /// <summary>
    /// 玩家移动速度
    /// </summary>
    public float mouseMoveSpeed;

    /// <summary>
    /// Enemy Update methods read this; a RemoteEnemy acts only while it equals GameState.GameRun.
    /// </summary>
    public GameState gamestate;


    /// <summary>
    /// UI攝影機
    /// </summary>
    public Camera UICamera;


    public Pool UIPool;

    public GameObject[] playerGunPre;
    public GameObject[] playerGunSkill;

    public GameObject oilBoxDestroyEffect;

    public GameObject bulletHoleEffect;
    public GameObject barrelHitEffect;
    public GameObject ironHitEffect;
    public GameObject bookHitEffect;

    public GameObject bloodEffect;
    public GameObject headbloodEffect;
    public GameObject hpAddEffect;
    public GameObject enemyLockedIma;

    /// <summary>
    /// RemoteEnemy spawns this through the resource pool at the hit point when a frozen enemy dies.
    /// </summary>
    public GameObject iceEnemyDeadEffect;
    public GameObject enemyDeadGroundEffect;
    public GameObject fireBallEffect;
    public GameObject legArmBrokenEffect;
    public GameObject hostageObj;
    public GameObject pigHeadShowObj;
    public GameObject dogObj;
    public GameObject enemyIceGasObj;
    /// <summary>
    /// RemoteEnemy instantiates this over an enemy's headPoint when the 闹铃炸弹 mode retargets it.
    /// </summary>
    public GameObject enemyWenHaoObj;
    public GameObject crawlEnemyDeadEffectObj;
    public GameObject clownEnemySwordEffect;

    void Awake()
    {
        // The last GameManager to run Awake becomes the shared instance.
        instance = this;
        // Keeps this object and its prefab references alive when scenes change.
        DontDestroyOnLoad(this.gameObject);

    }

    // Use this for initialization
    private void Start()
    {
        // The pool is set up before any panel is opened; effects elsewhere are spawned through
        // ResourcePool.Instance.Spawn.
        ResourcePool.Instance.init();
      
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelLoading);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelMain);
        DataManager.Instance.uiPanels.Add(EnumUIType.PanelMain);
        GMGSDK.SendPageLog(false, "PanelLoading", "PanelMain", "next");
        SoundManager.self.SetPlayBgAC(SoundManager.self.ef_UI);
    }

    private void Update()
    {
        // The device's back key runs the back handler of the panel on top.
        if (Input.GetKeyDown(KeyCode.Escape) && Singleton<UIManager>.mInstance.PanelAction.Count > 0)
        {
            // Index Count - 1 picks the last added action; the Count check above stops an empty
            // list from being read at index -1.
            Singleton<UIManager>.mInstance.PanelAction[Singleton<UIManager>.mInstance.PanelAction.Count - 1]();
        }
    }
}

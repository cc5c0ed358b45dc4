/*
 * Drives the in-level HUD. In Awake it reads DataManager and LevelManager to decide which input
 * gates are open and which chapter-specific panels appear. Each frame it polls the keyboard,
 * repeats fire while the fire button is held, and shrinks the grey health bars toward the red
 * ones. Other scripts reach it through the static instance to report hits, health, bullet counts,
 * pauses, boss entries and tutorial steps, and it turns those calls into pooled or instantiated UI
 * objects. The gate flags isCanClickFight, isCanClickReSetBullte, isCanClickSkill and isCanStop
 * are shared by Awake, ShowGuide and OnClickSetSkill, and the button methods return early while
 * their gate is off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
/// <summary>
/// Other scripts find this panel through the static instance rather than by reference, so one live
/// panel per scene is expected.
/// </summary>
public class GamePanel : MonoBehaviour {
    /// <summary>
    /// Assigned in ShowRoleInit, which Start calls, not in Awake. Code that reads it before this
    /// component's Start does not get this panel.
    /// </summary>
    public static GamePanel instance;

    /// <summary>
    /// 摄像机开火按钮
    /// </summary>
    public GameObject FightBtn;
    /// <summary>
    /// 摄像机暂停按钮
    /// </summary>
    public GameObject PauseBtn;
    /// <summary>
    /// 更换子弹按钮
    /// </summary>
    public GameObject ChangeBullit;
    /// <summary>
    /// 瞄准点
    /// </summary>
    public GameObject crossStart;
    /// <summary>
    /// 瞄准图片
    /// </summary>
    public GameObject miaozun;
    /// <summary>
    /// 子弹数量
    /// </summary>
    public Transform bulletNumTran;
    /// <summary>
    /// The inspector value is replaced in Start by the saved "crossStarMoveSpeed" preference (0.5
    /// when unset) times GameManager's mouseMoveSpeed. For example, 0.5 with a mouse speed of 2
    /// gives 1.
    /// </summary>
    public float crossStarMoveSpeed;

    public GameObject gamePauseImg;
    public GameObject notGamePauseImg;
    /// <summary>
    /// 暂停panel
    /// </summary>
    public GameObject pausePanel;

    /// <summary>
    /// ShowAimPoint and ShowAimPoint3 index entries 0 to 2 directly, so at least three images are
    /// needed.
    /// </summary>
    [Tooltip("0单一，1，2，3瞄准圆圈")]
    public Image [] aimPoint;
    /// <summary>
    /// Indexed by the integer value of CrossType in ShwoCrossType, so entries must follow the enum
    /// order. Each entry's aimPointImg needs at least as many sprites as aimPoint has images.
    /// </summary>
    [Header("枪的准星类型")]
    public GunCrossType[] gunCrossTypes;
    /// <summary>
    /// True from Awake until the first Update that finds a current gun property. That single pass
    /// runs ChangeSkillImage and, in chapter 0, reveals the HUD.
    /// </summary>
    private bool isChack;
    /// <summary>
    /// 爆头Prefab
    /// </summary>
    public GameObject headKill;
    /// <summary>
    /// 非爆头Prefab
    /// </summary>
    public GameObject nomoreKill;
    /// <summary>
    /// 爆头图片
    /// </summary>
    public GameObject headKillImg;
    /// <summary>
    /// 受伤
    /// </summary>
    public GameObject roleHurt;
   /// <summary>
   /// 爆头，非爆头弹出来的Obj
   /// </summary>
    private GameObject beCreatObj;

    /// <summary>
    /// 爆头数量
    /// </summary>
    private int headkillnumber;
    /// <summary>
    /// 非爆头数量
    /// </summary>
    private int nomorenumber;

    /// <summary>
    /// 主角的总血量
    /// </summary>
    public int RecoverHpNum;
    /// <summary>
    /// 技能按钮
    /// </summary>
    public GameObject skill;
    /// <summary>
    /// 技能按钮
    /// </summary>
    public Button skillBtn;
    /// <summary>
    /// 技能图片
    /// </summary>
    public Sprite[] skillSprit;
    /// <summary>
    /// 技能图片
    /// </summary>
    public Image skillImg;
    /// <summary>
    /// 血量的脚本
    /// </summary>
    public Transform RoleBloodTran;
    /// <summary>
    /// 红血量
    /// </summary>
    public Transform RoleBloodRed;
    /// <summary>
    /// 灰色血量
    /// </summary>
    public Transform RoleBloodGrey;
    /// <summary>
    /// boos灰色血量
    /// </summary>
    public Transform bossBloodGrey;
    /// <summary>
    /// 血量减少速度
    /// </summary>
    public float cutSpeed;
    /// <summary>
    /// Set by ShowRoleBlood and cleared by ShowRoleAndBossCutBlood once the grey bar has shrunk
    /// past the red one.
    /// </summary>
    private bool bloodCut;
    /// <summary>
    /// The boss counterpart of bloodCut. SetBossBlood sets it and ShowRoleAndBossCutBlood clears
    /// it.
    /// </summary>
    private bool bossbloodCut;
    /// <summary>
    /// 血量震动时间
    /// </summary>
    public float shakeTime;
    /// <summary>
    /// 总血量
    /// </summary>
    public float totalBlood;
    /// <summary>
    /// Awake shows this only in 金猪关卡 chapters. It hides it for every other type except 无尽关卡, where
    /// it keeps its scene state.
    /// </summary>
    public GameObject CutTimeShow;
    /// <summary>
    /// 难度
    /// </summary>
    public GameObject endlessLevel;

    public GameObject Bochi;
    public Text bochiNum;

    public GameObject StoryPage;

    public GameObject awardLevelGoldShow;

    public NumberController ScorePanel;

    /// <summary>
    /// Starts at DataManager.boci, and SetEndlessLevel raises it by the number of waves it is
    /// given. SetBatch prints it into bochiNum.
    /// </summary>
    public int bociNum;

    public Transform bossBlood;
    public GameObject BossHeadImg;
    #region PrivateField
    public Vector3 roleHurtStartVet;
    public Vector3 roleHurtOverVet;
    public bool roleIsHurt;
    public GameObject HeadKillEffect;
    private ShowHeadKillImg headKillThing;
    public Sprite[] headKillSprite;
    /// <summary>
    /// 爆头显示最多数量
    /// </summary>
    public int killnum;
    /// <summary>
    /// 圆形准星每层时间
    /// </summary>
    public float aimPointTime;
    /// <summary>
    /// 枪的i
    /// </summary>
    public int gunI;
    public GameObject shadow;

    /// <summary>
    /// 机关枪技能地效果时间
    /// </summary>
    public float gatlinSkilltime;
    /// <summary>
    /// 判断子弹状态是都要转换
    /// </summary>
    private bool isCanSwitchGun;

    public Sprite[] bulletSprite;
    public GameObject bullteNum;
    public GameObject wujing;
    public bool isClick = true;
    private bool isCanGatlinSkill = true;
    /// <summary>
    /// Unscaled time of the last SetAttack. CheckAttack measures the auto-fire interval from it.
    /// </summary>
    private float time;
    /// <summary>
    /// Set by SetAttack and cleared by OnClickButtonUp. While true, CheckAttack keeps firing.
    /// </summary>
    public bool isEnterAttack;
    /// <summary>
    /// Raised once per frame while Space is held and on each CheckAttack repeat. Reset when Space
    /// or the fire button is released.
    /// </summary>
    public int comboAttackCnt;
    public float moveTime1;
    public float moveTime2;
    public float destroyTime;
    public Vector3 headKillStartVet;
    public Vector3 headKillImgStartVet;
    public Vector3 nomoreKillStartVet;
    public Vector3 headKillOverVet;
    public Vector3 headKillImgOvetVet;
    public Vector3 nomoreKillOverVet;
    public float DownVety;
    /// <summary>
    /// 摄像机爆头组件
    /// </summary>
    public GameObject headKillObj;
    /// <summary>
    /// Set true by CreatHeadKill when headKillObj is already showing, instead of activating it
    /// again. This class never sets it back to false.
    /// </summary>
    public bool resetTime;
    public GameObject numberObj;
    public Sprite[] scoreNums;
    public Sprite[] headKillNums;
    /// <summary>
    /// CreatNomoreKill appends every object it spawns. Nothing in this class removes entries.
    /// </summary>
    public List<GameObject> scoreList = new List<GameObject>();
    public List<GameObject> scoreObj = new List<GameObject>();


    public Transform bossBg;
    public Transform bossnameJ;
    public Transform bossNameK;
    public Transform bossJmess;
    public Transform bossKmess;

    public GameObject hurtMess;

    public GameObject getGoldNum;

    public GameObject hurtMessPar;

    public GameObject getGoldNumPar;


    public GameObject golePig;
    public GameObject HPInvrease;
    public GameObject dog;
    /// <summary>
    /// Keeps the prefab chosen by the last SetShootWoodenCreatThing call. A type without its own
    /// case therefore instantiates the previous choice again.
    /// </summary>
    private GameObject objCreat;
    public GameObject woodenCreatPre;

    /// <summary>
    /// 飞机瞄准点
    /// </summary>
    public GameObject crossPoint;
    /// <summary>
    /// 飞机上的火
    /// </summary>
    public GameObject fireEffect;
    /// <summary>
    /// 飞机上的闪电
    /// </summary>
    public GameObject flashEffect;
    /// <summary>
    /// 飞机上的冰冻
    /// </summary>
    public GameObject iceEffect;

    public Transform juJiImage;
    public RawImage leftEnemyTip;
    public RawImage rightEnemyTip;
    /// <summary>
    /// 对话面板
    /// </summary>
    public GameObject talkPanel;
    /// <summary>
    /// 摄像机人质血量
    /// </summary>
    public GameObject hstageBlood;

    /// <summary>
    ///教学面板
    /// </summary>
    public GuidePanel guidePanel;

    /// <summary>
    /// 教学面板小手组件装载
    /// </summary>
    public Guidefiger[] guideFigers;

    /// <summary>
    /// 判断新手教学是否为第一次进去
    /// </summary>
    public bool isNeedGuide;

    /// <summary>
    /// 第0章下一个要显示的教学提示（滑动、开火、换子弹依次，TeachCollider使用）
    /// </summary>
    public int guideI;

    /// <summary>
    /// 判断是否可以开枪
    /// </summary>
    public bool isCanClickFight;
    /// <summary>
    /// 判断是否可以换枪
    /// </summary>
    public bool isCanClickReSetBullte;
    /// <summary>
    /// 判断是否可以使用大招
    /// </summary>
    public bool isCanClickSkill;
    public bool isCanStop;
    #endregion //-- eof private var


    #region 结构体

    /// <summary>
    /// Serializable so that gunCrossTypes can be filled in the inspector.
    /// </summary>
    [System.Serializable]
    public class GunCrossType
    {
        public CrossType type;
        public Sprite[] aimPointImg;
        public float scale;
    }
    #endregion //-- 结构体

    #region 生命周期
    /// <summary>
    /// Reset order matters: the kill counters and gates are set here before Start runs ShowRoleInit
    /// and before the first Update reads them.
    /// </summary>
    private void Awake()
    {
        //获取判断新手教学是否为第一次进去
        isNeedGuide = DataManager.Instance.isNeedGuide;

        // Per-level kill tallies. ShowScoreAndHead rebuilds them from this class's own counters,
        // which also start at zero.
        DataManager.Instance.headKillNumber = 0;
        DataManager.Instance.nomoreKillNumber = 0;
        isCanStop = true;
        bociNum = DataManager.Instance.boci;
        // Chapter 0 hides the main HUD until the first Update with a gun calls ShowUIs(true). A
        // pending guide also closes all three input gates so ShowGuide can open them one by one.
        if (DataManager.Instance.curSelectChapterI == 0)
        {
            if (isNeedGuide)
            {
                isCanClickFight = false;
                isCanClickReSetBullte = false;
                isCanClickSkill = false;
            }
            else
            {
                isCanClickFight = true;
                isCanClickReSetBullte = true;
                isCanClickSkill = true;
            }
            ShowUIs(false);
        }
        // Chapters 3, 6 and 9 open StoryPage at load.
        if (DataManager.Instance.curSelectChapterI == 3)
        {
            StoryPage.SetActive(true);
        }
         
        if (DataManager.Instance.curSelectChapterI == 6)
        {
            StoryPage.SetActive(true);
        }
        if (DataManager.Instance.curSelectChapterI == 9)
        {
            StoryPage.SetActive(true);
        }
        // Chapter 1 with a pending guide allows fire and reload but keeps the skill closed.
        // Chapters above 1 open everything. Chapter 0 is not matched here, so the gates set above
        // remain.
        if (DataManager.Instance.curSelectChapterI == 1)
        {
            if (isNeedGuide)
            {
                isCanClickFight = true;
                isCanClickReSetBullte = true;
                isCanClickSkill = false;
            }
            else
            {
                isCanClickFight = true;
                isCanClickReSetBullte = true;
                isCanClickSkill = true;
            }
        }
        else if (DataManager.Instance.curSelectChapterI > 1)
        {
            isCanClickFight = true;
            isCanClickReSetBullte = true;
            isCanClickSkill = true;
        }

        // Reload in RefreshBullet needs this flag. OnClickSetSkill clears it for the duration of
        // the 火炮枪 skill.
        DataManager.Instance.isClick = true;   
        // Taken from the current player's config row at the saved level.
        totalBlood = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers.level].life;
        isChack = true;
        // Hidden until ChangeSkillImage reveals it, which happens once a gun is known.
        skill.SetActive(false);
        // In Boss关卡 chapters the boss head appears now, and ShowBossName runs through
        // MyTool.SetCoroutine.
        if (LevelManager.instance.curChapterType == ChapterType.Boss关卡)
        {
            IsShowBoss(true);
        }

        // 金猪关卡 shows the countdown and gold display. 无尽关卡 shows the wave counter and prints its
        // starting value.
        if(LevelManager.instance.curChapterType==ChapterType.金猪关卡) {
            CutTimeShow.SetActive(true);
            awardLevelGoldShow.SetActive(true);
        }
        else if(LevelManager.instance.curChapterType==ChapterType.无尽关卡)  {
            Bochi.SetActive(true);
            SetBatch();
        }
        else {
            CutTimeShow.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing outside 无尽关卡 chapters. For example, with boci 1 and count 2 the counter reads
    /// 3.
    /// </summary>
    public void SetEndlessLevel(int count) {
        if(LevelManager.instance.curChapterType==ChapterType.无尽关卡) {
            endlessLevel.SetActive(true);
            // The counter shows the wave now coming: the first plus the waves cleared.
            bociNum = DataManager.Instance.boci + count;
            SetBatch();
        }
    }

    public void SetBatch() {
        // Adding string.Empty turns the int into its decimal text.
        bochiNum.text = bociNum + string.Empty;
    }

    /// <summary>
    /// ShowRoleInit runs here, so instance and the health bar are set up after every component's
    /// Awake.
    /// </summary>
    private void Start() {
        killnum = 0;
        ShowRoleInit();
        crossStarMoveSpeed = PlayerPrefs.GetFloat("crossStarMoveSpeed", 0.5f) * GameManager.instance.mouseMoveSpeed;

        // Skill button clicks go through EventTriggerListener to OnButtonClick, not through a
        // Unity Button listener.
        EventTriggerListener.Get(skillBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }
    private void OnDisable()
    {
        // Clearing pause here keeps time from staying stopped after the panel is disabled while
        // paused.
        TimeScale.SetPause(false);
        //每次退出存储任务数据
        TaskManager.instence.SetSaveTaskDate();
    }
    /// <summary>
    /// Losing focus pauses only a running game. Without the timeScale check an already paused game
    /// would replay the button sound and reopen the pause panel.
    /// </summary>
    private void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
        {
            Debug.Log("返回到游戏 刷新用户数据");
        }
        else
        {
            Debug.Log("离开游戏 激活推送");
            if(Time.timeScale!=0)
            {
                SetGamePause();
            }
        }
    }
    /// <summary>
    /// Only logs; pausing on focus loss is handled in OnApplicationFocus.
    /// </summary>
    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            Debug.Log("游戏暂停 一切停止");
        }
        else
        {
            Debug.Log("游戏开始  万物生机");
        }
    }
    #endregion //-- 生命周期


    #region 技能图片切换

    /// <summary>
    /// 技能图片切换
    /// </summary>
    public void ChangeSkillImage()
    {
        // Returns until the camera's gun has a property. Update keeps retrying through isChack
        // until one exists.
        if (CameraManager.instance.playerGun.curGunProperty == null)
        {
            return;
        }
        // Gun type to sprite index: 步枪 to 3, 散弹枪 to 0, 机关枪 to 2, 火炮枪 to 1. skillSprit therefore
        // needs four entries.
        if (CameraManager.instance.playerGun.curGunProperty.curGuntype == GameGunType.步枪)
        {
            skillImg.sprite = skillSprit[3];

        }
        else if (CameraManager.instance.playerGun.curGunProperty.curGuntype == GameGunType.散弹枪)
        {
            skillImg.sprite = skillSprit[0];
        }
        else if (CameraManager.instance.playerGun.curGunProperty.curGuntype == GameGunType.机关枪)
        {
            skillImg.sprite = skillSprit[2];
        }
        else if (CameraManager.instance.playerGun.curGunProperty.curGuntype == GameGunType.火炮枪)
        {
            skillImg.sprite = skillSprit[1];
        }

        // The skill button is revealed in every chapter type except 飞机关卡, and never in chapter 0.
        if (LevelManager.instance.curChapterType != ChapterType.飞机关卡)
        {
            if(DataManager.Instance.curSelectChapterI != 0)
            {
                skill.SetActive(true);
            }
        }
    }
    #endregion //-- 技能图片切换

    #region 角色物体血量逻辑编写
    /// <summary>
    /// 角色血量逻辑示音
    /// </summary>
    public void ShowRoleBlood(float maxBlood, float curRoleBloodCount)
    {
        // Red bar width is the health fraction of a 300-unit bar at a fixed height of 7. For
        // example, 50 of 200 gives 75. maxBlood must be nonzero.
        RoleBloodRed.GetComponent<RectTransform>().sizeDelta = new Vector2((curRoleBloodCount / maxBlood) * 300, 7);
        // Starts the grey trailing bar shrinking toward the new red width in
        // ShowRoleAndBossCutBlood.
        bloodCut = true;
        // Shakes the bar vertically by up to 10 units with vibrato 10 and randomness 90, without
        // snapping.
        RoleBloodTran.DOShakePosition(shakeTime, new Vector3(0, 10, 0), 10, 90, false);
    }
    /// <summary>
    /// boss血量
    /// </summary>
    public void SetBossBlood(float maxHp, float curHp)
    {
        // The boss bar is 590 wide and 12 high. For example, 300 of 1000 gives 177. maxHp must be
        // nonzero.
        bossBlood.GetComponent<RectTransform>().sizeDelta = new Vector2(((curHp / maxHp) * 590), 12);
        bossbloodCut = true;

        BossHeadImg.transform.DOShakePosition(shakeTime, new Vector3(0, 10, 0), 10, 90, false);
    }
    #endregion //-- eof 角色物体血量逻辑编写
    /// <summary>
    /// 处理摄像机页面显示逻辑UI部分
    /// </summary>
    public void ShowUIs(bool isshow)
    {
        // Every element in this list is toggled together. Chapter 0 hides them in Awake and
        // restores them from Update.
        RoleBloodTran.gameObject.SetActive(isshow);
        FightBtn.SetActive(isshow);
        PauseBtn.SetActive(isshow);
        ChangeBullit.SetActive(isshow);
        crossStart.SetActive(isshow);
        miaozun.SetActive(isshow);
    }
    /// <summary>
    /// 摄像机界面主角血量初始化
    /// </summary>
    public void ShowRoleInit()
    {
        // The static instance is set here, so it becomes valid once Start has run.
        instance = this;
        isCanSwitchGun = true;
        // Takes the max health from row 0 of roleConfigData at the saved level. Passing it as both
        // max and current starts the red bar at the full 300.
        RecoverHpNum = ConfigData.Instance().roleConfigData[0][DataManager.Instance._savePlayers.level].life;
        ShowRoleBlood(RecoverHpNum, RecoverHpNum);
        gunI = DataManager.Instance._savePlayers.selectGunIs;
        // SkillSlider may not exist in a scene, so its fury reset is optional.
        if (SkillSlider.instance != null)
        {
            SkillSlider.instance.SetInit();
        }
    }
    /// <summary>
    /// The per-frame order is: pause key, held-Space fire, debug gun keys, fire-button repeat,
    /// health bar shrink, then the one-time gun setup.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape pauses only while time runs. Unpausing is left to SetGameNotPause.
            if(Time.timeScale!=0)
            {
                SetGamePause();
            }
        }
        // GetKey is true every frame, so holding Space fires once per frame, with no interval such
        // as the 0.02 s one in CheckAttack.
        if (Input.GetKey(KeyCode.Space))
        {
            CameraManager.instance.SetFireBullet();
            comboAttackCnt += 1;
        }
        if (Input.GetKeyUp(KeyCode.Space))
        {
            comboAttackCnt = 0;
        }
        TestSwitchGun();
        CheckAttack();
        ShowRoleAndBossCutBlood();

        // Runs once, on the first frame a gun property exists.
        if (CameraManager.instance.playerGun.curGunProperty != null && isChack)
        {
            isChack = false;
            //单发枪ui技能
            ChangeSkillImage();
            if (DataManager.Instance.curSelectChapterI == 0)
            {
                ShowUIs(true);
            }
        }
        // While oldGunI is 15, the skill button is hidden again every frame, even after
        // ChangeSkillImage showed it.
        if(CameraManager.instance.playerGun.oldGunI == 15)
        {
            skill.SetActive(false);
        }
    }
    /// <summary>
    /// The grey bar loses cutSpeed units per second while it is at least as wide as the red bar.
    /// For example, with cutSpeed 100, going from 300 to 150 takes about 1.5 s. Because the check
    /// is &gt;=, the last step ends slightly below the red width, and that clears the flag.
    /// </summary>
    public void ShowRoleAndBossCutBlood()
    {
        if (bloodCut)
        {
            if (RoleBloodGrey.GetComponent<RectTransform>().sizeDelta.x >= RoleBloodRed.GetComponent<RectTransform>().sizeDelta.x)
            {
                RoleBloodGrey.GetComponent<RectTransform>().sizeDelta = new Vector2(RoleBloodGrey.GetComponent<RectTransform>().sizeDelta.x - Time.deltaTime * cutSpeed, 7);
            }
            else
            {
                bloodCut = false;
            }
        }
        if (bossbloodCut)
        {
            if (bossBloodGrey.GetComponent<RectTransform>().sizeDelta.x >= bossBlood.GetComponent<RectTransform>().sizeDelta.x)
            {
                bossBloodGrey.GetComponent<RectTransform>().sizeDelta = new Vector2(bossBloodGrey.GetComponent<RectTransform>().sizeDelta.x - Time.deltaTime * cutSpeed, 12);
            }
            else
            {
                bossbloodCut = false;
            }
        }
    }
    /// <summary>
    /// 设置火球技能
    /// </summary>
    public void SetfireBallSkill()
    {
        // The fireball effect comes from ResourcePool and is placed at the camera's current
        // transform position and rotation.
        ResourcePool.Instance.Spawn(GameManager.instance.fireBallEffect, CameraManager.instance.curTransform.position, CameraManager.instance.curTransform.rotation);
    }
    /// <summary>
    /// 设置冰冻技能
    /// </summary>
    public void SetIceSkill()
    {
        SetUIEffectShow(iceEffect);
        LevelManager.instance.ForzenAllEnemy(7);
    }
    /// <summary>
    /// 敌人暂时瞄准频闪
    /// </summary>
    public void SetLockHeadSkill()
    {
        
        SetUIEffectShow(flashEffect);
        LevelManager.instance.LockAllEnemy();
    }
    /// <summary>
    /// 摄像机血条减少震动,红色受伤
    /// </summary>
    public void ShowRoleHurt(bool ishurt)
    {
        // Turning the object off before on makes it enable again even if it is already showing,
        // which restarts its effect. Passing false does nothing.
        if (ishurt)
        {
            roleIsHurt = true;
            if (roleHurt.gameObject.activeSelf)
            {
                roleHurt.gameObject.SetActive(false);
            }
            roleHurt.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 爆头和非爆头显示
    /// </summary>
    public void ShowScoreAndHead(bool isShootHead, bool oneShowHeadKill)
    {
        // Only a head shot with both flags true counts as a head kill. Every other call counts as
        // a non-head kill.
        if (isShootHead && oneShowHeadKill)
        {
            headkillnumber += 1;
            oneShowHeadKill = false;
            DataManager.Instance.headKillNumber = headkillnumber;
            //精准模式任务统计
            TaskManager.instence.cerHeadKillNum += 1;
            ShowHeadkill();
        }
        else
        {
            nomorenumber += 1;
            DataManager.Instance.nomoreKillNumber = nomorenumber;
        }
        // Every kill, head shot or not, adds one to the skill fury.
        if (SkillSlider.instance != null)
        {
            SkillSlider.instance.addKillEnemyFuryPath += 1;
        }

        // In 金猪关卡 the score target is 10 per kill of either kind. For example, 3 head and 4 other
        // kills give 70.
        if (LevelManager.instance.curChapterType == ChapterType.金猪关卡)
        {
            ScorePanel.SetTargetNumber((DataManager.Instance.headKillNumber+DataManager.Instance.nomoreKillNumber)*10);
        }

    }
    /// <summary>
    /// 显示爆头图片
    /// </summary>
    public void ShowHeadkill()
    {
        HeadKillEffect.SetActive(true);
        headKillThing = HeadKillEffect.GetComponent<ShowHeadKillImg>();
        headKillThing.ShowHeadKillMgDoThisng();
        // The kill-count sprites are passed on only when killnum is above 1.
        if (killnum > 1)
        {
            headKillThing.SetShowKillNum(killnum, headKillSprite);
        }
    }

    public void SetAttack()
    {
        // Closed during guide steps that teach other actions.
        if(!isCanClickFight) {
            return;
        }
        isEnterAttack = true;
        // Unscaled time is used so that CheckAttack's repeat interval does not depend on
        // timeScale.
        time = Time.unscaledTime;
        CameraManager.instance.SetFireBullet();
        // Firing also closes any open guide and resets GuidePanel when it exists.
        DataManager.Instance.ClossGuide();

        if (GuidePanel.Instance != null)
        {
            GuidePanel.Instance.SetGuidePanelInit();
        }
    }

    /// <summary>
    /// 统计呢设置准星的颜色和大小
    /// </summary>
    public void ShowAimPoint(int index)
    {
        // Circle crosshairs skip the staged images. Indexes other than 1 to 3 are ignored.
        if (CameraManager.instance.playerGun.curGunProperty.crossType == CrossType.圆)
            return;

        switch (index)
        {
            // Shows only image 2 and hides images 0 and 1.
            case 1:
                aimPoint[0].gameObject.SetActive(false);
                aimPoint[1].gameObject.SetActive(false);
                aimPoint[2].gameObject.SetActive(true);
                break;
            case 2:
                StartCoroutine(ShowAimPoint2());
                break;
            case 3:
                StartCoroutine(ShowAimPoint3());
                break;
        }
    }
    /// <summary>
    /// 显示一秒后消失
    /// </summary>
    IEnumerator ShowAimPoint2()
    {
        // Waits for the aim time of the gun saved at gunI. It then shows images 2, 1 and 0 one at
        // a time for aimPointTime each, and image 0 stays visible at the end.
        yield return new WaitForSeconds(DataManager.Instance._savePlayers.haveGuns[GamePanel.instance.gunI].aimTime);
        for (int i = 2; i >= 0; i--)
        {
            aimPoint[i].gameObject.SetActive(true);
            for (int j = 0; j < aimPoint.Length; j++)
            {
                if (i != j)
                {
                    aimPoint[j].gameObject.SetActive(false);
                }
            }
            yield return new WaitForSeconds(aimPointTime);
        }
    }

    /// <summary>
    /// 显示一秒后消失
    /// </summary>
    IEnumerator ShowAimPoint3()
    {
        // Shows image 1 and then image 2 alone, each for aimPointTime. Image 2 stays visible at
        // the end.
        for (int i = 1; i <3; i++)
        {
            aimPoint[i].gameObject.SetActive(true);
            for (int j = 0; j < 3; j++)
            {
                if (i != j)
                {
                    aimPoint[j].gameObject.SetActive(false);
                }
            }
            yield return new WaitForSeconds(aimPointTime);
        }
    }
    /// <summary>
    /// 展示枪的准星类型
    /// </summary>
    public void ShwoCrossType()
    {
        // The crosshair type's enum value picks the entry in gunCrossTypes. Every aim image then
        // gets that entry's scale and the sprite at its own index.
        int index = (int)CameraManager.instance.playerGun.curGunProperty.crossType;
        for (int i = 0; i < aimPoint.Length; i++)
        {
            aimPoint[i].transform.localScale = Vector3.one * gunCrossTypes[index].scale;
            aimPoint[i].sprite = gunCrossTypes[index].aimPointImg[i];
        }
    }
    /// <summary>
    /// 刷新子弹【弹夹满了不能换】
    /// </summary>
    public void RefreshBullet()
    {
        // Reload needs both this gate and DataManager.isClick. During the 火炮枪 skill,
        // OnClickSetSkill clears isClick.
        if (!isCanClickReSetBullte) {
            return;
        }

        if (DataManager.Instance.isClick)
        {
            DataManager.Instance.ClossGuide();
            CameraManager.instance.playerGun.RefreshBullet();
            if (GuidePanel.Instance != null)
            {
                GuidePanel.Instance.SetGuidePanelInit();
            }
            // A reload always reopens firing, including after a guide step closed it.
            isCanClickFight = true;
        }
    }

    /// <summary>
    /// 显示摄像机子弹数量
    /// </summary>
    public void SetBulletNum(int num)
    {
        // Existing digit children are hidden, not destroyed, before ShowBulletNum adds new ones
        // under the same parent.
        if (bulletNumTran.childCount > 0)
        {
            for (int i = 0; i < bulletNumTran.childCount; i++)
            {
                bulletNumTran.GetChild(i).gameObject.SetActive(false);
            }
        }
        ShowBulletNum(num, bulletSprite);
    }
    /// <summary>
    /// 显示子弹UI
    /// </summary>
    public void ShowBulletNum(int num, Sprite[] sprites)
    {
        // Counts of 900 or more show wujing instead of digits.
        if(num>=900)
        {
            wujing.SetActive(true);
        }
        else
        {
            wujing.SetActive(false);
            char[] charArray = num.ToString().ToCharArray();
            for (int i = 0; i < charArray.Length; i++)
            {
                // Subtracting 48, the code of '0', turns each character into a sprite index. For
                // example, 35 uses sprites[3] and sprites[5]. num must be non-negative, because
                // '-' would give index -3. sprites needs ten entries.
                int number = charArray[i] - 48;
                GameObject digitObj = GameManager.instance.UIPool.SetSpawn(bullteNum, bulletNumTran.position, Quaternion.identity, null, true);
                digitObj.transform.SetParent(bulletNumTran);

                digitObj.transform.localScale = new Vector3(1, 1, 1);
                digitObj.GetComponent<Image>().sprite = sprites[number];
            }
        }
    }

    public void OnClickButtonUp()
    {
        
       
        // Ends both the button auto-fire and the combo count.
        isEnterAttack = false;
        comboAttackCnt = 0;
    }
    private void CheckAttack()
    {
        // Fires again once more than 0.02 s of unscaled time has passed since the last shot, and
        // SetAttack then restarts the interval. At 60 frames per second, frames are about 0.0167 s
        // apart, so this fires about every second frame.
        if(isEnterAttack && Time.unscaledTime - time > 0.02f)
        {
            comboAttackCnt += 1;
            SetAttack();
        }
    }
    /// <summary>
    /// 设置游戏暂停
    /// </summary>
    public void SetGamePause() {
        // The pause gate applies only to pausing. SetGameNotPause always resumes.
        if(!isCanStop) {
            return;
        }
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        gamePauseImg.SetActive(false);
        notGamePauseImg.SetActive(true);
        pausePanel.SetActive(true);
        // TimeScale.SetPause is the shared pause switch. OnDisable, ShowBossName, SetTalkPanelShow
        // and ShowGuide also use it.
        TimeScale.SetPause(true);
    }
    /// <summary>
    /// 启动
    /// </summary>
    public void SetGameNotPause() {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        gamePauseImg.SetActive(true);
        notGamePauseImg.SetActive(false);
        pausePanel.SetActive(false);
        TimeScale.SetPause(false);
    }
    /// <summary>
    /// 爆头和非爆头组件的设置
    /// </summary>
    public GameObject CreatThing(GameObject prefab, Vector3 pos, Vector3 scale, bool showScore, int score = 0)
    {
        // The object is spawned without a parent, then pos is reapplied as its local position.
        beCreatObj = GameManager.instance.UIPool.SetSpawn(prefab, pos, Quaternion.identity, null, true);
        beCreatObj.transform.localPosition = pos;
        beCreatObj.transform.localScale = scale;
        // Score digits are added only for the headKill and nomoreKill prefabs. Head shots use the
        // headKillNums sprites at x 180 with 2.5 spacing. Other kills use scoreNums at x 70 with
        // spacing 1. beCreatObj is overwritten on each call.
        if (showScore)
        {
            if (prefab == headKill)
            {
                ShowScoreNumber(score, beCreatObj.transform, headKillNums, 180, 2.5f);
            }
            else if (prefab == nomoreKill)
            {
                ShowScoreNumber(score, beCreatObj.transform, scoreNums, 70, 1);
            }
        }
        return beCreatObj;
    }

    public void CreatHeadKill(int score)
    {
        // Old digits under headKillObj are hidden before the new score is spawned under it.
        for (int i = 0; i < headKillObj.transform.childCount; i++)
        {
            headKillObj.transform.GetChild(i).gameObject.SetActive(false);
        }
        ShowScoreNumber(score, headKillObj.transform, headKillNums, 180, 2.5f);

        // If the display is already showing, resetTime is raised instead of activating it again.
        if (headKillObj.activeSelf)
        {
            resetTime = true;
        }
        else
        {
            headKillObj.SetActive(true);
        }
    }

    public void CreatNomoreKill(int score)
    {
        // Spawned at nomoreKillStartVet at unit scale, with the score digits added, and recorded
        // in scoreList.
        GameObject objNo = CreatThing(nomoreKill, nomoreKillStartVet, new Vector3(1, 1, 1), true, score);
        scoreList.Add(objNo);
    }
    IEnumerator WaitForDestroyBlood(GameObject obj)
    {
        // Hides the object after 0.5 s.
        yield return new WaitForSeconds(0.5f);
        obj.SetActive(false);
    }
    /// <summary>
    /// 显示获得分数
    /// </summary>
    public void ShowScoreNumber(int num, Transform tran, Sprite[] sprites, float posX, float spacingScale = 1)
    {
        char[] charArray = num.ToString().ToCharArray();
        for (int i = 0; i < charArray.Length; i++)
        {
            // The same character-to-index conversion as ShowBulletNum. num must be non-negative,
            // and sprites needs ten entries.
            int number = charArray[i] - 48;
            GameObject digitObj = GameManager.instance.UIPool.SetSpawn(numberObj, new Vector3(0, 0, 0), Quaternion.identity, tran, true);
            // Digits are laid out left to right, 15 * spacingScale apart, starting at posX. With 180
            // and 2.5, three digits sit at 180, 217.5 and 255.
            digitObj.transform.localPosition = new Vector3(posX + 15 * i * spacingScale, 0, 0);
            digitObj.transform.localScale = new Vector3(1, 1, 1);
            digitObj.GetComponent<Image>().sprite = sprites[number];
            // Each digit is resized to its sprite's own pixel size.
            digitObj.GetComponent<Image>().SetNativeSize();
        }
    }
    /// <summary>
    /// boss
    /// </summary>
    public void IsShowBoss(bool isShow)
    {
        if (isShow)
        {
            BossHeadImg.SetActive(true);
            // ShowBossName is queued through MyTool.SetCoroutine with 1 as its argument, not
            // called at once.
            MyTool.SetCoroutine(this, () => { ShowBossName(); }, 1);
        }
        else
        {
            BossHeadImg.SetActive(false);
        }
    }
    /// <summary>
    /// boss
    /// </summary>
    public void ShowBossName()
    {
        // Pauses the game. The tweens below use SetUpdate(true) so they still run on unscaled
        // time, and this method does not lift the pause.
        TimeScale.SetPause(true);
        bossBg.gameObject.SetActive(true);
        bossBg.DOLocalMove(new Vector3(0, 0, 0), 0.05f).SetUpdate(true).OnComplete(delegate ()
        {
            // Chapter 5 shows the J name and message. Chapters 16 and 31 show the K pair. Other
            // chapters show only the background. The name pops to 0.6 scale after a 0.2 s delay,
            // then back to 1.
            if (DataManager.Instance.curSelectChapterI == 5)
            {
                bossnameJ.gameObject.SetActive(true);
                bossJmess.gameObject.SetActive(true);
                bossnameJ.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 0.08f).SetUpdate(true).OnComplete(delegate ()
                {
                    bossnameJ.DOScale(new Vector3(1, 1, 1), 0.1f).SetUpdate(true);
                }).SetDelay(0.2f);
            }
            else if (DataManager.Instance.curSelectChapterI == 16 || DataManager.Instance.curSelectChapterI == 31)
            {
                bossNameK.gameObject.SetActive(true);
                bossKmess.gameObject.SetActive(true);
                bossNameK.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 0.08f).SetUpdate(true).OnComplete(delegate ()
                {
                    bossNameK.DOScale(new Vector3(1, 1, 1), 0.1f).SetUpdate(true);
                }).SetDelay(0.2f);
            }
        });
    }

    /// <summary>
    /// Debug gun switching. Keys 0 to 9 select indexes 0 to 9 and F1 to F6 select 10 to 15, each
    /// acting when the key is released.
    /// </summary>
    private void TestSwitchGun()
    {
        if (Input.GetKeyUp(KeyCode.Alpha0))
        {
            CameraManager.instance.playerGun.StartSwitch(0, false, true);
        }
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            CameraManager.instance.playerGun.StartSwitch(1, false, true);
        }
        if (Input.GetKeyUp(KeyCode.Alpha2))
        {
            CameraManager.instance.playerGun.StartSwitch(2, false, true);
        }
        if (Input.GetKeyUp(KeyCode.Alpha3))
        {
            CameraManager.instance.playerGun.StartSwitch(3, false, true);
        }
        if (Input.GetKeyUp(KeyCode.Alpha4))
        {
            CameraManager.instance.playerGun.StartSwitch(4, false, true);
        }
        if (Input.GetKeyUp(KeyCode.Alpha5))
        {
            CameraManager.instance.playerGun.StartSwitch(5, false, true);
        }
        if (Input.GetKeyUp(KeyCode.Alpha6))
        {
            CameraManager.instance.playerGun.StartSwitch(6, false, true);
        }
        if (Input.GetKeyUp(KeyCode.Alpha7))
        {
            CameraManager.instance.playerGun.StartSwitch(7, false, true);
        }
        if (Input.GetKeyUp(KeyCode.Alpha8))
        {
            CameraManager.instance.playerGun.StartSwitch(8, false, true);
        }
        if (Input.GetKeyUp(KeyCode.Alpha9))
        {
            CameraManager.instance.playerGun.StartSwitch(9, false, true);
        }
        if (Input.GetKeyUp(KeyCode.F1))
        {
            CameraManager.instance.playerGun.StartSwitch(10, false, true);
        }
        if (Input.GetKeyUp(KeyCode.F2))
        {
            CameraManager.instance.playerGun.StartSwitch(11, false, true);
        }
        if (Input.GetKeyUp(KeyCode.F3))
        {
            CameraManager.instance.playerGun.StartSwitch(12, false, true);
        }
        if (Input.GetKeyUp(KeyCode.F4))
        {
            CameraManager.instance.playerGun.StartSwitch(13, false, true);
        }
        if (Input.GetKeyUp(KeyCode.F5))
        {
            CameraManager.instance.playerGun.StartSwitch(14, false, true);
        }
        if (Input.GetKeyUp(KeyCode.F6))
        {
            CameraManager.instance.playerGun.StartSwitch(15, false, true);
        }
    }

    /// <summary>
    /// 设置受伤奖励等提示
    /// </summary>
    public void SetCreatHurtMess(Vector3 vPot ,Transform tf)
    {
       // Instantiated rather than pooled, and destroyed after 1 s.
       GameObject objHurtMess = Instantiate(hurtMess);
       objHurtMess.transform.SetParent(hurtMessPar.transform);
       objHurtMess.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
       // WorldToViewportPoint gives viewport coordinates from 0 to 1. The target transform is
       // handed to EnemyHurtMess.SetPostion.
       objHurtMess.transform.localPosition = CameraManager.instance.mainCameraTf.WorldToViewportPoint(tf.position);
       objHurtMess.GetComponent<EnemyHurtMess>().SetPostion(tf);

        Destroy(objHurtMess, 1);
    }

    /// <summary>
    /// 设置获得金币
    /// </summary>
    public void SetCreatGetDoldNum(Vector3 tfPos, Transform tf)
    {
       // Same pattern as SetCreatHurtMess, but with the gold prefab, unit scale and a 1.5 s
       // lifetime.
       GameObject goldNumObj = Instantiate(getGoldNum);
        goldNumObj.transform.SetParent(getGoldNumPar.transform);
        goldNumObj.transform.localScale = new Vector3(1, 1, 1);
        goldNumObj.transform.localPosition = CameraManager.instance.mainCameraTf.WorldToViewportPoint(tf.position);
        goldNumObj.GetComponent<EnemyHurtMess>().SetPostion(tf);

        Destroy(goldNumObj, 1.5f);
    }

    /// <summary>
    /// 消灭木桩创建物体
    /// </summary>
    public void SetShootWoodenCreatThing(SceneItemType type)
    {
        // Dog, Hp and PigHead each pick their prefab. Any other type leaves objCreat as it was.
        switch (type)
        {
            case SceneItemType.Dog:
                {
                    objCreat = dog;
                    break;
                }
            case SceneItemType.Hp:
                {
                    objCreat = HPInvrease;
                    break;
                }
            case SceneItemType.PigHead:
                {
                    objCreat = golePig;
                    break;
                }
            default:
                break;
        }
       // The item is made at double scale, placed at its parent's own local position, and
       // destroyed after 2 s.
       GameObject itemObj = Instantiate(objCreat);
        itemObj.transform.SetParent(woodenCreatPre.transform);
        itemObj.transform.localScale = new Vector3(2f, 2f, 2f);
        itemObj.transform.localPosition = woodenCreatPre.transform.localPosition;
        Destroy(itemObj, 2);
    }

    /// <summary>
    /// 设置飞机瞄准UI显示
    /// </summary>
    public void SetCrossPointActive(bool isShow) {
        // If the aim point is already active and isShow is true, it is switched off and on so its
        // enable logic runs again. If isShow is false, it ends inactive either way.
        if(crossPoint.activeSelf) {
            crossPoint.SetActive(!isShow);
        }
        crossPoint.SetActive(isShow);
        
    }

    /// <summary>
    /// Activates the given effect. The ice and lock skills pass their own effect objects.
    /// </summary>
    public void SetUIEffectShow(GameObject effect)
    {
        effect.SetActive(true);
    }

    /// <summary>
    /// The overload with no argument always activates the fire effect.
    /// </summary>
    public void SetUIEffectShow()
    {
        fireEffect.SetActive(true);
    }

    /// <summary>
    /// 设置距显示
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowJuJi(bool isShow)
    {
        juJiImage.gameObject.SetActive(isShow);
    }

    Color enemyTipColor = new Color(1, 1, 1, 1);
    public void CheckEnemyleftOrRight(bool isLeft, bool isRight ,float leftDis , float rightDis)
    {
        leftEnemyTip.gameObject.SetActive(isLeft);
        rightEnemyTip.gameObject.SetActive(isRight);
        // Alpha rises as the enemy nears: 40 or more units gives 0, 10 units gives 0.75, and 0
        // gives 1. Color is a struct, so each tip receives its own copy of the shared field.
        if(isLeft) {
            if(leftDis > 40) {
                enemyTipColor.a = 0;
            }
            else {
                enemyTipColor.a = (40 - leftDis) * 0.025f;
            }
            leftEnemyTip.color = enemyTipColor;
        }
        if(isRight) {
            if(rightDis > 40) {
                enemyTipColor.a = 0;
            }
            else {
                enemyTipColor.a = (40 - rightDis) * 0.025f;
            }
            rightEnemyTip.color = enemyTipColor;

        }
    }

    public void QuickCameraRotate(bool isleft)
    {
        // Only forwards the side to CameraManager.
        CameraManager.instance.QuickChangeCamera(isleft);
    }   

    /// <summary>
    /// 设置对话面板
    /// </summary>
    /// <param name="talkItem"></param>
    public void SetTalkPanelShow(TalkItem talkItem)
    {
        // The talk text is set first, then the game pauses. Resuming is not done here.
        talkPanel.GetComponent<TalkMessage>().SetTalkString(talkItem);
        TimeScale.SetPause(true);
    }
    /// <summary>
    /// 设置摄像机人质血量
    /// </summary>
    /// <param name="tf"></param>
    public void CreathHstageBlood(Transform tf)
    {
        // Parented under the gold number container and never destroyed here, so it stays until
        // something else removes it.
        GameObject created = Instantiate(hstageBlood);
        created.transform.SetParent(getGoldNumPar.transform);
        created.transform.localScale = new Vector3(1, 1, 1);
        created.transform.localPosition = CameraManager.instance.mainCameraTf.WorldToViewportPoint(tf.position);
        created.GetComponent<HostageBlood>().SetPostion(tf);
    }
    #region 事件方法定义
    private static System.Action et;
    /// <summary>
    /// Only clicks on the skill button are acted on.
    /// </summary>
    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        int p1 = ((_params.Length == 0) ? 0 : (int)_params[0]);

        if( go == skillBtn.gameObject) {
            OnClickSetSkill();
        }
    }
    #endregion //-- 事件方法定义
    public void OnClickChangeView()
    {
        // The view changes only once a gun property exists.
        if (CameraManager.instance.playerGun.curGunProperty != null)
        {
            CameraManager.instance.ChangeView();
        }
        
    }

    private void OnClickSetSkill()
    {
        // Closed during guide steps other than the skill step.
        if (!isCanClickSkill) {
            return;
        }

        // The use counter rises on every press, even when the slider is not full.
        TaskManager.instence.curUseSkillNum += 1;
        // A skill fires only when the fury slider is full. SetInit then empties it.
        if (SkillSlider.instance.skillSliderImg.fillAmount >= 1)
        {
            SoundManager.self.SetPlayPlayerSpeak(SoundManager.self.playerSkillAc[UnityEngine.Random.Range(0, SoundManager.self.playerSkillAc.Length)]);
            SkillSlider.instance.SetInit();
            // When a guide panel exists, using the skill ends the tutorial gating and opens every
            // input.
            if (GuidePanel.Instance != null)
            {
                GuidePanel.Instance.SetGuidePanelInit();

                isCanClickFight = true;
                isCanClickReSetBullte = true;
                isCanClickSkill = true;
                isCanStop = true;
            }
           
            // Each gun type has its own skill. 步枪 locks all enemies, 散弹枪 switches to gun 101, 机关枪
            // plays the ice sound and switches to gun 100, and 火炮枪 switches to 102 or 103 for a
            // while.
            if (CameraManager.instance.playerGun.curGunProperty.curGuntype == GameGunType.步枪)
            {             
                //敌人频闪
                SetLockHeadSkill();
            }
            else if (CameraManager.instance.playerGun.curGunProperty.curGuntype == GameGunType.散弹枪)
            {
                //散弹枪瞬间切换成手枪子弹
                CameraManager.instance.playerGun.StartSwitch(101, true, true);
            }
            else if (CameraManager.instance.playerGun.curGunProperty.curGuntype == GameGunType.机关枪)
            {
                //冰冻全场敌人
                SoundManager.self.SetEffectAC(SoundManager.self.iceSkillAudioClip);
                CameraManager.instance.playerGun.StartSwitch(100, true, true);
            }
            else if (CameraManager.instance.playerGun.curGunProperty.curGuntype == GameGunType.火炮枪)
            {       //火炮枪展示一轮的爆炸
                    // Clearing isClick blocks RefreshBullet until the scheduled callback restores
                    // it.
                    DataManager.Instance.isClick = false;
                   Debug.Log(CameraManager.instance.playerGun.curBulletNum);
                    // curGunI 0 selects 102 and curGunI 1 selects 103. For any other value there
                    // is no switch, but the switch back is still scheduled.
                    if (CameraManager.instance.playerGun.curGunI == 0)
                   {
                        CameraManager.instance.playerGun.StartSwitch(102, true, true);
                    }
                    else if (CameraManager.instance.playerGun.curGunI == 1)
                    {
                        CameraManager.instance.playerGun.StartSwitch(103, true, true);
                    }
                    // The lambda is queued through MyTool.SetCoroutine with 13 as its argument. It
                    // switches back to oldGunI and re-enables reload.
                    MyTool.SetCoroutine(this, () => { CameraManager.instance.playerGun.StartSwitch(CameraManager.instance.playerGun.oldGunI, true, false);
                       DataManager.Instance.isClick = true;
                    }, 13);
            }
        }
    }
    /// <summary>
    /// Runs only while a guide is pending. It shows the panel, stops the finger's running tweens
    /// and pauses the game. The tweens use SetUpdate(true) so they animate during the pause.
    /// </summary>
    public void ShowGuide(TeachEnum guidetype)
    {
        if (isNeedGuide == false)
        {
            return;
        }
        guidePanel.gameObject.SetActive(true);
        guidePanel.figer.DOKill();
        TimeScale.SetPause(true);
        for (int i = 0; i < guideFigers.Length; i++)
        {
            // Every entry matching the step is applied. If several match, the last one decides the
            // finger's parent and position.
            if (guideFigers[i].guideType == guidetype)
            {
                switch (guidetype)
                {
                    case TeachEnum.滑动:
                        // The finger moves to +60, then between -60 and +60 without end.
                        guidePanel.figer.transform.DOLocalMove(new Vector3(60, 0, 0), 0.75f).OnComplete(delegate ()
                        {
                            guidePanel.figer.transform.DOLocalMove(new Vector3(-60, 0, 0), 0.75f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
                        }).SetUpdate(true);
                        guidePanel.talkMes.text = guideFigers[i].talk;
                        // The swipe step closes all three gates so that only dragging is taught.
                        isCanClickFight = false;
                        isCanClickReSetBullte = false;
                        isCanClickSkill = false;
                        break;
                    case TeachEnum.开火:
                        guidePanel.figer.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
                        guidePanel.talkMes.text = guideFigers[i].talk;
                        guidePanel.DragObj.SetActive(false);
                        guidePanel.figer.SetParent(guideFigers[i].figerParentTf);
                        // Putting the finger one sibling index above figerTopTf draws it just over
                        // that element.
                        guidePanel.figer.SetSiblingIndex(guideFigers[i].figerTopTf.GetSiblingIndex() + 1);
                        guidePanel.figer.localPosition = guideFigers[i].FigerPos;
                        // Each tapping step opens only the gate for the action it teaches.
                        isCanClickFight = true;
                        isCanClickReSetBullte = false;
                        isCanClickSkill = false;
                        break;
                    case TeachEnum.换子弹:
                        guidePanel.DragObj.SetActive(false);
                        guidePanel.figer.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
                        guidePanel.talkMes.text = guideFigers[i].talk;
                        guidePanel.figer.SetParent(guideFigers[i].figerParentTf);
                        guidePanel.figer.SetSiblingIndex(guideFigers[i].figerTopTf.GetSiblingIndex() + 1);
                        guidePanel.figer.localPosition = guideFigers[i].FigerPos;
                        isCanClickFight = false;
                        isCanClickReSetBullte = true;
                        isCanClickSkill = false;
                        break;
                    case TeachEnum.放技能:
                        guidePanel.DragObj.SetActive(false);
                        guidePanel.figer.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
                        // The skill step is the last one. It clears isNeedGuide so later calls
                        // return early, then saves through DataManager.
                        isNeedGuide = false;
                        DataManager.Instance.SetSaveData();
                        guidePanel.talkMes.text = guideFigers[i].talk;
                        guidePanel.figer.SetParent(guideFigers[i].figerParentTf);
                        guidePanel.figer.SetSiblingIndex(guideFigers[i].figerTopTf.GetSiblingIndex() + 1);
                        guidePanel.figer.localPosition = guideFigers[i].FigerPos;
                        isCanClickFight = false;
                        isCanClickReSetBullte = false;
                        isCanClickSkill = true;
                        break;
                }
            }
        }
    }
}

/*
 * Keeps the player's progress, currency, guns, tasks and timers in memory and mirrors them to
 * PlayerPrefs, and is reached by other code through the static Instance. On Awake it registers
 * itself as Instance, then loads each group of values and at once writes them back, so defaults
 * get stored on the first launch. Every frame, Update counts down the online-award timer, checks
 * whether any recommended gun is still unowned, and sets the experience multiplier from the
 * double-experience purchase. Timestamps are stored as strings of DateTime.Now ticks with "0" as
 * the default, and the Judge... and ShowResidueTime methods parse them to measure an hour, a day
 * or a few minutes. Video and screen ads go through GMGSDK, whose result callback decides whether
 * the success or the failure action runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// One entry of reconmendGun. SetRecommendGun refreshes isHave from the saved guns, and
    /// SetReconMend reads it every frame.
    /// </summary>
    [Serializable]
    public class ReconmendGuns
    {
        public int gunId;
        public string gunNane;
        public int goldPrice;
        public int daimendPrice;
        public int starNum;
        public Sprite gunImg;
        public bool isHave;
        public int gunTextureId;
    }

    /// <summary>
    /// Only gunLevel, isHave and isUse are read from or written to PlayerPrefs. Every other field,
    /// gunId included, keeps whatever value the instance already holds.
    /// </summary>
    [Serializable]
    public class SaveGunProperty
    {
        public int gunId;
        public int gunLevel;
        public string gunName;
        public bool isHave;
        public bool isUse;
        public bool isDiscount;
        public bool isShowAimpoint;
        public float aimTime;
        public int gunStarNum;
        public int payDiamond;
        public int payGold;
        public int roleLimit;
    }

    /// <summary>
    /// Player state. Most of it is saved and loaded field by field in SetSaveData and SetLoadData
    /// rather than serialized as a whole.
    /// </summary>
    [Serializable]
    public class SavePlayer
    {
        public int level;
        public int gunLan;
        /// <summary>
        /// Excluded from Unity serialization, yet still persisted through the "CurHp" PlayerPrefs
        /// key.
        /// </summary>
        [NonSerialized]
        public float curHp;
        public float curEp;
        public float lastEp;
        public int selectGunIs;
        /// <summary>
        /// Sixteen gun slots. The slot index is the number inside each gun's PlayerPrefs keys, so
        /// moving a gun to another slot would give it that slot's saved data. SetLoadData fills
        /// null slots.
        /// </summary>
        public SaveGunProperty[] haveGuns = new SaveGunProperty[16];
        /// <summary>
        /// Two skill slots, saved as "SaveSkillI" plus the index, with a default of 0.
        /// </summary>
        public int[] saveSkills = new int[2];
    }

    /// <summary>
    /// Awake sets this to 1, but SetLoadData then replaces it with the saved "guireStep". OnEnable
    /// compares it against 6.
    /// </summary>
    public int guireStep;
    public bool isNext;
    public DataManager.SavePlayer _savePlayers = new DataManager.SavePlayer();
    public ItemIdEnum myItem;
    public List<TaskMess> myTaskMess;
    public List<TaskMess> choiseTasks;
    public ReconmendGuns[] reconmendGun;
    public List<int> taskIndex;
    [NonSerialized]
    public int disCountGunIndex;
    /// <summary>
    /// Assigned in Awake before anything loads. Several methods here read through Instance instead
    /// of this, so it must point at this same object.
    /// </summary>
    public static DataManager Instance;
    [NonSerialized]
    public Texture gunSkin;
    public int ChapterMaxNum = 31;
    public int maxLevel = 15;
    public int saveUnclockChapterI;
    public int savePassChapterI;
    public int goldNum;
    public int diamondNum;
    [NonSerialized]
    public int goldAndDiamond = 1;
    [NonSerialized]
    public int isShowSevenSign;
    [NonSerialized]
    public bool lucky;
    public int curPlayerI;
    public int curSelectChapterI;
    public int[] curSelectGunI;
    [NonSerialized]
    public bool isPaying;
    public PayConfig[] PayConfigItems;
    [NonSerialized]
    public AwardType awardtype;
    [NonSerialized]
    public bool isShopClick;
    [NonSerialized]
    public int awardNum;
    [NonSerialized]
    public int gunsp;
    public int headKillNumber;
    public int nomoreKillNumber;
    public int score;
    public int headKillScor;
    [NonSerialized]
    public bool islive;
    [NonSerialized]
    public bool isLevelUp;
    [NonSerialized]
    public bool UpgradeToGunStore;
    [NonSerialized]
    public int selectGunid;
    [NonSerialized]
    public int boci;
    [NonSerialized]
    public int shareFacebook;
    [NonSerialized]
    public int minute;
    [NonSerialized]
    public int second;
    [NonSerialized]
    public string onLineTimeStr;
    [NonSerialized]
    public string discountTimeStr;
    [NonSerialized]
    public float blood;
    /// <summary>
    /// Replaced on load by the saved "isNeedGuide", which defaults to true.
    /// </summary>
    public bool isNeedGuide = true;
    public int awardgoldNum;
    public int awarddiamondNum;
    public int awardExp;
    /// <summary>
    /// Update overwrites this every frame: 2 while isBuyExpDoubleBag is true, otherwise 1. Any
    /// other assignment lasts at most one frame.
    /// </summary>
    [NonSerialized]
    public int awardExpDouble = 1;
    [NonSerialized]
    public int OnlineAwardCount;
    [NonSerialized]
    public int getAawardCount;
    [NonSerialized]
    public int isShowRedPointTask;
    [NonSerialized]
    public bool isShowExpup;
    [NonSerialized]
    public bool isBuyExpDoubleBag;
    [NonSerialized]
    public bool isBuyVip;
    [NonSerialized]
    public bool isNotBackLastPanel;
    [NonSerialized]
    public bool isShowPrase;
    [NonSerialized]
    public bool isShowNewEndlessLevelImg;
    [NonSerialized]
    public bool isShowNewAwardLevelImg;
    [NonSerialized]
    public bool isShowTurnTableRedPoint;
    [NonSerialized]
    public int watchVideoTurnTableNum;
    [NonSerialized]
    public bool isBuyGunsBag;
    [NonSerialized]
    public bool isShowAwardlevelGuird;
    public bool endlessModelShowTipNum;
    public bool awardModelShowTipNum;
    public int[] gunsBagId;
    public bool isEveryTimeShowGunBag;
    [NonSerialized]
    public bool isChangeReconMendeGun;
    /// <summary>
    /// Set by the ad result callback and returned by OnVideoGiftPackgeClick.
    /// </summary>
    private bool isLookSuccess;
    [NonSerialized]
    public int ADPos;
    [NonSerialized]
    public string lastSignTime;
    [NonSerialized]
    public string lastTaskTime;
    [NonSerialized]
    public string lastShowStorytime;
    [NonSerialized]
    public string lastHourTime;
    [NonSerialized]
    public string lastOnlineTime;
    public List<EnumUIType> uiPanels = new List<EnumUIType>();
    private DateTime signTime;
    [NonSerialized]
    public long signTimeNum;
    /// <summary>
    /// Intermediate tick counts for ShowResidueTime(Text) and JudgeTimeIsMoreMinit. Each call
    /// overwrites them.
    /// </summary>
    private long discountElapsed;
    private long discountMinuteLeft;
    private long discountSecondLeft;
    private long cooldownElapsed;
    private long cooldownMinuteLeft;
    private long cooldownSecondLeft;
    [NonSerialized]
    public string laetInEndlessTime;
    [NonSerialized]
    public string lastWatchVideoTime;
    [NonSerialized]
    public int lastWatchVideocount;
    public bool isClick = true;
    /// <summary>
    /// Seconds left on the online countdown. 180 is shown as "3:00".
    /// </summary>
    public float onLineTime = 180f;
    public float discountTime = 3600f;
    [NonSerialized]
    public bool isStartCut = true;
    /// <summary>
    /// Used by ShowResidueTime(). lastAwardTimeNum is reloaded only while awards remain and keeps
    /// its earlier value otherwise.
    /// </summary>
    private long awardElapsed;
    private long lastAwardTimeNum;

    /// <summary>
    /// Runs every frame from Update while isStartCut is true. It subtracts the frame time from
    /// onLineTime and rebuilds onLineTimeStr as minutes and zero-padded seconds.
    /// </summary>
    public void SetOnlineTime()
    {
        // 倒计时
        if (this.isStartCut)
        {
            // At the normal time scale it uses scaled time. At any other scale, 0 included, it
            // uses unscaled time, so the countdown keeps running while the game is paused or
            // slowed.
            if (Time.timeScale == 1f)
            {
                this.onLineTime -= Time.deltaTime;
                // Multiplying by about 1/60 and truncating gives whole minutes. For example, 125.4
                // seconds gives minute 2 and second 5, which shows as "2:05".
                this.minute = (int)(this.onLineTime * 0.0166666675f);
                this.second = (int)(this.onLineTime % 60f);
            }
            else
            {
                this.onLineTime -= Time.unscaledDeltaTime;
                this.minute = (int)(this.onLineTime * 0.0166666675f);
                this.second = (int)(this.onLineTime % 60f);
            }

            // Once the time drops below zero, the countdown stops and stays at "00:00". It only
            // moves again after isStartCut is set back to true and onLineTime is given a new
            // value.
            if (this.onLineTime < 0)
            {
                this.isStartCut = false;
                this.onLineTime = 0;
                this.onLineTimeStr = "00:00";
            }
            else
            {
                // Seconds under 10 get a leading zero, so 61 seconds shows as "1:01" and not
                // "1:1".
                if (this.second < 10)
                {
                    this.onLineTimeStr = this.minute + ":0" + this.second;
                }
                else
                {
                    this.onLineTimeStr = this.minute + ":" + this.second;
                }
            }
        }
    }

    /// <summary>
    /// isChangeReconMendeGun becomes true as soon as one recommended gun is not owned. It becomes
    /// false only when every one is owned or the array is empty.
    /// </summary>
    public void SetReconMend()
    {
        for (int i = 0; i < this.reconmendGun.Length; i++)
        {
            if (!this.reconmendGun[i].isHave)
            {
                this.isChangeReconMendeGun = true;
                return;
            }
        }
        this.isChangeReconMendeGun = false;
    }

    /// <summary>
    /// Per-frame work, in this order: the online countdown, the recommended-gun check, and then the
    /// experience multiplier.
    /// </summary>
    private void Update()
    {
        SetOnlineTime();
        SetReconMend();

        if (this.isBuyExpDoubleBag)
        {
            this.awardExpDouble = 2;
        }
        else
        {
            this.awardExpDouble = 1;
        }
    }

    /// <summary>
    /// Loading happens here, so every Get... call precedes its matching Set... call, and the value
    /// read is the one written back.
    /// </summary>
    private void Awake()
    {
        // Must come first, because SetLoadData reads curPlayerI and the player level through
        // Instance.
        Instance = this;
        isNext = false;
        isShowExpup = true;
        isShowPrase = false;
        guireStep = 1;
        boci = 1;
        isShowAwardlevelGuird = false;
        UpgradeToGunStore = false;
        isLevelUp = false;
        lucky = false;
        isShopClick = true;
        islive = false;
        // -1 is SleepTimeout.NeverSleep, which keeps the screen from dimming while the game runs.
        Screen.sleepTimeout = -1;
        Instance.isNotBackLastPanel = false;
        watchVideoTurnTableNum = 5;
        // Each Get/Set pair here loads a value with its default and stores it straight back, which
        // writes the default key on the first launch.
        GetSevenSign();
        SetSevenSign();
        // SetLoadData must run before SetSaveData, because it creates the gun slots that
        // SetSaveData reads without a null check.
        SetLoadData();
        SetSaveData();
        // The chapter counters are only loaded here and not written back, so their fallback values
        // apply until SetUnclockLevelNum or SetPassLevelNum stores one.
        GetUnclockLevelNum();
        GetPassLevelNum();
        GetLastTime();           //第一次登录游戏的时间
        SetLastSignTime();       //保存第一次登录游戏的时间到本地
        GetLastHourTime();
        SetLastHoruTime();
        GetLastTaskTime();
        SetLastTaskTime();
        GetLastOnlineTime();
        SetLastOnlineTime();
        GetLsaetInEndlessTime();
        SetLaetInEndlessTime();
        GetLastWatchVideoTime();
        SetLastWatchVideoTime();
        GetLastShowStorytime();
        SetLastShowStorytime();
    }

    /// <summary>
    /// Unity runs Awake before OnEnable, so guireStep already holds the saved value here. This only
    /// ever switches the gun-bag flag on.
    /// </summary>
    private void OnEnable()
    {
        if (guireStep >= 6)
            isEveryTimeShowGunBag = true;
    }

    public void ShowVideoTip(string content, Transform parent)
    {
    }

    /// <summary>
    /// Requests a rewarded video or screen ad for the slot pos. On success it runs callback; on
    /// each failure code it shows a localized tip under parent and runs failueAct if given.
    /// </summary>
    public bool OnVideoGiftPackgeClick(int pos, Transform parent, Action callback, Action failueAct = null)
    {
        // In the Windows editor no ad is requested. The success callback and the failure path both
        // run directly.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            callback();
            ShowVideoTip("PC上你看个机巴", parent);
            isLookSuccess = false;
            if (failueAct != null)
            {
                failueAct();
            }
        }
        else
        {
            GMGSDK.ShowAdAndVideo(pos, new Action<bool, PushType, AdPlayResultCode, int>((success, type, resultCode, cdTm) =>
           {
               Debug.Log("type" + type);
               Debug.Log("resultCode" + resultCode);
               // Results for any other push type are ignored: no tip, no callback, and
               // isLookSuccess is left unchanged.
               if (type != PushType.Screen && type != PushType.Video)
                   return;
               // A result code not listed here also leaves isLookSuccess unchanged and runs
               // neither action.
               switch (resultCode)
               {
                   case AdPlayResultCode.VIDEO_IS_TIME_LIMIT:             //视频冷却
                       // ReplaceStr puts the cooldown value cdTm in place of the 'x' in the
                       // localized "VideoPlayCD" text.
                       ShowVideoTip(DataManager.Instance.ReplaceStr(LocalizationManager.GetInstance.GetValue("VideoPlayCD"), cdTm), parent);
                       isLookSuccess = false;
                       if (failueAct != null)
                           failueAct();
                       break;
                   case AdPlayResultCode.VIDEO_CD:                        //VIP中
                       ShowVideoTip(LocalizationManager.GetInstance.GetValue("VipJump"), parent);
                       isLookSuccess = false;
                       if (failueAct != null)
                           failueAct();
                       break;
                   case AdPlayResultCode.VIDEO_SUCCESS:                   //看视频成功
                       // callback runs before isLookSuccess is set to true.
                       callback();
                       isLookSuccess = true;
                       break;
                   case AdPlayResultCode.VIDEO_ING:                       //当前有视频正在播放
                       ShowVideoTip(LocalizationManager.GetInstance.GetValue("PlayOtherVideo"), parent);
                       isLookSuccess = false;
                       if (failueAct != null)
                           failueAct();
                       break;
                   case AdPlayResultCode.VIDEO_OUT_MAX_COUNT:              //已达当天最大视频次数
                       ShowVideoTip(LocalizationManager.GetInstance.GetValue("VideoPlayMax"), parent);
                       isLookSuccess = false;
                       if (failueAct != null)
                           failueAct();
                       break;
                   case AdPlayResultCode.VIDEO_CLOSE:                      //退出视频
                       ShowVideoTip(LocalizationManager.GetInstance.GetValue("VideoJump"), parent);
                       isLookSuccess = false;
                       if (failueAct != null)
                           failueAct();
                       break;
                   case AdPlayResultCode.VIDEO_UNKNOWN:                    //未知错误
                       ShowVideoTip(LocalizationManager.GetInstance.GetValue("UnknowData"), parent);
                       isLookSuccess = false;
                       if (failueAct != null)
                           failueAct();
                       break;
                   case AdPlayResultCode.VIDEO_NULL:                       //没数据
                       ShowVideoTip(LocalizationManager.GetInstance.GetValue("NoData"), parent);
                       isLookSuccess = false;
                       if (failueAct != null)
                           failueAct();
                       break;
               }
           }));
        }

        // Returns the value the field holds at the moment ShowAdAndVideo returns. The SDK callback
        // is what changes it.
        return isLookSuccess;
    }

    /// <summary>
    /// Shows an ad for the slot pos unless VIP was bought. The result is ignored.
    /// </summary>
    public void OpenScreenAdvertisement(int pos)
    {
        if (!isBuyVip)
            GMGSDK.ShowAdAndVideo(pos, new Action<bool, PushType, AdPlayResultCode, int>((success, type, resultCode, id) =>
          {
          }));
    }

    /// <summary>
    /// 替换字符串中的x为指定参数
    /// </summary>
    public string ReplaceStr(string str, params object[] args)
    {
        // The string is split on every lowercase 'x', including ones inside words, and args[i] is
        // added after piece i while arguments remain. For example, "Wait x s" with 30 gives "Wait
        // 30 s". A string with no 'x' and one argument ends with that argument appended.
        string result = string.Empty;
        string[] temp = str.Split('x');
        for (int i = 0; i < temp.Length; i++)
        {
            result += temp[i];
            if (args.Length > i)
                result += args[i].ToString();
        }
        return result;
    }

    /// <summary>
    /// Returns numGet of the first PayConfig whose itemType matches, or 0 when none match or the
    /// array is empty.
    /// </summary>
    public int ReturnGetShopNum(ItemIdEnum type)
    {
        for (int index = 0; index < DataManager.Instance.PayConfigItems.Length; ++index)
        {
            if (type == DataManager.Instance.PayConfigItems[index].itemType)
                return DataManager.Instance.PayConfigItems[index].numGet;
        }
        return 0;
    }

    /// <summary>
    /// Reads every saved value, using defaults for missing keys, and then syncs the recommended
    /// guns with the loaded gun ownership.
    /// </summary>
    public void SetLoadData()
    {
        this._savePlayers.level = PlayerPrefs.GetInt("PlayerLevel", 1);
        for (int index = 0; index < this._savePlayers.haveGuns.Length; ++index)
        {
            // A missing slot is created here, so the later loops and SetSaveData can rely on all
            // 16 slots existing.
            if (this._savePlayers.haveGuns[index] == null)
                this._savePlayers.haveGuns[index] = new DataManager.SaveGunProperty();
            // On a fresh save only gun 0 counts as owned and in use (default 1). The other slots
            // default to 0, which reads as false.
            if (index == 0)
            {
                this._savePlayers.haveGuns[index].isHave = PlayerPrefs.GetInt("SaveGunI" + index + "IsHave", 1) == 1;
                this._savePlayers.haveGuns[index].isUse = PlayerPrefs.GetInt("SaveGunI" + index + "isUse", 1) == 1;
            }
            else
            {
                this._savePlayers.haveGuns[index].isHave = PlayerPrefs.GetInt("SaveGunI" + index + "IsHave") == 1;
                this._savePlayers.haveGuns[index].isUse = PlayerPrefs.GetInt("SaveGunI" + index + "isUse") == 1;
            }
            // Gun levels default to 1 for every slot.
            this._savePlayers.haveGuns[index].gunLevel = PlayerPrefs.GetInt("SaveGunI" + index + "Level", 1);
        }
        for (int index = 0; index < this._savePlayers.saveSkills.Length; ++index)
            this._savePlayers.saveSkills[index] = PlayerPrefs.GetInt("SaveSkillI" + index, 0);
        // Only existing entries are overwritten; the list length is not changed. A missing key
        // reads as -1.
        for (int index = 0; index < this.taskIndex.Count; ++index)
            this.taskIndex[index] = PlayerPrefs.GetInt("taskIndexI" + index, -1);
        // The loaded index picks the matching task. When no myTaskMess entry has that index (for
        // example -1), taskObj keeps its old value.
        for (int index1 = 0; index1 < this.choiseTasks.Count; ++index1)
        {
            this.choiseTasks[index1].index = PlayerPrefs.GetInt("choiseTasksI" + index1, -1);
            this.choiseTasks[index1].isFinishi = PlayerPrefs.GetInt("choiseTasksIsFinish" + index1) == 1;
            this.choiseTasks[index1].isGetAward = PlayerPrefs.GetInt("choiseTasksIsGetAward" + index1) == 1;
            for (int index2 = 0; index2 < this.myTaskMess.Count; ++index2)
            {
                // If several entries share the index, the last one in myTaskMess wins.
                if (this.myTaskMess[index2].index == this.choiseTasks[index1].index)
                    this.choiseTasks[index1].taskObj = this.myTaskMess[index2].taskObj;
            }
        }
        this._savePlayers.selectGunIs = PlayerPrefs.GetInt("SaveSelectGunIs", 0);
        // The default HP is the role config life for the current player at the level loaded above,
        // so the level has to be read first.
        this.blood = PlayerPrefs.GetFloat("blood", ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers.level].life);
        this._savePlayers.curHp = PlayerPrefs.GetFloat("CurHp", ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers.level].life);
        this._savePlayers.curEp = PlayerPrefs.GetFloat("CurEp");
        this._savePlayers.lastEp = PlayerPrefs.GetFloat("LastEp");
        this.goldNum = PlayerPrefs.GetInt("GoldNum", 0);
        this.diamondNum = PlayerPrefs.GetInt("DiamondNum", 0);
        this.isNeedGuide = PlayerPrefs.GetInt("isNeedGuide", 1) == 1;
        this.isBuyExpDoubleBag = PlayerPrefs.GetInt("isBuyExpDoubleBag", 0) == 1;
        this.isBuyVip = PlayerPrefs.GetInt("isBuyVip", 0) == 1;
        this.isBuyGunsBag = PlayerPrefs.GetInt("isBuyGunsBag", 0) == 1;
        this.shareFacebook = PlayerPrefs.GetInt("shareFacebook", 0);
        this.disCountGunIndex = PlayerPrefs.GetInt("disCountGunIndex");
        this.OnlineAwardCount = PlayerPrefs.GetInt("OnlineAwardCount", 1);
        this.getAawardCount = PlayerPrefs.GetInt("getAawardCount", 3);
        this.isShowRedPointTask = PlayerPrefs.GetInt("isShowRedPointTask", 0);
        this.guireStep = PlayerPrefs.GetInt("guireStep", 1);
        this.isShowNewEndlessLevelImg = PlayerPrefs.GetInt("isShowNewEndlessLevelImg", 0) == 1;
        this.isShowNewAwardLevelImg = PlayerPrefs.GetInt("isShowNewAwardLevelImg", 0) == 1;
        this.endlessModelShowTipNum = PlayerPrefs.GetInt("endlessModelShowTipNum", 1) == 1;
        this.awardModelShowTipNum = PlayerPrefs.GetInt("awardModelShowTipNum", 1) == 1;
        // Runs last, so it sees the ownership flags just loaded.
        this.SetRecommendGun();
    }

    /// <summary>
    /// Writes every value SetLoadData reads. The key strings must match that method exactly,
    /// including case, as in "IsHave" versus "isUse". Booleans are stored as 1 or 0.
    /// </summary>
    public void SetSaveData()
    {
        PlayerPrefs.SetInt("PlayerLevel", this._savePlayers.level);
        for (int index = 0; index < this._savePlayers.haveGuns.Length; ++index)
        {
            PlayerPrefs.SetInt("SaveGunI" + index + "Level", this._savePlayers.haveGuns[index].gunLevel);
            PlayerPrefs.SetInt("SaveGunI" + index + "IsHave", this._savePlayers.haveGuns[index].isHave ? 1 : 0);
            PlayerPrefs.SetInt("SaveGunI" + index + "isUse", this._savePlayers.haveGuns[index].isUse ? 1 : 0);
        }
        for (int index = 0; index < this._savePlayers.saveSkills.Length; ++index)
            PlayerPrefs.SetInt("SaveSkillI" + index, this._savePlayers.saveSkills[index]);
        for (int index = 0; index < this.taskIndex.Count; ++index)
            PlayerPrefs.SetInt("taskIndexI" + index, this.taskIndex[index]);
        for (int index = 0; index < this.choiseTasks.Count; ++index)
        {
            PlayerPrefs.SetInt("choiseTasksI" + index, this.choiseTasks[index].index);
            PlayerPrefs.SetInt("choiseTasksIsFinish" + index, this.choiseTasks[index].isFinishi ? 1 : 0);
            PlayerPrefs.SetInt("choiseTasksIsGetAward" + index, this.choiseTasks[index].isGetAward ? 1 : 0);
        }
        PlayerPrefs.SetInt("SaveSelectGunIs", this._savePlayers.selectGunIs);
        PlayerPrefs.SetFloat("blood", this.blood);
        PlayerPrefs.SetFloat("CurHp", this._savePlayers.curHp);
        PlayerPrefs.SetFloat("CurEp", this._savePlayers.curEp);
        PlayerPrefs.SetFloat("LastEp", this._savePlayers.lastEp);
        PlayerPrefs.SetInt("GoldNum", this.goldNum);
        PlayerPrefs.SetInt("DiamondNum", this.diamondNum);
        PlayerPrefs.SetInt("isNeedGuide", this.isNeedGuide ? 1 : 0);
        PlayerPrefs.SetInt("disCountGunIndex", this.disCountGunIndex);
        PlayerPrefs.SetInt("OnlineAwardCount", this.OnlineAwardCount);
        PlayerPrefs.SetInt("getAawardCount", this.getAawardCount);
        PlayerPrefs.SetInt("isShowRedPointTask", this.isShowRedPointTask);
        PlayerPrefs.SetInt("isBuyExpDoubleBag", this.isBuyExpDoubleBag ? 1 : 0);
        PlayerPrefs.SetInt("isBuyVip", this.isBuyVip ? 1 : 0);
        PlayerPrefs.SetInt("isBuyGunsBag", this.isBuyGunsBag ? 1 : 0);
        PlayerPrefs.SetInt("shareFacebook", this.shareFacebook);
        PlayerPrefs.SetInt("guireStep", this.guireStep);
        PlayerPrefs.SetInt("isShowNewEndlessLevelImg", this.isShowNewEndlessLevelImg ? 1 : 0);
        PlayerPrefs.SetInt("isShowNewAwardLevelImg", this.isShowNewAwardLevelImg ? 1 : 0);
        PlayerPrefs.SetInt("endlessModelShowTipNum", this.endlessModelShowTipNum ? 1 : 0);
        PlayerPrefs.SetInt("awardModelShowTipNum", this.awardModelShowTipNum ? 1 : 0);
    }

    /// <summary>
    /// For each recommended gun whose gunId matches a saved slot, copies that slot's isHave. When
    /// several slots match, the last one wins; guns with no match keep their current isHave.
    /// </summary>
    private void SetRecommendGun()
    {
        for (int index1 = 0; index1 < this._savePlayers.haveGuns.Length; ++index1)
        {
            for (int index2 = 0; index2 < this.reconmendGun.Length; ++index2)
            {
                if (this._savePlayers.haveGuns[index1].gunId == this.reconmendGun[index2].gunId)
                    this.reconmendGun[index2].isHave = this._savePlayers.haveGuns[index1].isHave;
            }
        }
    }

    /// <summary>
    /// Only writes the preference. saveUnclockChapterI changes only when GetUnclockLevelNum is
    /// called again.
    /// </summary>
    public void SetUnclockLevelNum(int index = 0)
    {
        PlayerPrefs.SetInt("saveUnclockChapterI", index);
    }

    /// <summary>
    /// A stored value always wins. Only when the key is missing does the fallback depend on
    /// InitData.self.isUnclockEveryLeve: 31 if it is set, otherwise 0.
    /// </summary>
    public int GetUnclockLevelNum()
    {
        if (InitData.self.isUnclockEveryLeve)
            this.saveUnclockChapterI = PlayerPrefs.GetInt("saveUnclockChapterI", 31);
        else
            this.saveUnclockChapterI = PlayerPrefs.GetInt("saveUnclockChapterI", 0);
        return this.saveUnclockChapterI;
    }

    public void SetPassLevelNum(int index = 0)
    {
        PlayerPrefs.SetInt("savePassChapterI", index);
    }

    /// <summary>
    /// Same pattern as GetUnclockLevelNum, but with a fallback of -1 when not every level is
    /// unlocked.
    /// </summary>
    public int GetPassLevelNum()
    {
        if (InitData.self.isUnclockEveryLeve)
            this.savePassChapterI = PlayerPrefs.GetInt("savePassChapterI", 31);
        else
            this.savePassChapterI = PlayerPrefs.GetInt("savePassChapterI", -1);
        return this.savePassChapterI;
    }

    /// <summary>
    /// The tutorial panel is opened first, so its object can be looked up to start the given step.
    /// </summary>
    public void OpenGuide(TeachStep teachStep)
    {
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelTutorial);
        Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTutorial).GetComponent<PanelTutorial>().SetStartTeach(teachStep);
    }

    /// <summary>
    /// Does nothing when no tutorial object exists.
    /// </summary>
    public void ClossGuide()
    {
        if (Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTutorial) == null)
            return;
        Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTutorial).GetComponent<PanelTutorial>().SetEndTeach();
    }

    /// <summary>
    /// Loads the flag with a default of 0 and returns it.
    /// </summary>
    public int GetSevenSign()
    {
        this.isShowSevenSign = PlayerPrefs.GetInt("isShowSevenSign", 0);
        return this.isShowSevenSign;
    }

    public void SetSevenSign()
    {
        PlayerPrefs.SetInt("isShowSevenSign", this.isShowSevenSign);
    }

    /// <summary>
    /// Stores lastSignTime under the "FirstSignTime" key.
    /// </summary>
    public void SetLastSignTime()
    {
        PlayerPrefs.SetString("FirstSignTime", this.lastSignTime);
    }

    /// <summary>
    /// "0" is the default, so a first-time value parses to tick 0.
    /// </summary>
    public void GetLastTime()
    {
        this.lastSignTime = PlayerPrefs.GetString("FirstSignTime", "0");
    }

    public void SetLastTaskTime()
    {
        PlayerPrefs.SetString("lastTaskTime", this.lastTaskTime);
    }

    public void GetLastTaskTime()
    {
        this.lastTaskTime = PlayerPrefs.GetString("lastTaskTime", "0");
    }

    public void SetLastShowStorytime()
    {
        PlayerPrefs.SetString("lastShowStorytime", this.lastShowStorytime);
    }

    public void GetLastShowStorytime()
    {
        this.lastShowStorytime = PlayerPrefs.GetString("lastShowStorytime", "0");
    }
    //判断任务时间
    public bool JudgeTimeIsMoreOneDay(string lastTime)
    {
        // Returns true when more than one day has passed since lastTime, which is a tick count in
        // string form.
        DateTime now = DateTime.Now;
        long ticks = now.Ticks;
        // long.Parse throws FormatException if the string is not a whole number. With the default
        // "0", the difference is the current tick count, so the result is true.
        long last = long.Parse(lastTime);
        float residueValue = (float)(ticks - last) / TimeSpan.TicksPerDay;
        // The limit is exclusive. Exactly 24 hours gives 1.0, which returns false.
        if ((double)residueValue > 1.0)
        {
            return true;
        }
        else
            return false;
    }

    public void SetLastHoruTime()
    {
        PlayerPrefs.SetString("LastHoruTime", this.lastHourTime);
    }

    public void GetLastHourTime()
    {
        this.lastHourTime = PlayerPrefs.GetString("LastHoruTime", "0");
    }

    public void SetLastOnlineTime()
    {
        PlayerPrefs.SetString("lastOnlineTime", this.lastOnlineTime);
    }

    public void GetLastOnlineTime()
    {
        this.lastOnlineTime = PlayerPrefs.GetString("lastOnlineTime", "0");
    }

    public bool JudgeTimeIsMoreOneHour(string lastTime)
    {
        // Same as JudgeTimeIsMoreOneDay but with one hour as the limit. 90 minutes gives 1.5,
        // which returns true; exactly 60 minutes gives 1.0, which returns false.
        DateTime now = DateTime.Now;
        long ticks = now.Ticks;
        long last = long.Parse(lastTime);
        float residueValue = (float)(ticks - last) / TimeSpan.TicksPerHour;
        if ((double)residueValue > 1.0)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Counts the one-hour discount timer from lastHourTime. Once an hour has passed, it restarts
    /// the timer at now and leaves text unchanged; before that, it writes the time left into text.
    /// </summary>
    public void ShowResidueTime(Text text)
    {
        this.signTime = System.DateTime.Now;
        this.signTimeNum = this.signTime.Ticks;
        // With the default "0", the elapsed time is the whole current tick count, so the first
        // call takes the restart branch.
        this.discountElapsed = this.signTimeNum - long.Parse(Instance.lastHourTime);
        if (this.discountElapsed > TimeSpan.TicksPerHour)
        {
            // Flags the recommended guns and ChoiceLevelPanel's discount gun for renewal, then
            // saves now as the new start.
            isChangeReconMendeGun = true;
            ChoiceLevelPanel.instance.isRestDiscountGun = true;
            Instance.lastHourTime = this.signTimeNum.ToString();
            Instance.SetLastHoruTime();
        }
        else
        {
            // With 20 min elapsed, 40 minutes and 0 seconds remain, shown as "40:00".
            this.discountMinuteLeft = (TimeSpan.TicksPerHour - this.discountElapsed) % TimeSpan.TicksPerHour / TimeSpan.TicksPerMinute;
            // The modulo keeps the result under an hour. When exactly zero has elapsed, the full
            // hour wraps to 0 and shows as "0:00".
            this.discountSecondLeft = (TimeSpan.TicksPerHour - this.discountElapsed) % TimeSpan.TicksPerHour % TimeSpan.TicksPerMinute / TimeSpan.TicksPerSecond;
            // Seconds of 9 or less get a leading zero.
            if (this.discountSecondLeft > 9L)
                text.text = this.discountMinuteLeft + ":" + this.discountSecondLeft;
            else
                text.text = this.discountMinuteLeft + ":0" + this.discountSecondLeft;
        }
    }

    /// <summary>
    /// 上次打开的无尽的时间
    /// </summary>
    public void SetLaetInEndlessTime()
    {
        PlayerPrefs.SetString("laetInEndlessTime", this.laetInEndlessTime);
    }

    /// <summary>
    /// Defaults to "0" when no time has been saved.
    /// </summary>
    public void GetLsaetInEndlessTime()
    {
        this.laetInEndlessTime = PlayerPrefs.GetString("laetInEndlessTime", "0");
    }

    /// <summary>
    /// 上次观看视频的时间
    /// </summary>
    public void SetLastWatchVideoTime()
    {
        PlayerPrefs.SetString("lastWatchVideoTime", this.lastWatchVideoTime);
        PlayerPrefs.SetInt("lastWatchVideocount", this.lastWatchVideocount);
    }

    /// <summary>
    /// Loads the count, with a default of 0, together with the time string, which defaults to "0".
    /// </summary>
    public void GetLastWatchVideoTime()
    {
        this.lastWatchVideocount = PlayerPrefs.GetInt("lastWatchVideocount", 0);
        this.lastWatchVideoTime = PlayerPrefs.GetString("lastWatchVideoTime", "0");
    }

    /// <summary>
    /// Cooldown check of 4 minutes. It returns true and hides the
    /// texts when the cooldown is over. Seconds are not zero-padded, so 3 min 5 s shows as "3:5".
    /// </summary>
    public bool JudgeTimeIsMoreMinit(string lastTime, Text TimeText, Text TimeText2 = null, Text TimeText3 = null)
    {
        // TimeText is used without a null check, so it must be given. TimeText2 and TimeText3 are
        // optional.
        DateTime now = DateTime.Now;
        long ticks = now.Ticks;
        this.cooldownElapsed = ticks - long.Parse(lastTime);
        // The limit is exclusive. At exactly 4 minutes the timer still shows "0:0" and the method
        // returns false.
        if (this.cooldownElapsed > 4 * TimeSpan.TicksPerMinute)
        {
            TimeText.gameObject.SetActive(false);
            if (TimeText2 != null)
            {
                TimeText2.gameObject.SetActive(false);
            }
            if (TimeText3 != null)
            {
                TimeText3.gameObject.SetActive(false);
            }
            return true;
        }
        else
        {
            TimeText.gameObject.SetActive(true);
            // For example, 1 minute 10 seconds elapsed leaves 170 seconds: 2 whole minutes and 50
            // seconds, shown as "2:50".
            this.cooldownMinuteLeft = (4 * TimeSpan.TicksPerMinute - this.cooldownElapsed) / TimeSpan.TicksPerMinute;
            this.cooldownSecondLeft = (4 * TimeSpan.TicksPerMinute - this.cooldownElapsed) % TimeSpan.TicksPerMinute / TimeSpan.TicksPerSecond;
            TimeText.text = this.cooldownMinuteLeft + ":" + this.cooldownSecondLeft;
            // Uses saveUnclockChapterI as last set by GetUnclockLevelNum; SetUnclockLevelNum alone
            // does not update it.
            if (TimeText2 != null && DataManager.Instance.saveUnclockChapterI >= 13)           //关卡大于13时才显示
            {
                TimeText2.gameObject.SetActive(true);
                TimeText2.text = TimeText.text;
            }
            else
            {
                if (TimeText2 != null)
                {
                    TimeText2.gameObject.SetActive(false);
                }
            }
            if (TimeText3 != null && DataManager.Instance.saveUnclockChapterI >= 24)           //关卡大于24时才显示
            {
                TimeText3.gameObject.SetActive(true);
                TimeText3.text = TimeText.text;
            }
            else
            {
                if (TimeText3 != null)
                {
                    TimeText3.gameObject.SetActive(false);
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Sets the turntable red point: with awards left, it shows 5 minutes after "lastAwardTime".
    /// With none left, it needs one day since the last loaded award time.
    /// </summary>
    public void ShowResidueTime()
    {
        // Sets isShowTurnTableRedPoint and returns nothing.
        if (Instance.getAawardCount >= 1)
        {
            // Throws FormatException if the stored "lastAwardTime" is not a whole number.
            this.lastAwardTimeNum = long.Parse(UnityEngine.PlayerPrefs.GetString("lastAwardTime", "0"));
            this.signTime = System.DateTime.Now;
            this.signTimeNum = this.signTime.Ticks;
            this.awardElapsed = this.signTimeNum - this.lastAwardTimeNum;
            if (this.awardElapsed > 5 * TimeSpan.TicksPerMinute)
            {
                Instance.isShowTurnTableRedPoint = true;
            }
            else
            {
                Instance.isShowTurnTableRedPoint = false;
            }
        }
        else
        {
            // lastAwardTimeNum is not reloaded here. If it was never loaded it is 0, so the
            // elapsed time is the whole current tick count and the red point shows.
            this.signTime = System.DateTime.Now;
            this.signTimeNum = this.signTime.Ticks;
            this.awardElapsed = this.signTimeNum - this.lastAwardTimeNum;
            if (this.awardElapsed > TimeSpan.TicksPerDay)
            {
                Instance.isShowTurnTableRedPoint = true;
            }
            else
            {
                Instance.isShowTurnTableRedPoint = false;
            }
        }
    }
}

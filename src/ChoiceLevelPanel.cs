/*
 * Drives the level-select screen. On wake it reads saved progress from DataManager to decide which
 * of the three level pages, and which award and endless entries, are unlocked. It then fills the
 * level label, description and gun warning for the current chapter. Swipes and the arrow buttons
 * move between pages and chapters, and each path ends in SetBaseInfo then SetPanelInit, so the
 * shown text follows curLevelID. Each frame, Update polls DataManager flags to refresh red points,
 * timers, the seven-day sign-in, the discounted recommended gun and the tutorial steps. Every
 * button click goes through OnButtonClick, which opens other panels through UIManager and pushes
 * them onto DataManager.uiPanels, so SetBack can close the most recent one.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

/// <summary>
/// The static instance is assigned in Awake, so it points at whichever panel woke last.
/// </summary>
public class ChoiceLevelPanel : MonoBehaviour
{

    public static ChoiceLevelPanel instance;

    public Button backBtn;
    public Button playgameBtn;//点为游戏按钮
    public Button leftBtn;
    public Button rightBtn;
    /// <summary>
    /// Indexed 0 to 2, one per page. SetUnlockPage and the drag methods address exactly three
    /// entries, so the array needs at least three.
    /// </summary>
    public PageInfo[] PageBtns;
    /// <summary>
    /// Three entries, each unlocked in SetUnlockPage once the saved chapter reaches its threshold
    /// (7, 18, 25).
    /// </summary>
    public ChoiceEndLessLevel[] endlessBtns;
    /// <summary>
    /// Three entries, unlocked at chapter thresholds 4, 13 and 24 in SetUnlockPage.
    /// </summary>
    public ChoiceAwardLevel[] awardBtns;
    public GameObject[] trueImages;
    public Button onLineReward;
    public Button sevensDayBtn;
    public Button turntableBtn;
    public Button taskBtn;
    public Button gunsBtn;
    public Button faceBookBtn;
    public Button recommendBtn;
    public Button upgradeBtn;
    public Button gunsBag;
    public Text onLineTimeText;
    public Text discountTimeStr;
    /// <summary>
    /// Counted down each frame by WaitForTimeDOClick and held at zero once it runs out.
    /// </summary>
    public float disappearTime;
    /// <summary>
    /// Chapter id the panel shows and launches. SetBaseInfo looks it up against every level
    /// button's levelID.
    /// </summary>
    public int curLevelID;
    public int unLockPage;
    /// <summary>
    /// curPageID through curMastNum are copied by SetBaseInfo from the level button that matches
    /// curLevelID. curLevelindex is the position on its page and curMastNum is that page's button
    /// count, so the label reads like "3/10".
    /// </summary>
    public int curPageID;
    public int curLevelNum;
    public int curLevelindex;
    public int curMastNum;
    /// <summary>
    /// Gun level the chapter asks for. A selected gun below it turns on the warning in SetBaseInfo.
    /// </summary>
    private int gunNeedLV;
    private string levelMessageStr;
    private string levelDifficuteStr;
    
    
    public Text timeCutText;
    public Text timeCutText1;
    public Text timeCutText2;
    /// <summary>
    /// One random source shared by the discount-gun rerolls and the 35 percent roll in
    /// HitProbability.
    /// </summary>
    System.Random ran = new System.Random();
    /// <summary>
    /// These cached fields are written by SetDisCountInit and read by ChangeReconmend, so
    /// SetDisCountInit must run first.
    /// </summary>
    private int disCountGunId;
    private string discountGunNane;
    private int discountGunPrice;
    private int discountGunStarNum;
    private Sprite recommendGunSp;

    public Text curLevel;
    public Text gunNameText;
    public Text gunLvText;
    public bool warningIsShow;
    public GameObject warning;
    public Text levelMessageText;
    public Text levelDifficuteText;
    public Text rewardCountText;

    public RecommendPanel recommendPage;
    public Image recommendGunImg;
    public Text recommendGunName;

    public int passId;

    //收集滑动信息



    private Vector3 startDragPos;
    /// <summary>
    /// Only the sign of the x difference between start and end position is used, in SetEndDrag.
    /// </summary>
    private Vector3 endDragPos;

    /// <summary>
    /// Container of the three pages. SetDragInit places it at x 683, 0 or -683 for pages 1 to 3,
    /// and each swipe tweens it by 683.
    /// </summary>
    public Transform pages;

    /// <summary>
    /// One-based page currently shown, from 1 to 3. dragIndexImg[pageID - 1] is the lit indicator.
    /// </summary>
    public int pageID;
    public GameObject[] dragIndexImg;

    /// <summary>
    /// Cleared while a page tween runs and set again in its OnComplete, so swipes made mid-tween
    /// are ignored.
    /// </summary>
    private bool isStartDrag;
    private string lastSignTime;
    private string lastHourTime;
    /// <summary>
    /// Copy of DataManager's index taken in Awake. ShowRecommend uses it when the hourly rotation
    /// is not yet due.
    /// </summary>
    private int disCountGunIndex;
    /// <summary>
    /// Set in Update once the player owns the current discount gun. It arms one reroll of the
    /// offer.
    /// </summary>
    public bool isRestDiscountGun;
    public GameObject awardRedPoint;
    public GameObject onlineRedPoint;
    public GameObject taskRedPoint;
    public GameObject gunsRedPoint;
    public GameObject discountImg;
    public GameObject shadowImg;
    public bool isClick;
    public GameObject praisepage;

    public GameObject newLevelModelTip;
    public GameObject newLevelModelTipPanel;
    public GameObject AwardLevelModelTip;
    public GameObject EndlessLevelModelTip;
    public GameObject unlockTip;
    public Text unlockLevel;

    /// <summary>
    /// Tick counts from DateTime.Now, kept as text because the DataManager time fields are strings.
    /// </summary>
    private string nowSignTime;
    private long nowSignTimeNum;
    /// <summary>
    /// When true, the video page opens at once. Otherwise it opens after two seconds, on a 35
    /// percent roll.
    /// </summary>
    public bool isEveryShow;
    public float showCd;
    public GameObject videoPage;

    public GameObject levelTitle;
    public GameObject endlessTitle;
    public GameObject awardTitle;

    /// <summary>
    /// Guide targets passed to DataManager.OpenGuide as Update advances guireStep.
    /// </summary>
    public TeachStep step1;
    public TeachStep step3;
    public TeachStep step5;


   
	/// <summary>
	/// The call order matters. SetUnlockPage sets the page flags, SetBaseInfo finds curPageID for
	/// curLevelID, SetDragInit needs that curPageID to place the pages, and SetPanelInit shows the
	/// text SetBaseInfo cached.
	/// </summary>
	void Awake ()
    {
        instance = this;
        isStartDrag = true;
        isRestDiscountGun = false;

        disCountGunIndex = DataManager.Instance.disCountGunIndex;
        

        passId = DataManager.Instance.savePassChapterI;
        // Starts on the newest unlocked chapter, so the panel opens at the player's frontier.
        curLevelID = DataManager.Instance.saveUnclockChapterI;

        lastSignTime = DataManager.Instance.lastSignTime;
        lastHourTime = DataManager.Instance.lastHourTime;
        isClick = false;


        // A successful share stores 1 (see SetFaceBookShare), so the share button stays hidden on
        // later visits.
        if (DataManager.Instance.shareFacebook == 1)
        {
            faceBookBtn.gameObject.SetActive(false);
        }
        SetUnlockPage();
        SetBaseInfo();
        SetDragInit();
        SetPanelInit(curLevelID);
	}

    public void SetUnlockPage()
    {
        // Pages split at chapters 10 and 20. For example, saved chapter 14 fails the first test
        // and passes the second, so pageID becomes 2, pages 1 and 2 unlock, and page 2 is marked
        // current.
        if (DataManager.Instance.saveUnclockChapterI < 10)
        {
            pageID = 1;
            PageBtns[0].isUnclock = true;
            PageBtns[1].isUnclock = false;
            PageBtns[2].isUnclock = false;
            PageBtns[0].isTrue = true;
        }
        else if (DataManager.Instance.saveUnclockChapterI < 20)
        {
            pageID = 2;
            PageBtns[0].isUnclock = true;
            PageBtns[1].isUnclock = true;
            PageBtns[2].isUnclock = false;
            PageBtns[1].isTrue = true;
        }
        else
        {
            pageID = 3;

            PageBtns[0].isUnclock = true;
            PageBtns[1].isUnclock = true;
            PageBtns[2].isUnclock = true;
            PageBtns[2].isTrue = true;
        }

        // Award and endless flags are only ever set to true here, never cleared. A lower saved
        // chapter leaves whatever value the entry already had.
        if (DataManager.Instance.saveUnclockChapterI >= 4)
        {
            awardBtns[0].isUnlock = true;
        }

        if (DataManager.Instance.saveUnclockChapterI >= 13)
        {
            awardBtns[1].isUnlock = true;
        }

        if (DataManager.Instance.saveUnclockChapterI >= 24)
        {
            awardBtns[2].isUnlock = true;
        }

        if (DataManager.Instance.saveUnclockChapterI >= 7)
        {
            endlessBtns[0].isUnlock = true;
        }

        if (DataManager.Instance.saveUnclockChapterI >= 18)
        {
            endlessBtns[1].isUnlock = true;
        }

        if (DataManager.Instance.saveUnclockChapterI >= 25)
        {
            endlessBtns[2].isUnlock = true;
        }
        // The praise prompt is offered only at exactly chapter 5 or 10, and SetPraise shows it at
        // most once.
        if (DataManager.Instance.saveUnclockChapterI == 5 || DataManager.Instance.saveUnclockChapterI == 10)
        {
            SetPraise();
        }


    }

    /// <summary>
    /// Runs every frame from Update. The point is cleared first, then lit if any gun is unowned,
    /// within the player's level (level at least roleLimit), and priced below the balance in at
    /// least one currency. For example, payGold 500 against 600 gold qualifies even with no
    /// diamonds.
    /// </summary>
    public void SetGunsIsCanShowRedPoint()
    {
        gunsRedPoint.SetActive(false);
        for (int i = 0; i < DataManager.Instance._savePlayers.haveGuns.Length; i++)
        {
            // Both comparisons are strict, so a price exactly equal to the balance does not count.
            if (DataManager.Instance._savePlayers.haveGuns[i].payDiamond < DataManager.Instance.diamondNum ||
                DataManager.Instance._savePlayers.haveGuns[i].payGold < DataManager.Instance.goldNum)
            {
                if (DataManager.Instance._savePlayers.level >= DataManager.Instance._savePlayers.haveGuns[i].roleLimit)
                {
                    if (!DataManager.Instance._savePlayers.haveGuns[i].isHave)
                    {
                        gunsRedPoint.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scans every button on every page for a levelID equal to curLevelID. If none matches, the
    /// cached fields and reward values keep what they held before.
    /// </summary>
    public void SetBaseInfo()
    {
        for (int i=0;i<PageBtns.Length;i++)
        {
            for (int j = 0; j < PageBtns[i].levelBtns.Length; j++)
            {
                if (curLevelID == PageBtns[i].levelBtns[j].levelID)
                {
                    curPageID = PageBtns[i].levelBtns[j].pageID;
                    curLevelNum = PageBtns[i].levelBtns[j].levelID;
                    curLevelindex = PageBtns[i].levelBtns[j].levelIndex;
                    curMastNum = PageBtns[i].levelBtns.Length;
                    levelMessageStr = PageBtns[i].levelBtns[j].levelMessage;
                    levelDifficuteStr = PageBtns[i].levelBtns[j].levelDifficute;
                    gunNeedLV = PageBtns[i].levelBtns[j].gunNeedLv;
                   
                    // The chosen chapter's gold, diamond and experience rewards are written into
                    // DataManager here, so the reward set always tracks the chapter last looked
                    // up.
                    DataManager.Instance.awardgoldNum = PageBtns[i].levelBtns[j].goldCount;
                    DataManager.Instance.awarddiamondNum = PageBtns[i].levelBtns[j].diamondCount;
                    DataManager.Instance.awardExp = PageBtns[i].levelBtns[j].expCount;


                }
            }
        }


        // Finds the selected gun by id. For example, a gun at level 2 on a chapter needing 3 turns
        // the warning on and tints the level text.
        for(int i=0;i<DataManager.Instance._savePlayers.haveGuns.Length;i++)
        {
            if (DataManager.Instance._savePlayers.selectGunIs == DataManager.Instance._savePlayers.haveGuns[i].gunId)
            {
                gunNameText.text= DataManager.Instance._savePlayers.haveGuns[i].gunName;
                gunLvText.text = DataManager.Instance._savePlayers.haveGuns[i].gunLevel + string.Empty;
                if (DataManager.Instance._savePlayers.haveGuns[i].gunLevel < gunNeedLV)
                {
                    warning.SetActive(true);
                    gunLvText.color = new Color(255, 0, 0, 255);
                }
                else
                {
                    warning.SetActive(false);
                    gunLvText.color = new Color(255, 255, 255, 255);
                }
            }
        }

    }

    /// <summary>
    /// Every button shares OnButtonClick, which tells them apart by comparing the sender
    /// GameObject.
    /// </summary>
    void Start ()
    {

        EventTriggerListener.Get(backBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(playgameBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(leftBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(rightBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(onLineReward.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(sevensDayBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(turntableBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(taskBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(gunsBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(faceBookBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(recommendBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(upgradeBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(gunsBag.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

        DataManager.Instance.OpenScreenAdvertisement(35);


        // After a day since the last sign-in, isShowSevenSign is reset to 0, which Update treats
        // as a one-time request to open the sign-in.
        if (DataManager.Instance.JudgeTimeIsMoreOneDay(lastSignTime))
        {
            DataManager.Instance.isShowSevenSign =0;
            
        }

        if (DataManager.Instance.saveUnclockChapterI >= 0)
        {
            SetShowVideoAwardPage();
        }


        ShowRecommend();

        // OnlineAwardCount 0 means all three online rewards were claimed. Once a day has passed
        // since lastOnlineTime, the count restarts at 1 and the button reappears.
        if(DataManager.Instance.OnlineAwardCount == 0)
        {
            onLineReward.gameObject.SetActive(false);
        }

        if(DataManager.Instance.JudgeTimeIsMoreOneDay(DataManager.Instance.lastOnlineTime))
        {
            DataManager.Instance.OnlineAwardCount = 1;
            onLineReward.gameObject.SetActive(true);
        }

        // The task red point is lit when any chosen task is finished, and stays off when the list
        // is empty.
        taskRedPoint.SetActive(false);
        for (int i=0;i< DataManager.Instance.choiseTasks.Count;i++)
        {
            if (DataManager.Instance.choiseTasks[i].isFinishi)
            {
                taskRedPoint.SetActive(true);
            }
        }




    }

    void Update()
    {
        // Once the gun bag is bought, its button is hidden on every frame.
        if(DataManager.Instance.isBuyGunsBag)
        {
            gunsBag.gameObject.SetActive(false);
        }
        DataManager.Instance.ShowResidueTime();
        WaitForTimeDOClick();
        SetGunsIsCanShowRedPoint();
        DataManager.Instance.JudgeTimeIsMoreMinit(DataManager.Instance.laetInEndlessTime,
            timeCutText,timeCutText1,timeCutText2);
        DataManager.Instance.ShowResidueTime(discountTimeStr);

        // reconmendGun is indexed by DataManager's current discount index each frame, so that
        // index must stay within the array.
        for(int i=0;i< DataManager.Instance._savePlayers.haveGuns.Length; i++)
        {
           if(DataManager.Instance._savePlayers.haveGuns[i].gunId== DataManager.Instance.reconmendGun[DataManager.Instance.disCountGunIndex].gunId &&
                DataManager.Instance._savePlayers.haveGuns[i].isHave)
            {
                isRestDiscountGun = true;
            }
        }
        



        onLineTimeText.text = DataManager.Instance.onLineTimeStr;
        // State 0 is a request. It is moved to 1 at once, so the sign-in opens only once per
        // request. State 2 hides the sign-in button.
        if(DataManager.Instance.isShowSevenSign==0)
        {
            DataManager.Instance.isShowSevenSign =1;
            DataManager.Instance.SetSevenSign();
            if(sevensDayBtn.gameObject.activeSelf)
            {
                SetSevenDaySign();
            }
        }
        else if (DataManager.Instance.isShowSevenSign == 2)
        {
            sevensDayBtn.gameObject.SetActive(false);
        }

        // This runs every frame. The reroll happens only after isRestDiscountGun was set above,
        // and the flag is cleared at once, so one purchase causes one reroll. As in
        // ShowRecommend, the pick skips owned guns and the current index; with none left, the
        // offer stays.
        if(DataManager.Instance.isChangeReconMendeGun)
        {
            if (isRestDiscountGun && IsNewGunLeft())
            {
                isRestDiscountGun = false;

                int changeGunIndex = ran.Next(0, DataManager.Instance.reconmendGun.Length);
                while (FindDiscountGun(changeGunIndex))
                {
                    changeGunIndex = ran.Next(0, DataManager.Instance.reconmendGun.Length);
                }
                DataManager.Instance.disCountGunIndex = changeGunIndex;
                SetDisCountInit(changeGunIndex);
                ChangeReconmend();
                // The reroll time becomes the new lastHourTime, so the hourly rotation in
                // ShowRecommend counts from this change. The data is saved and then reloaded.
                DateTime now = DateTime.Now;
                nowSignTimeNum = now.Ticks;
                nowSignTime = now.Ticks.ToString();
                DataManager.Instance.lastHourTime = nowSignTime;
                DataManager.Instance.SetLastHoruTime();
                DataManager.Instance.SetSaveData();
                DataManager.Instance.SetLoadData();
            }
        }
        else
        {
            // With rotation off, the timer and discount badge are hidden and the plain shadow is
            // shown.
            discountTimeStr.gameObject.SetActive(false);
            discountImg.SetActive(false);
            shadowImg.SetActive(true);
        }

        // The turntable point needs both a positive award count and the display flag.
        if(DataManager.Instance.getAawardCount>0 && DataManager.Instance.isShowTurnTableRedPoint)
        {
            awardRedPoint.SetActive(true);
        }
        else
        {
            awardRedPoint.SetActive(false);
        }

        // Lit when the online countdown has run out, the same condition OnButtonClick checks
        // before granting the reward.
        if (DataManager.Instance.onLineTime<=0)
        {
            onlineRedPoint.SetActive(true);
        }
        else
        {
            onlineRedPoint.SetActive(false);
        }

        // Each step opens its guide target and saves progress. Clearing isNext in the first two
        // blocks keeps one tap from running the following block in the same frame.
        if(DataManager.Instance.isNeedGuide)
        {
            if(DataManager.Instance.guireStep==1 && DataManager.Instance.isNext)
            {
                DataManager.Instance.isNext = false;
                DataManager.Instance.guireStep =2;

                DataManager.Instance.OpenGuide(step1);
                DataManager.Instance.SetSaveData();
            }
            if(DataManager.Instance.guireStep ==2 && DataManager.Instance.isNext)
            {

                DataManager.Instance.guireStep = 3;
                DataManager.Instance.isNext = false;

                DataManager.Instance.OpenGuide(step1);
                DataManager.Instance.SetSaveData();
            }
            if(DataManager.Instance.guireStep ==3 && DataManager.Instance.isNext)
            {
                 
                DataManager.Instance.guireStep = 4;

                DataManager.Instance.OpenGuide(step3);

                DataManager.Instance.SetSaveData();
            }
            // Step 6 waits on isShowAwardlevelGuird instead of isNext. Reaching step 8 switches
            // the guide off.
            if(DataManager.Instance.guireStep == 6 && DataManager.Instance.isShowAwardlevelGuird)
            {
                DataManager.Instance.isShowAwardlevelGuird = false;
                DataManager.Instance.isNext = false;

                DataManager.Instance.guireStep = 7;
                DataManager.Instance.OpenGuide(step5);

                DataManager.Instance.SetSaveData();

            }
            if(DataManager.Instance.guireStep ==7 && DataManager.Instance.isNext)
            {

                DataManager.Instance.isNeedGuide = false;
                DataManager.Instance.guireStep = 8;

                DataManager.Instance.OpenGuide(step1);
                DataManager.Instance.SetSaveData();
            }
        }

    }

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {

        // The sender is matched by separate if statements, not else-if, so each button runs only
        // its own branch because the GameObjects differ.
        int _index = _params.Length == 0 ? 0 : (int)_params[0];

        if (go == playgameBtn.gameObject)
        {
            SetPlayGame();
        }

        if (go == backBtn.gameObject)
        {
            SetBack();
        }

        if (go == leftBtn.gameObject)
        {
            SetLeftBtn();
        }

        if (go == rightBtn.gameObject)
        {
            SetRightBtn();
        }

        if(go==sevensDayBtn.gameObject)
        {
            SetSevenDaySign();
        }

        if(go==turntableBtn.gameObject)
        {
            SetTurntable();
        }
        if(go==taskBtn.gameObject)
        {
            SetTask();
        }

        if(go==gunsBtn.gameObject)
        {
            ChoiceGun();
        }

        // The upgrade button leads to the same gun store as the guns button.
        if (go == upgradeBtn.gameObject)
        {
            ChoiceGun();
        }

        if(go==onLineReward.gameObject)
        {
            // The reward is granted only after the countdown reaches zero. Earlier clicks do
            // nothing.
            if(DataManager.Instance.onLineTime<=0)
            {
                OnlineRewardEvent();
            }
        }

        if(go==faceBookBtn.gameObject)
        {
            SetFaceBookShare();
        }

        if(go==recommendBtn.gameObject)
        {
            SeyRecommend();
        }

        if(go == gunsBag.gameObject)
        {
            BuyGunsBag();
        }
    }

    /// <summary>
    /// Clearing isEveryTimeShowGunBag stops OnEnable from reopening the bag. This panel stays open
    /// underneath, and GunsBag is pushed onto uiPanels for SetBack.
    /// </summary>
    public void BuyGunsBag()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        DataManager.Instance.isEveryTimeShowGunBag = false;
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.GunsBag);
        DataManager.Instance.uiPanels.Add(EnumUIType.GunsBag);
        GMGSDK.SendPageLog(false, "ChoiceLevelPanel", "GunsBag", "next");
    }

    public void SetPraise()
    {
        // A one-shot flag, so the praise page shows at most once until something sets it again.
        if(DataManager.Instance.isShowPrase)
        {
        DataManager.Instance.isShowPrase = false;

            praisepage.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the recommend page that SetDisCountInit filled with the current offer.
    /// </summary>
    public void SeyRecommend()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);

        recommendPage.gameObject.SetActive(true);
    }
    /// <summary>
    /// When rotation is on and an hour has passed since lastHourTime, a new gun is drawn and the
    /// time saved. Otherwise the offer is rebuilt from the index copied in Awake.
    /// </summary>
    public void ShowRecommend()
    {
        if (DataManager.Instance.isChangeReconMendeGun)
        {
            if (DataManager.Instance.JudgeTimeIsMoreOneHour(DataManager.Instance.lastHourTime))
            {
                // Draws again until the gun is neither owned nor the current offer. When no such
                // gun is left, the current offer stays.
                bool isNewGunLeft = IsNewGunLeft();
                int changeGunIndex = isNewGunLeft ? ran.Next(0, DataManager.Instance.reconmendGun.Length) : DataManager.Instance.disCountGunIndex;
                while (isNewGunLeft && FindDiscountGun(changeGunIndex))
                {
                    changeGunIndex = ran.Next(0, DataManager.Instance.reconmendGun.Length);
                }
                DataManager.Instance.disCountGunIndex = changeGunIndex;
                SetDisCountInit(changeGunIndex);
                ChangeReconmend();
                DateTime now = DateTime.Now;
                nowSignTimeNum = now.Ticks;
                nowSignTime = now.Ticks.ToString();
                DataManager.Instance.lastHourTime = nowSignTime;
                DataManager.Instance.SetLastHoruTime();
                DataManager.Instance.SetSaveData();
                DataManager.Instance.SetLoadData();
            }
            else
            {
                // Within the hour, the same gun is shown again without saving.
                SetDisCountInit(disCountGunIndex);
                ChangeReconmend();
            }
        }
        else
        {
            discountTimeStr.gameObject.SetActive(false);
            discountImg.SetActive(false);
            shadowImg.SetActive(true);
        }
    }


    /// <summary>
    /// True means the index is rejected, because its gun is owned or it is already the current
    /// offer. For example, the current index returns true even for an unowned gun.
    /// </summary>
    public bool FindDiscountGun(int index)
    {
        if(DataManager.Instance.reconmendGun[index].isHave || DataManager.Instance.disCountGunIndex== index)
        {
            return true;
        }
        return false;
    }

    // True while some gun can still be offered.
    bool IsNewGunLeft()
    {
        // This check guards both reroll loops. If every index were rejected, the loops would keep
        // drawing forever.
        for (int i = 0; i < DataManager.Instance.reconmendGun.Length; i++)
        {
            if (!FindDiscountGun(i))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Copies one recommended gun into the cached fields and the recommend page.
    /// </summary>
    public void SetDisCountInit(int gunIndex)
    {
        disCountGunId = DataManager.Instance.reconmendGun[gunIndex].gunId;
        discountGunStarNum = DataManager.Instance.reconmendGun[gunIndex].starNum;
        discountGunNane = DataManager.Instance.reconmendGun[gunIndex].gunNane;
        recommendGunSp = DataManager.Instance.reconmendGun[gunIndex].gunImg;
        recommendPage.gunID = disCountGunId;

        // A non-zero gold price wins. Only a gold price of 0 falls back to the diamond price,
        // which sets isGold false.
        if (DataManager.Instance.reconmendGun[gunIndex].goldPrice != 0)
        {
            discountGunPrice = DataManager.Instance.reconmendGun[gunIndex].goldPrice;
            recommendPage.isGold = true;
            
        }
        else
        {
            discountGunPrice = DataManager.Instance.reconmendGun[gunIndex].daimendPrice;
            recommendPage.isGold = false;
        }
        
        recommendPage.starNum = discountGunStarNum;
        recommendPage.gunName = discountGunNane;
        recommendPage.gunSp = recommendGunSp;
        recommendPage.gunPrice = discountGunPrice;
        // Marks isDiscount only on owned-list entries whose id matches the offer and clears every
        // other entry, so a new offer drops the old discount.
        for(int i=0;i<DataManager.Instance._savePlayers.haveGuns.Length;i++)
        {
            if(disCountGunId== DataManager.Instance._savePlayers.haveGuns[i].gunId)
            {
                DataManager.Instance._savePlayers.haveGuns[i].isDiscount = true;
            }
            else
            {
                DataManager.Instance._savePlayers.haveGuns[i].isDiscount = false;
            }
           
        }
    }

    /// <summary>
    /// Reads the cache, so it shows stale data unless SetDisCountInit ran first.
    /// </summary>
    public void ChangeReconmend()
    {
        recommendGunImg.sprite = recommendGunSp;
        recommendGunName.text = discountGunNane;
    }

    public void  SetFaceBookShare()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        Debug.Log("111");
        // On success, the share is remembered, the button is hidden, and the award panel opens
        // with 30 diamonds before saving. On failure, only a log line is written.
        GMGSDK.ShareFacebook((isSuccess) =>
        {
            if (isSuccess)
            {

                Debug.Log("成功");
                DataManager.Instance.shareFacebook = 1;
                faceBookBtn.gameObject.SetActive(false);
                DataManager.Instance.awardtype = AwardType.WatchVideoGetDiamond;
                DataManager.Instance.gunsp = 1;
                DataManager.Instance.awardNum = 30;
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                GMGSDK.SendPageLog(false, "ChoiceLevelPanel", "AwardPagePanel", "next");

                DataManager.Instance.SetSaveData();
            }
            else
            {
                Debug.Log("失败");
            }
        }, string.Empty);
    }

    /// <summary>
    /// Records where a drag starts, unless a page tween is still running.
    /// </summary>
    public void SetStartDrag()
    {
        if (isStartDrag)
        {
            startDragPos = Input.mousePosition;
        }
        
    }
    public void SetEndDrag()
    {
        if (isStartDrag)
        {
            endDragPos = Input.mousePosition;
            // A positive difference means the pointer moved left, which leads to the next page. A
            // zero difference changes nothing.
            if (startDragPos.x - endDragPos.x > 0)
            {
                SetLeftDrag();
            }
            else if (startDragPos.x - endDragPos.x < 0)
            {
                SetRightDrag();
            }
        }
        
    }

    /// <summary>
    /// Moves to the next page. Page 3 is the last, so nothing happens there.
    /// </summary>
    public void SetLeftDrag()
    {
        if (pageID == 3)
        {
           
            return;
            
        }
        isStartDrag = false;
      
        // pageID changes at once, while the container slides 683 units over half a second.
        // isStartDrag turns back on only when the slide finishes.
        pages.DOLocalMoveX(pages.localPosition.x - 683, 0.5f).OnComplete(() => {
            isStartDrag = true;
        });
        
        // On the new page, curLevelID becomes the newest unlocked chapter if it lies on that page,
        // or else the page's last chapter. For example, saved chapter 25 on page 2 gives 19.
        pageID += 1;
        if (pageID == 1)
        {
            PageBtns[0].SetClickPageBtn();
            if (DataManager.Instance.saveUnclockChapterI < 10)
            {
                curLevelID = DataManager.Instance.saveUnclockChapterI;
            }
            else
            {
                curLevelID = 9;
            }
        }
        else if (pageID == 2)
        {
            PageBtns[1].SetClickPageBtn();
            if (DataManager.Instance.saveUnclockChapterI < 20)
            {
                curLevelID = DataManager.Instance.saveUnclockChapterI;
            }
            else
            {
                curLevelID = 19;
            }
        }
        else if (pageID == 3)
        {
            PageBtns[2].SetClickPageBtn();
            // Page 3 is capped by ChapterMaxNum instead of a fixed number.
            if (DataManager.Instance.saveUnclockChapterI < DataManager.Instance.ChapterMaxNum)
            {
                curLevelID = DataManager.Instance.saveUnclockChapterI;
            }
            else
            {
                curLevelID = DataManager.Instance.ChapterMaxNum;
            }
        }

        // Lights only the indicator for the new page, then refreshes the cached fields and the
        // text for the new chapter.
        for (int i = 0; i < dragIndexImg.Length; i++)
        {
            if (i == (pageID - 1))
            {
                dragIndexImg[i].SetActive(true);
            }
            else
            {
                dragIndexImg[i].SetActive(false);
            }
        }
        SetBaseInfo();
        SetPanelInit(curLevelID);

    }
    /// <summary>
    /// Moves to the previous page and mirrors SetLeftDrag. Page 1 is the first, so nothing happens
    /// there.
    /// </summary>
    public void SetRightDrag()
    {
        if (pageID == 1)
        {
           
            return ;
        }
        isStartDrag = false;
        pages.DOLocalMoveX(pages.localPosition.x + 683, 0.5f).OnComplete(() => {
            isStartDrag = true;
        });
        pageID -= 1;
        if (pageID == 1)
        {
            PageBtns[0].SetClickPageBtn();
            if (DataManager.Instance.saveUnclockChapterI < 10)
            {
                curLevelID = DataManager.Instance.saveUnclockChapterI;
            }
            else
            {
                curLevelID = 9;
            }
        }
        else if (pageID == 2)
        {
            PageBtns[1].SetClickPageBtn();
            if (DataManager.Instance.saveUnclockChapterI < 20)
            {
                curLevelID = DataManager.Instance.saveUnclockChapterI;
            }
            else
            {
                curLevelID = 19;
            }
        }
        else if (pageID == 3)
        {
            PageBtns[2].SetClickPageBtn();
            if (DataManager.Instance.saveUnclockChapterI < DataManager.Instance.ChapterMaxNum)
            {
                curLevelID = DataManager.Instance.saveUnclockChapterI;
            }
            else
            {
                curLevelID = DataManager.Instance.ChapterMaxNum;
            }

            
        }

        for (int i = 0; i < dragIndexImg.Length; i++)
        {
            if (i == (pageID - 1))
            {
                dragIndexImg[i].SetActive(true);
            }
            else
            {
                dragIndexImg[i].SetActive(false);
            }
        }
        SetBaseInfo();
        SetPanelInit(curLevelID);

    }

    
    public void SetDragInit()
    {
        // Any curPageID other than 1 to 3 leaves the position and indicators as they were.
        switch(curPageID)
        {
            case 1:
                pages.localPosition = new Vector3(683f,0,0);
                dragIndexImg[0].SetActive(true);
                dragIndexImg[1].SetActive(false);
                dragIndexImg[2].SetActive(false);
                break;
            case 2:
                pages.localPosition = new Vector3(0, 0, 0);
                dragIndexImg[0].SetActive(false);
                dragIndexImg[1].SetActive(true);
                dragIndexImg[2].SetActive(false);
                break;
            case 3:
                pages.localPosition = new Vector3(-683f,0,0);
                dragIndexImg[0].SetActive(false);
                dragIndexImg[1].SetActive(false);
                dragIndexImg[2].SetActive(true);
                break;
        }
    }

    /// <summary>
    /// The text comes from the fields SetBaseInfo cached, so SetBaseInfo must run before this.
    /// </summary>
    public void SetPanelInit(int levelId)
    {
        curLevel.text = curLevelindex + string.Empty+"/"+ curMastNum +string.Empty;
        levelMessageText.text = levelMessageStr;
        levelDifficuteText.text = levelDifficuteStr;

    }

    /// <summary>
    /// Steps forward one chapter within the page. It needs a later button on this page and a
    /// current chapter below the newest unlocked one. For example, index 10 of 10 stays put, so
    /// crossing pages needs a swipe.
    /// </summary>
    public void SetLeftBtn()
    {
        if (curLevelindex < curMastNum)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
            // The click sound has already played, even when this unlock check blocks the move.
            if (curLevelNum<DataManager.Instance.saveUnclockChapterI)
            {
                curLevelID += 1;
                SetBaseInfo();
                SetPanelInit(curLevelID);
            }
            
        }

        

    }

    /// <summary>
    /// Steps back one chapter, stopping at the page's first button (index 1).
    /// </summary>
    public void SetRightBtn()
    {
        if (curLevelindex>1)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
            curLevelID -= 1;
            SetBaseInfo();
            SetPanelInit(curLevelID);
        }

    }



    /// <summary>
    /// Shrinks a pressed page button to 0.8 over 0.05 seconds, only when that page is unlocked. go
    /// must carry a PageInfo component.
    /// </summary>
    public void PointDownEvent(GameObject go)
    {
        if (go.GetComponent<PageInfo>().isUnclock)
        {
            go.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.05f);
        }
    }

    public void WaitForTimeDOClick()
    {
        if (disappearTime > 0)
        {
            disappearTime -= Time.deltaTime;
        }
        else
        {
            
            disappearTime = 0;
        }
    }

    /// <summary>
    /// SetBack is registered in UIManager.PanelAction while the panel is enabled, and OnDisable
    /// removes it again. ADPos is reset to -1.
    /// </summary>
    void OnEnable()
    {
        Singleton<UIManager>.mInstance.PanelAction.Add(SetBack);
        DataManager.Instance.ADPos = -1;

        // When the gun-bag flag is still set, the bag opens every time the panel is enabled.
        if(DataManager.Instance.isEveryTimeShowGunBag)
        {
            BuyGunsBag();
        }
    }

    void OnDisable()
    {
        if (Singleton<UIManager>.mInstance.PanelAction.Count > 0)
            Singleton<UIManager>.mInstance.PanelAction.Remove(SetBack);
    }

    public void SetShowVideoAwardPage()
    {
        if(isEveryShow)
        {
            videoPage.SetActive(true);
        }
        else
        {
            // Unity stops the coroutine if this object is deactivated during the two-second wait.
            StartCoroutine(WaitForTimeShowVideo(2.0f));

        }

       

    }

    /// <summary>
    /// ran.Next(0, 100) gives 0 to 99, so pro 35 is true for 35 of the 100 values. A pro of 0 never
    /// hits and 100 always hits.
    /// </summary>
    private bool HitProbability(int pro)
    {
        int randomI = ran.Next(0, 100);
        if (randomI < pro)
        {
            return true;
        }
        return false;
    }

    IEnumerator WaitForTimeShowVideo(float time)
    {
        
        yield return new WaitForSeconds(time);
        if(HitProbability(35))
        {
            videoPage.SetActive(true);
        }

    }

    public void SetPlayGame()
    {
        // Chapter 32 launches only when JudgeTimeIsMoreMinit passes for laetInEndlessTime. Storing
        // the current time then restarts that wait. When the check fails, nothing happens.
        if(curLevelID == 32 && DataManager.Instance.JudgeTimeIsMoreMinit(DataManager.Instance.laetInEndlessTime, timeCutText, null, null))
        {
        DateTime nowDateTime = System.DateTime.Now;
        nowSignTimeNum = nowDateTime.Ticks;
        nowSignTime = nowDateTime.Ticks.ToString();
        DataManager.Instance.laetInEndlessTime = nowSignTime;
        DataManager.Instance.ClossGuide();
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.ChoiceLevelPanel);
        GMGSDK.SendPageLog(false, "ChoiceLevelPanel", "GamePanel", "next");
       
        // curSelectChapterI is set before loadGameLevel, so the level loader can read the chosen
        // chapter.
        DataManager.Instance.curSelectChapterI = curLevelID;
        LevelManager.instance.loadGameLevel(curLevelID);

        }
        else if(curLevelID != 32)
        {
            DataManager.Instance.ClossGuide();
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
            Singleton<UIManager>.mInstance.CloseUI(EnumUIType.ChoiceLevelPanel);
            GMGSDK.SendPageLog(false, "ChoiceLevelPanel", "GamePanel", "next");
          
            DataManager.Instance.curSelectChapterI = curLevelID;
            LevelManager.instance.loadGameLevel(curLevelID);
           
        }
    }

    public void SetBack()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
        // Closes the panel at the top of uiPanels and then removes it, so the list must not be
        // empty. Any index of -1 would throw. PanelMain is opened afterwards.
        Singleton<UIManager>.mInstance.CloseUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count-1]);

        DataManager.Instance.uiPanels.Remove(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelMain);
        GMGSDK.SendPageLog(false, "ChoiceLevelPanel", "PanelMain", "back");
       
    }

    /// <summary>
    /// The sign-in opens on top of this panel without closing it.
    /// </summary>
    public void SetSevenDaySign()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.SevenDaySignInPagePanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.SevenDaySignInPagePanel);
        GMGSDK.SendPageLog(false, "ChoiceLevelPanel", "SevenDaySignInPagePanel", "next");
    }


    /// <summary>
    /// The turntable, gun store and task pages all close this panel first, then open their own
    /// panel and push it onto uiPanels.
    /// </summary>
    public void SetTurntable()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.ChoiceLevelPanel);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.TurntablePanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.TurntablePanel);
        GMGSDK.SendPageLog(false, "ChoiceLevelPanel", "TurntablePanel", "next");
    }

    public void ChoiceGun()
    {
        // The guide is closed when active, since it points at this screen and the player is
        // leaving.
        if(DataManager.Instance.isNeedGuide)
        {
            DataManager.Instance.ClossGuide();
        }
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.ChoiceLevelPanel);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.GunStorePagePanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.GunStorePagePanel);
        GMGSDK.SendPageLog(false, "ChoiceLevelPanel", "GunStorePagePanel", "next");
    }

    public void SetTask()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.ChoiceLevelPanel);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.TaskPanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.TaskPanel);
        GMGSDK.SendPageLog(false, "ChoiceLevelPanel", "TaskPanel", "next");
    }


    //在线3分钟奖励

    public void OnlineRewardEvent()
    {
        // Restarts the 180-second countdown, then grants by stage. Stage 1 gives 300 gold, stage 2
        // gives 400 experience, and stage 3 gives 25 diamonds, resets the count to 0 and hides the
        // button until Start finds a new day.
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        DataManager.Instance.isStartCut = true;
        DataManager.Instance.onLineTime = 180;
        TaskManager.instence.curGetOnlineAwardNum++;

        // Gold is the default type, and stages 2 and 3 overwrite it. Any other count value opens
        // no panel, but the countdown still restarts.
        DataManager.Instance.awardtype = AwardType.WatchVideoGetGold;
      
        DateTime nowDateTime = System.DateTime.Now;
        nowSignTimeNum = nowDateTime.Ticks;
        nowSignTime = nowDateTime.Ticks.ToString();

        switch(DataManager.Instance.OnlineAwardCount)
        {
            case 1:
                DataManager.Instance.awardNum = 300;
                DataManager.Instance.gunsp = 4;
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                GMGSDK.SendPageLog(false, "ChoiceLevelPanel", "AwardPagePanel", "next");
                DataManager.Instance.lastOnlineTime = nowSignTime;
                DataManager.Instance.OnlineAwardCount = 2;
                break;

            case 2:
                DataManager.Instance.awardtype = AwardType.AwardEXP;
                DataManager.Instance.awardNum = 400;
                DataManager.Instance.gunsp = 0;
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                GMGSDK.SendPageLog(false, "ChoiceLevelPanel", "AwardPagePanel", "next");
                DataManager.Instance.lastOnlineTime = nowSignTime;
                DataManager.Instance.OnlineAwardCount = 3;
                break;

            case 3:
                DataManager.Instance.awardtype = AwardType.WatchVideoGetDiamond;
                DataManager.Instance.gunsp = 1;
                DataManager.Instance.awardNum = 25;
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                GMGSDK.SendPageLog(false, "ChoiceLevelPanel", "AwardPagePanel", "next");
                DataManager.Instance.OnlineAwardCount = 0;
                onLineReward.gameObject.SetActive(false);

                // Only the last stage also calls SetLastOnlineTime after storing the time.
                DataManager.Instance.lastOnlineTime = nowSignTime;
                DataManager.Instance.SetLastOnlineTime();
                break;
        }

        DataManager.Instance.SetSaveData();
        DataManager.Instance.SetLoadData();
    }

    /// <summary>
    /// Each of the three title setters leaves exactly one title active.
    /// </summary>
    public void SetNomoreLevelTitle()
    {
        levelTitle.SetActive(true);
        endlessTitle.SetActive(false);
        awardTitle.SetActive(false);
    }
    public void SetEndlessTitle()
    {
        levelTitle.SetActive(false);
        endlessTitle.SetActive(true);
        awardTitle.SetActive(false);
    }
    public void SetAwardTitle()
    {
        levelTitle.SetActive(false);
        endlessTitle.SetActive(false);
        awardTitle.SetActive(true);
    }


}

/*
 * Drives the victory screen: granting and showing rewards, advancing chapter progress, choosing an
 * ad and leaving the level. On enable it records itself in uiPanels, applies rewards through
 * SetAward before progress advances, runs SetADPos, locks the buttons for two seconds through
 * isclick, and raises the pass and unlock counters when the chapter just won is the newest
 * unlocked one. Start follows the first OnEnable; it loads promotion data and plays the staged
 * reveal. Return shows the loading panel and switches scenes, and the video button grants extra
 * gold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
public class WinPanel : MonoBehaviour {

    public Button returnBtn;
    public Button gdBtn, watchVideo;
    public Vector3 posStar;
    public int openStarNum;
    public GameObject top;
    public bool isclick;
    public int score = 0;
    public GameObject nomoreKill, headKill, scoreText, goldText, diamondText, ExpText;
    public Text nomoreKillnum, headKillnum, totalScore, goldAward, diamondAward, ExpAward;
    public Text textMess;
    public GameObject topTitle, BGMess;
    /// <summary>
    /// Gold granted by the last SetAward, which the video reward builds on; chapters of type 无尽关卡
    /// leave it unchanged.
    /// </summary>
    int awardNumber;
    DateTime time;
    void Start () {
        PromotionManager.instance.LoadData();
        EventTriggerListener.Get (returnBtn.gameObject).SetEventHandle (EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get (watchVideo.gameObject).SetEventHandle (EnumTouchEventType.OnClick, OnButtonClick);
        // A win in CombatMode.人质模式 raises curSaveHostageNum and saves task data. Start runs once
        // per component, so enabling the panel again counts nothing more.
        if(LevelManager.instance.curCombatMode== CombatMode.人质模式 )
        {
            TaskManager.instence.curSaveHostageNum++;
            TaskManager.instence.SetSaveTaskDate();
        }
        SetShowWinPanel();
    }
    public void SetShowWinPanel() {
        // Each element scales in only after the previous tween completes: BGMess, then the gold,
        // diamond and Exp texts, then the return button, 0.2 s apart and about 1 s in all, with
        // topTitle alongside BGMess. SetUpdate(true) keeps these tweens running while the game is
        // paused.
        topTitle.transform.DOScale(new Vector3(1, 1, 1), 0.2f).SetUpdate(true);
        BGMess.transform.DOScale(new Vector3(1, 1, 1), 0.2f).SetUpdate(true).OnComplete(() => {
            goldText.SetActive(true);
            goldText.transform.DOScale(new Vector3(1, 1, 1), 0.2f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(() => {
                // These SetActive(true) calls run after OnEnable, so they show diamondText and
                // ExpText even when SetAward has hidden them.
                diamondText.SetActive(true);
                diamondText.transform.DOScale(new Vector3(1, 1, 1), 0.2f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(() => {
                    ExpText.SetActive(true);
                    ExpText.transform.DOScale(new Vector3(1, 1, 1), 0.2f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(() => {
                        returnBtn.transform.DOScale(new Vector3(1, 1, 1), 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
                    });
                });
            });
        });
    }

    void Update() {
        
        // Clearing the flag consumes it, so gdBtn is activated once each time the flag is raised.
        if(PromotionManager.instance.isLoadDate)
        {
            PromotionManager.instance.isLoadDate = false;
            gdBtn.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 显示胜利获得的奖励
    /// </summary>
    public void SetAward () {
        if (LevelManager.instance.curChapterType == ChapterType.金猪关卡) {
            TaskManager.instence.curFinishAwardLevelNum++;
            DataManager.Instance.isShowNewAwardLevelImg = false;
            // Example: 2 head kills at headKillScor 50 and 3 other kills at score 10 give 2*50 +
            // 10*3 = 130; the kill label shows 5, and the gold is 5 * 10 = 50.
            score = DataManager.Instance.headKillNumber * DataManager.Instance.headKillScor + DataManager.Instance.score * DataManager.Instance.nomoreKillNumber;
            nomoreKillnum.text = (DataManager.Instance.nomoreKillNumber + DataManager.Instance.headKillNumber) + "";
            headKillnum.text = (DataManager.Instance.headKillNumber) + "";
            totalScore.text = score.ToString ();
            goldAward.text = ((DataManager.Instance.nomoreKillNumber + DataManager.Instance.headKillNumber) * 10) + "";
            awardNumber = (DataManager.Instance.nomoreKillNumber + DataManager.Instance.headKillNumber) * 10;
            DataManager.Instance.goldNum += (DataManager.Instance.nomoreKillNumber + DataManager.Instance.headKillNumber) * 10;
            diamondText.SetActive (false);
            ExpText.SetActive (false);
        } else if (LevelManager.instance.curChapterType == ChapterType.无尽关卡) {
            
        } else {
            score = DataManager.Instance.headKillNumber * DataManager.Instance.headKillScor + DataManager.Instance.score * DataManager.Instance.nomoreKillNumber;
            nomoreKillnum.text = (DataManager.Instance.nomoreKillNumber + DataManager.Instance.headKillNumber) + "";
            headKillnum.text = DataManager.Instance.headKillNumber.ToString ();
            totalScore.text = score.ToString ();
            // Diamonds come only on a first clear. SetAward runs before OnEnable advances
            // savePassChapterI, so a chapter beyond the saved pass index still counts as new.
            if (DataManager.Instance.savePassChapterI < DataManager.Instance.curSelectChapterI) {
                diamondAward.text = DataManager.Instance.awarddiamondNum.ToString ();
                DataManager.Instance.diamondNum += DataManager.Instance.awarddiamondNum;
            } else {
                diamondText.SetActive (false);
            }
            goldAward.text = DataManager.Instance.awardgoldNum.ToString ();
            awardNumber = DataManager.Instance.awardgoldNum;
            // Exp is awardExp times awardExpDouble, for example 20 * 2 = 40, and the same product
            // is added to curEp.
            ExpAward.text = (DataManager.Instance.awardExp * DataManager.Instance.awardExpDouble).ToString ();
            DataManager.Instance.goldNum += DataManager.Instance.awardgoldNum;
            DataManager.Instance._savePlayers.curEp += (DataManager.Instance.awardExp * DataManager.Instance.awardExpDouble);
        }
        // Persists the gold, diamond and exp changes above.
        DataManager.Instance.SetSaveData ();
        DataManager.Instance.SetLoadData ();
    }

    /// <summary>
    /// 按钮触发事件回掉
    /// </summary>
    /// <param name="go"></param>
    /// <param name="_args"></param>
    /// <param name="_params"></param>
    void OnButtonClick (GameObject go, System.Object _args, params System.Object[] _params) {
        // Both buttons are ignored until WaitForClick sets isclick, two seconds after each enable.
        if (go == returnBtn.gameObject && isclick) {
            SoundManager.self.SetPlayUIBtnSound (SoundManager.self.uiBtnAudioClip[2]);
            SetReturnBtn();
        }
        if (go == watchVideo.gameObject && isclick)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
            SetWatchVideo();
        }
    }

    public void SetReturnBtn() {
        OnClickExitSure();
    }
    /// <summary>
    /// 确定主动离开游戏
    /// </summary>
    public  void OnClickExitSure() {
        // Unpauses, marks the level over and sets GameState.Failed, then opens the loading panel
        // and starts the scene switch.
        TimeScale.SetPause(false);
        LevelManager.instance.isGameOver = true;
        GameManager.instance.gamestate = GameState.Failed;
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelLoading);
        SoundManager.self.SetPlayBgAC(SoundManager.self.ef_UI);
        StartCoroutine(StartGoBackCapter());
    }
    /// <summary>
    /// 退出场景进入选关场景
    /// </summary>
    IEnumerator StartGoBackCapter() {
        // Pooled objects are hidden first. The coroutine waits for PanelLoading.StartLoadScene to
        // finish before it closes the game and win panels.
        ResourcePool.Instance.SetHideAll();
        GameManager.instance.UIPool.SetHideAll();
        yield return StartCoroutine(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelLoading).GetComponent<PanelLoading>().StartLoadScene("Clear"));
        // No yield follows these CloseUI calls, so the rest of the coroutine runs in the same step
        // even if closing WinPanel deactivates this object.
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GamePanel);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.WinPanel);
        // Chapters of type 无尽关卡 and 金猪关卡 return to TaskPanel, and every other type goes to
        // BoxPanel; each target is pushed onto uiPanels and logged.
        if (LevelManager.instance.curChapterType == ChapterType.无尽关卡)
        {
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.TaskPanel);
            DataManager.Instance.uiPanels.Add(EnumUIType.TaskPanel);
            GMGSDK.SendPageLog(false, "WinPanel", "TaskPanel", "next");

        }
        else if (LevelManager.instance.curChapterType == ChapterType.金猪关卡)
        {
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.TaskPanel);
            DataManager.Instance.uiPanels.Add(EnumUIType.TaskPanel);
            GMGSDK.SendPageLog(false, "WinPanel", "TaskPanel", "next");

        }
        else
        {
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.BoxPanel);
            DataManager.Instance.uiPanels.Add(EnumUIType.BoxPanel);
            GMGSDK.SendPageLog(false, "WinPanel", "BoxPanel", "next");
        }
    }
    public void SetADPos() {
        // Chooses an ad by chapter index and passes the number to OpenScreenAdvertisement
        // unchanged. Indices 12, 17, 23 and 24 open no ad, and any index without a case, such as
        // 10 or 11, uses 32.
        switch (DataManager.Instance.curSelectChapterI)
        {
            case 0:
                DataManager.Instance.OpenScreenAdvertisement(22);
                break;
            case 1:
                DataManager.Instance.OpenScreenAdvertisement(23);
                break;
            case 2:
                DataManager.Instance.OpenScreenAdvertisement(24);
                break;
            case 3:
                // The unlock index is read before this win's increment, so the check holds both
                // for the newest chapter and for replays of earlier chapters.
                if (DataManager.Instance.curSelectChapterI <= DataManager.Instance.saveUnclockChapterI)
                {
                    DataManager.Instance.isShowNewAwardLevelImg = true;
                    DataManager.Instance.awardModelShowTipNum = true;
                }
                DataManager.Instance.OpenScreenAdvertisement(25);
                break;
            case 4:
                DataManager.Instance.isShowPrase = true;
                DataManager.Instance.OpenScreenAdvertisement(26);
                break;
            case 5:
                DataManager.Instance.OpenScreenAdvertisement(27);
                break;
            case 6:
                if (DataManager.Instance.curSelectChapterI <= DataManager.Instance.saveUnclockChapterI)
                {
                    DataManager.Instance.isShowNewEndlessLevelImg = true;
                    DataManager.Instance.endlessModelShowTipNum = true;
                }
                DataManager.Instance.OpenScreenAdvertisement(28);
                break;
            case 7:
                DataManager.Instance.OpenScreenAdvertisement(29);
                break;
            case 8:
                DataManager.Instance.OpenScreenAdvertisement(30);
                break;
            case 9:
                DataManager.Instance.isShowPrase = true;
                DataManager.Instance.OpenScreenAdvertisement(31);
                break;
            case 12:
                if (DataManager.Instance.curSelectChapterI <= DataManager.Instance.saveUnclockChapterI)
                {
                    DataManager.Instance.isShowNewAwardLevelImg = true;
                }
                break;
            case 17:
                if (DataManager.Instance.curSelectChapterI <= DataManager.Instance.saveUnclockChapterI)
                {
                    DataManager.Instance.isShowNewEndlessLevelImg = true;
                }
                break;
            case 23:
                if (DataManager.Instance.curSelectChapterI <= DataManager.Instance.saveUnclockChapterI)
                {
                    DataManager.Instance.isShowNewAwardLevelImg = true;
                }
                break;
            case 24:
                if (DataManager.Instance.curSelectChapterI <= DataManager.Instance.saveUnclockChapterI)
                {
                    DataManager.Instance.isShowNewEndlessLevelImg = true;
                }
                break;
            default:
                DataManager.Instance.OpenScreenAdvertisement(32);
                break;
        }

        // Persists the flags set in the switch.
        DataManager.Instance.SetSaveData();
    }
    private void OnEnable () {
        // OnEnable runs before Start on the first activation, so the rewards, ad choice and
        // progress update here come before the buttons are hooked up and the reveal plays.
        DataManager.Instance.uiPanels.Add (EnumUIType.WinPanel);
        SetAward ();
        SetADPos ();
        // The buttons stay inert until WaitForClick, started at the end of this method, sets
        // isclick after two seconds of scaled time.
        isclick = false;
        SoundManager.self.SetPlayUIBtnSound (SoundManager.self.uiBtnAudioClip[5]);
	    GMGSDK.SendGameOverLog (true, 1, 1000, 2999, 20, 100);
        // Progress advances only when the chapter won is the newest unlocked one, and both
        // counters are capped at ChapterMaxNum. Example: unlock 4 and pass 3 with chapter 4 won
        // give pass 4 and unlock 5; winning chapter 2 again changes nothing.
        if (DataManager.Instance.saveUnclockChapterI == DataManager.Instance.curSelectChapterI) {
            if (DataManager.Instance.savePassChapterI < DataManager.Instance.ChapterMaxNum)
                DataManager.Instance.savePassChapterI++;
            if (DataManager.Instance.saveUnclockChapterI < DataManager.Instance.ChapterMaxNum)
                DataManager.Instance.saveUnclockChapterI++;
            DataManager.Instance.SetPassLevelNum (DataManager.Instance.savePassChapterI);
            DataManager.Instance.GetPassLevelNum ();
            DataManager.Instance.SetUnclockLevelNum (DataManager.Instance.saveUnclockChapterI);
            DataManager.Instance.GetUnclockLevelNum ();
        }
        StartCoroutine (WaitForClick ());
    }
    private void OnDisable () {
        // List.Remove drops the first WinPanel entry, matching the Add in OnEnable.
        DataManager.Instance.uiPanels.Remove (EnumUIType.WinPanel);
    }
    /// <summary>
    /// 隔2秒开始点击
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitForClick () {
        yield return new WaitForSeconds (2f);
        isclick = true;
    }
    /// <summary>
    /// 显示星星
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="pos1"></param>
    /// <param name="scale"></param>
    /// <param name="mtime"></param>
    /// <returns></returns>
    IEnumerator WaitShowStar (Transform obj, Vector3 pos1, Vector3 scale, float mtime) {
        // Waits mtime, plays a sound, then moves obj to pos1 and scales it to one in 0.1 s; it
        // then pulses obj to scale and back, since two Yoyo loops end at the start value.
        yield return new WaitForSeconds (mtime);
        SoundManager.self.SetPlayUIBtnSound (SoundManager.self.uiBtnAudioClip[7]);
        obj.DOLocalMove (pos1, 0.1f);
        obj.DOScale (Vector3.one, 0.1f);
        yield return new WaitForSeconds (0.1f);
        obj.DOScale (scale, 0.1f).SetLoops (2, LoopType.Yoyo);
    }
    /// <summary>
    /// 观看视频
    /// </summary>
    public void SetWatchVideo() {
        Debug.Log("1");
        // Each successful ad adds 2 * awardNumber again. A failure shows a message, with cdTime in
        // seconds, only when the video is cooling down, and shows nothing otherwise.
        GMGSDK.ShowAdAndVideo(DataManager.Instance.ADPos, delegate (bool result, PushType adType, AdPlayResultCode code, int cdTime) {
            if (result)
            {//结果正常
                Debug.Log("广告cg");
                textMess.text = "Congratulations! Double reward";
                textMess.gameObject.SetActive(true);
                // awardNumber is this win's gold n: this adds 2n gold and displays 4n.
                DataManager.Instance.goldNum += 2 * awardNumber;
                DataManager.Instance.SetSaveData();
                DataManager.Instance.SetLoadData();
                goldAward.text = (awardNumber * 4) + "";
                time = System.DateTime.Now;
            }
            else if (adType == PushType.PushVideo && cdTime > 0)
            {//视频在冷却中
                textMess.text = "Watch too dense video, please try again in" + cdTime + " seconds ";
                textMess.gameObject.SetActive(true);
            }
        });
    }
}

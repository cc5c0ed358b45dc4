/*
 * Drives one task row in a task list: it shows the task text and EXP reward, grows a progress bar
 * toward the task's share of its goal, and swaps the count button for a claim button once the goal
 * is met. Progress counters and goals live on the shared TaskManager.instence and are picked per
 * row by taskAwatdType. SetSliderImg clamps the counter there and feeds SetImgSize, which calls
 * Init once the bar passes its target, and Init picks the button state through SetButtnsShow.
 * Clicking the claim button marks the matching DataManager task entry, hides the row and opens the
 * award panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TaskIt : MonoBehaviour
{
    /// <summary>
    /// Reward amounts edited in the Inspector; EpCount is the one shown in the row and paid out by
    /// SetAddAward.
    /// </summary>
    [System.Serializable]
    public class AwardTypeNum
    {
        public int diamondCount;
        public int goldCount;
        public float EpCount;
    }
    /// <summary>
    /// Selects which pair of TaskManager counter and goal fields this row reads in SetSliderImg,
    /// SetTaskItPos and Init.
    /// </summary>
    public TaskAwrdType taskAwatdType;
    /// <summary>
    /// Compared with the TaskIt on each DataManager.Instance.choiseTasks entry when the reward is
    /// claimed; ids, not objects, decide the match.
    /// </summary>
    public int taskId;
    /// <summary>
    /// 任务物体父类
    /// </summary>
    [System.NonSerialized]
    public TaskManager TM;
    /// <summary>
    /// 任务说明文本
    /// </summary>
    public Text message;
    /// <summary>
    /// Copied into message once in Start, so later changes to this string do not update the text.
    /// </summary>
    public string messageString;
    /// <summary>
    /// 领取按钮
    /// </summary>
    public Button getBtn;
    /// <summary>
    /// 计数按钮
    /// </summary>
    public Button countBtn;
    /// <summary>
    /// 进度条
    /// </summary>
    public Image sliderImg;
    /// <summary>
    /// 任务id
    /// </summary>
    public Text id;
    /// <summary>
    /// 奖励内容
    /// </summary>
    public Text awardNumText;
    /// <summary>
    /// 任务奖励数量
    /// </summary>
    public AwardTypeNum awardCount;
    /// <summary>
    /// 进度条速度
    /// </summary>
    float speed = 500;
    //任务是否开始
    public bool isStart = false;
    /// <summary>
    /// TM is assigned here before SetTaskItPos reads it, and Start runs before the first Update, so
    /// SetSliderImg also finds it set. Appending string.Empty turns a null messageString into an
    /// empty text.
    /// </summary>
    void Start()
    {
        // Every row's Start sets this manager flag to true; only the claimable path of
        // SetButtnsShow clears it again.
        TaskManager.instence.isStart = true;
        isStart = true;
        TM = TaskManager.instence;
        //任務文本內容
        message.text = messageString + string.Empty;
        //获取框添加点击事件
        EventTriggerListener.Get(getBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        //添加任务的奖励文本内容
        awardNumText.text = awardCount.EpCount.ToString();
        //设置位置
        SetTaskItPos();
    }
    /// <summary>
    /// Registered on getBtn through EventTriggerListener; only a click whose sender is getBtn
    /// claims the reward.
    /// </summary>
    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        //一个参数的值可能是扩展的时候有更多的参数值就是2个参数、
        int type = _params.Length == 0 ? 0 : (int)_params[0];
        if (go == getBtn.gameObject)
        {
            //实现事件
            GetAwardEvent();
        }
    }
    /// <summary>
    /// Runs the bar animation each frame until isStart is cleared, either by a zero counter or when
    /// SetImgSize overshoots and hands off to Init.
    /// </summary>
    void Update()
    {
        if (isStart)
        {
            //任务计算
            SetSliderImg();
        }
    }
    /// <summary>
    /// Moves the bar width toward curSize and returns the new width. It only grows; once the width
    /// is past the target it stops the row's updates and calls Init, so Init runs on the frame
    /// after the overshoot. At 60 fps a step is about 8.3, so for a target of 190 the width reaches
    /// about 191.7 and the next frame triggers Init. A width exactly equal to the target is
    /// returned unchanged and does not trigger Init.
    /// </summary>
    public float SetImgSize(float lastSize,float curSize)
    {
        if (lastSize < curSize)
        {
            // The growth is frame-rate independent: the width rises by 500 units per second
            // whatever the frame time.
            lastSize += speed * Time.deltaTime;
        }
        else if (lastSize > curSize)
        {
            isStart = false;
            Init();
        }

        // A width already past curSize is returned unchanged, so the bar is never shrunk back onto
        // the target.
        return lastSize;
    }
    /// <summary>
    /// 设置进度物体大小
    /// </summary>
    public void SetSliderImg()
    {
        // Each case clamps the shared counter to its goal, stops the updates on a zero counter,
        // and sizes the bar to counter × 380 / goal wide and 8 high; 5 of 10 gives a 190 target.
        // The clamp writes back into TaskManager, so every reader of that counter sees at most the
        // goal. A taskAwatdType with no case here leaves the bar untouched while Update keeps
        // calling this.
        switch (taskAwatdType)
        {
            #region 通关所有章节页数
            // This case is the pattern for all eighteen; the rest differ only in which TaskManager
            // fields they read.
            case TaskAwrdType.FinishAwardLevelNum:
                //不让他超出范围值
                if (TM.curFinishAwardLevelNum >= TM.finishAwardLevelNum)
                {
                    // The clamp caps the target at 380: a counter of 12 against a goal of 10
                    // becomes 10, which gives the full 380 width.
                    TM.curFinishAwardLevelNum = TM.finishAwardLevelNum;
                }

                // A zero counter clears isStart, but the bar is still sized this frame. A bar
                // already wider than 0 passes its zero target and reaches Init, while a zero-width
                // bar just stops without Init.
                if(TM.curFinishAwardLevelNum == 0)
                {
                    isStart = false;
                }

                // The goal field is the divisor, so each goal must be nonzero.
                sliderImg.rectTransform.sizeDelta = new Vector2(SetImgSize(sliderImg.rectTransform.sizeDelta.x,TM.curFinishAwardLevelNum * 380 / TM.finishAwardLevelNum), 8);
                break;
            #endregion
            #region 完成转盘抽奖
            case TaskAwrdType.FinishLuckAwardNum:
                //转盘任务计算
                if (TM.curFinishLuckAwardNum >= TM.finishLuckAwardNum)
                {
                    TM.curFinishLuckAwardNum = TM.finishLuckAwardNum;
                }
                if (TM.curFinishLuckAwardNum == 0)
                {
                    isStart = false;
                }
                // The 8 keeps the bar height fixed; only the width animates.
                sliderImg.rectTransform.sizeDelta = new Vector2(SetImgSize(sliderImg.rectTransform.sizeDelta.x,TM.curFinishLuckAwardNum * 380 / TM.finishLuckAwardNum), 8);
                break;
            #endregion
            #region 通关生命值满状态关卡
            case TaskAwrdType.FullBloodPassNum:
                // This case measures curFullBloodPassNum against addBloodPassNum, the same pairing
                // used in SetTaskItPos and Init.
                if (TM.curFullBloodPassNum >= TM.addBloodPassNum)
                {
                    TM.curFullBloodPassNum = TM.addBloodPassNum;
                }
                if (TM.curFullBloodPassNum == 0)
                {
                    isStart = false;
                }
                sliderImg.rectTransform.sizeDelta = new Vector2(SetImgSize(sliderImg.rectTransform.sizeDelta.x,TM.curFullBloodPassNum * 380 / TM.addBloodPassNum), 8);
                break;
            #endregion
            #region 获得宝石
            case TaskAwrdType.GetDiamondNum:
                if (TM.curGetDiamondNum >= TM.getDiamondNum)
                {
                    TM.curGetDiamondNum = TM.getDiamondNum;
                }
                if (TM.curGetDiamondNum == 0)
                {
                    isStart = false;
                }
                // Example: a counter of 3 against a goal of 4 targets 285, which is 3 × 380 / 4.
                sliderImg.rectTransform.sizeDelta = new Vector2(SetImgSize(sliderImg.rectTransform.sizeDelta.x,TM.curGetDiamondNum * 380 / TM.getDiamondNum), 8);
                break;
            #endregion
            #region 领取在线奖励
            case TaskAwrdType.GetOnlineAwardNum:
                if (TM.curGetOnlineAwardNum >= TM.getOnlineAwardNum)
                {
                    TM.curGetOnlineAwardNum = TM.getOnlineAwardNum;
                }
                if (TM.curGetOnlineAwardNum == 0)
                {
                    isStart = false;
                }
                sliderImg.rectTransform.sizeDelta =new Vector2(SetImgSize(sliderImg.rectTransform.sizeDelta.x,TM.curGetOnlineAwardNum * 380 / TM.getOnlineAwardNum), 8);
                break;
            #endregion
            #region 爆头击杀数
            case TaskAwrdType.HeadKillNum:
                // The counter field here is cerHeadKillNum, paired with headKillNum.
                if (TM.cerHeadKillNum >= TM.headKillNum)
                {
                    TM.cerHeadKillNum = TM.headKillNum;
                }
                if (TM.cerHeadKillNum == 0)
                {
                    isStart = false;
                }
                sliderImg.rectTransform.sizeDelta =new Vector2(SetImgSize(sliderImg.rectTransform.sizeDelta.x,TM.cerHeadKillNum * 380 / TM.headKillNum), 8); 
                break;
            #endregion
            #region 击杀大型怪
            case TaskAwrdType.KillBigEnemyNum:
                if (TM.curKillBigEnemyNum >= TM.killBigEnemyNum)
                {
                    TM.curKillBigEnemyNum = TM.killBigEnemyNum;
                }
                if (TM.curKillBigEnemyNum == 0)
                {
                    isStart = false;
                }
                sliderImg.rectTransform.sizeDelta =new Vector2(SetImgSize(sliderImg.rectTransform.sizeDelta.x, TM.curKillBigEnemyNum * 380 / TM.killBigEnemyNum), 8); 
                break;
            #endregion
            #region 击杀姜古
            case TaskAwrdType.KillCrawEnemylNum:
                if (TM.curKillCrawEnemylNum >= TM.killCrawEnemylNum)
                {
                    TM.curKillCrawEnemylNum = TM.killCrawEnemylNum;
                }
                if (TM.curKillCrawEnemylNum == 0)
                {
                    isStart = false;
                }
                sliderImg.rectTransform.sizeDelta =new Vector2(SetImgSize(sliderImg.rectTransform.sizeDelta.x, TM.curKillCrawEnemylNum * 380 / TM.killCrawEnemylNum), 8);
                break;
            #endregion
            #region 远程击杀
            case TaskAwrdType.KillNomoreEnemyNum:
                // The KillNomoreEnemyNum case reads the killFar counter and goal fields.
                if (TM.curKillFarEnemyNum >= TM.killFarEnemyNum)
                {
                    TM.curKillFarEnemyNum = TM.killFarEnemyNum;
                }
                if (TM.curKillFarEnemyNum == 0)
                {
                    isStart = false;
                }
                sliderImg.rectTransform.sizeDelta =new Vector2(SetImgSize(sliderImg.rectTransform.sizeDelta.x,TM.curKillFarEnemyNum * 380 / TM.killFarEnemyNum), 8); 
                break;
            #endregion
            #region 拯救人质数
            case TaskAwrdType.SaveHostageNum:
                if (TM.curSaveHostageNum >= TM.saveHostageNum)
                {
                    TM.curSaveHostageNum = TM.saveHostageNum;
                }
                if (TM.curSaveHostageNum == 0)
                {
                    isStart = false;
                }
                sliderImg.rectTransform.sizeDelta =new Vector2(SetImgSize(sliderImg.rectTransform.sizeDelta.x, TM.curSaveHostageNum * 380 / TM.saveHostageNum), 8); 
                break;
            #endregion
            #region 射击2个箭头
            case TaskAwrdType.ShotArmsNum:
                if (TM.curShotArmsNum >= TM.shotArmsNum)
                {
                    TM.curShotArmsNum = TM.shotArmsNum;
                }
                if (TM.curShotArmsNum == 0)
                {
                    isStart = false;
                }
                sliderImg.rectTransform.sizeDelta =new Vector2(SetImgSize(sliderImg.rectTransform.sizeDelta.x, TM.curShotArmsNum * 380 / TM.shotArmsNum), 8); 
                break;
            #endregion
            #region 腿部射击
            case TaskAwrdType.ShotLegsNum:
                if (TM.curShotLegsNum >= TM.shotLegsNum)
                {
                    TM.curShotLegsNum = TM.shotLegsNum;
                }
                if (TM.curShotLegsNum == 0)
                {
                    isStart = false;
                }
                sliderImg.rectTransform.sizeDelta = new Vector2(SetImgSize(sliderImg.rectTransform.sizeDelta.x, TM.curShotLegsNum * 380 / TM.shotLegsNum), 8);
                break;
            #endregion
            #region 射击油桶
            case TaskAwrdType.ShotOildrumNum:
                if (TM.curShotOildrumNum >= TM.shotOildrumNum)
                {
                    TM.curShotOildrumNum = TM.shotOildrumNum;
                }
                if (TM.curShotOildrumNum == 0)
                {
                    isStart = false;
                }
                sliderImg.rectTransform.sizeDelta =new Vector2(SetImgSize(sliderImg.rectTransform.sizeDelta.x, TM.curShotOildrumNum * 380 / TM.shotOildrumNum), 8);
                break;
            #endregion
            #region 射击木箱
            case TaskAwrdType.ShotPigNum:
                // The ShotPigNum case reads the shotBox counter and goal fields.
                if (TM.curShotBoxNum >= TM.shotBoxNum)
                {
                    TM.curShotBoxNum = TM.shotBoxNum;
                }
                if (TM.curShotBoxNum == 0)
                {
                    isStart = false;
                }
                sliderImg.rectTransform.sizeDelta =new Vector2(SetImgSize(sliderImg.rectTransform.sizeDelta.x, TM.curShotBoxNum * 380 / TM.shotBoxNum), 8); 
                break;
            #endregion
            #region 射击蜘蛛头部
            case TaskAwrdType.ShotVenomNum:
                if (TM.curShotVenomNum >= TM.shotVenomNum)
                {
                    TM.curShotVenomNum = TM.shotVenomNum;
                }
                if (TM.curShotVenomNum == 0)
                {
                    isStart = false;
                }
                sliderImg.rectTransform.sizeDelta =new Vector2(SetImgSize(sliderImg.rectTransform.sizeDelta.x, TM.curShotVenomNum * 380 / TM.shotVenomNum), 8); 
                break;
            #endregion
            #region 强化枪
            case TaskAwrdType.UpgradeGunNum:
                if (TM.curUpgradeGunNum >= TM.upgradeGunNum)
                {
                    TM.curUpgradeGunNum = TM.upgradeGunNum;
                }
                if (TM.curUpgradeGunNum == 0)
                {
                    isStart = false;
                }
                sliderImg.rectTransform.sizeDelta =new Vector2(SetImgSize(sliderImg.rectTransform.sizeDelta.x, TM.curUpgradeGunNum * 380 / TM.upgradeGunNum), 8); 
                break;
            #endregion
            #region 使用技能
            case TaskAwrdType.UseSkillNum:
                if (TM.curUseSkillNum >= TM.useSkillNum)
                {
                    TM.curUseSkillNum = TM.useSkillNum;
                }
                if (TM.curUseSkillNum == 0)
                {
                    isStart = false;
                }
                sliderImg.rectTransform.sizeDelta =new Vector2(SetImgSize(sliderImg.rectTransform.sizeDelta.x, TM.curUseSkillNum * 380 / TM.useSkillNum), 8);
                break;
            #endregion
            #region 观看视频数
            case TaskAwrdType.WatchVideoNum:
                if (TM.curWatchVideoNum >= TM.watchVideoNum)
                {
                    TM.curWatchVideoNum = TM.watchVideoNum;
                }
                if (TM.curWatchVideoNum == 0)
                {
                    isStart = false;
                }
                // In every case SetImgSize receives the current width from sizeDelta.x, so the bar
                // resumes from where the last frame left it.
                sliderImg.rectTransform.sizeDelta =new Vector2(SetImgSize(sliderImg.rectTransform.sizeDelta.x,TM.curWatchVideoNum * 380 / TM.watchVideoNum), 8);
                break;
                #endregion
        }
    }
    /// <summary>
    /// 设置按钮显示与否
    /// </summary>
    /// <param name="isShow"></param>
    public void SetButtnsShow(bool isShow)
    {
        //是否可以领取
        if (isShow)
        {
            //把按钮先退出
            countBtn.gameObject.transform.DOLocalMove(new Vector3(420, 0, 0), 0.05f).OnComplete(delegate()
            {
                // Runs after countBtn has slid to a local x of 420 in 0.05 s. The claim button
                // then replaces the count button, the progress is saved and the manager's isStart
                // is cleared. The slide has no SetUpdate(true), so on DOTween's default scaled
                // time it waits while the game is paused, and the swap and save wait with it.
                getBtn.gameObject.SetActive(isShow);
                countBtn.gameObject.SetActive(!isShow);
                DataManager.Instance.SetSaveData();
                //可以做任务
                TaskManager.instence.isStart = false;
            });
        }
        else
        {
            // Not claimable yet: the buttons are swapped at once, with no slide and no save.
            // Nothing here moves countBtn back, so after a claimable pass it stays at the local x
            // of 420.
            getBtn.gameObject.SetActive(isShow);
            countBtn.gameObject.SetActive(!isShow);
        }
    }
    /// <summary>
    /// Moves a finished row to the top of its parent by making it the first sibling; unfinished
    /// rows keep their place. It is called once from Start, so when several rows are finished, the
    /// one whose Start runs last ends up first.
    /// </summary>
    public void SetTaskItPos()
    {
        //可以领取
        switch (taskAwatdType)
        {
            case TaskAwrdType.FinishAwardLevelNum:
                if (TM.curFinishAwardLevelNum >= TM.finishAwardLevelNum)
                {
                    transform.SetAsFirstSibling();
                }
                break;
            case TaskAwrdType.FinishLuckAwardNum:
                // Written as goal <= counter, the same test as counter >= goal in the other cases;
                // HeadKillNum, KillNomoreEnemyNum and UpgradeGunNum are written this way too.
                if (TM.finishLuckAwardNum <= TM.curFinishLuckAwardNum)
                {
                    transform.SetAsFirstSibling();
                }
                break;
            case TaskAwrdType.FullBloodPassNum:
                if (TM.curFullBloodPassNum >= TM.addBloodPassNum)
                {
                    transform.SetAsFirstSibling();
                }
                break;
            case TaskAwrdType.GetDiamondNum:
                if (TM.curGetDiamondNum >= TM.getDiamondNum)
                {
                    transform.SetAsFirstSibling();
                }
                break;
            case TaskAwrdType.GetOnlineAwardNum:
                if (TM.curGetOnlineAwardNum >= TM.getOnlineAwardNum)
                {
                    transform.SetAsFirstSibling();
                }
                break;
            case TaskAwrdType.HeadKillNum:
                if (TM.headKillNum <= TM.cerHeadKillNum)
                {
                    transform.SetAsFirstSibling();
                }
                break;
            case TaskAwrdType.KillBigEnemyNum:
                if (TM.curKillBigEnemyNum >= TM.killBigEnemyNum)
                {
                    transform.SetAsFirstSibling();
                }
                break;
            case TaskAwrdType.KillCrawEnemylNum:
                if (TM.curKillCrawEnemylNum >=TM.killCrawEnemylNum)
                {
                    transform.SetAsFirstSibling();
                }
                break;
            case TaskAwrdType.KillNomoreEnemyNum:
                if (TM.killFarEnemyNum <= TM.curKillFarEnemyNum)
                {
                    transform.SetAsFirstSibling();
                }
                break;
            case TaskAwrdType.SaveHostageNum:
                if(TM.curSaveHostageNum >= TM.saveHostageNum)
                {
                    transform.SetAsFirstSibling();
                }
                break;
            case TaskAwrdType.ShotArmsNum:
                if(TM.curShotArmsNum >= TM.shotArmsNum)
                {
                    transform.SetAsFirstSibling();
                }
                break;
            case TaskAwrdType.ShotLegsNum:
                if(TM.curShotLegsNum >= TM.shotLegsNum)
                {
                    transform.SetAsFirstSibling();
                }
                break;
            case TaskAwrdType.ShotOildrumNum:
                if(TM.curShotOildrumNum >= TM.shotOildrumNum)
                {
                    transform.SetAsFirstSibling();
                }
                break;
            case TaskAwrdType.ShotPigNum:
                if(TM.curShotBoxNum >= TM.shotBoxNum)
                {
                    transform.SetAsFirstSibling();
                }
                break;
            case TaskAwrdType.ShotVenomNum:
                if(TM.curShotVenomNum >= TM.shotVenomNum)
                {

                    transform.SetAsFirstSibling();
                }
                break;
            case TaskAwrdType.UpgradeGunNum:
                if(TM.upgradeGunNum <= TM.curUpgradeGunNum)
                {

                    transform.SetAsFirstSibling();
                }
                break;
            case TaskAwrdType.UseSkillNum:
                if(TM.curUseSkillNum >= TM.useSkillNum)
                {

                    transform.SetAsFirstSibling();
                }
                break;
            case TaskAwrdType.WatchVideoNum:
                if (TM.curWatchVideoNum >= TM.watchVideoNum)
                {

                    transform.SetAsFirstSibling();
                }
                break;
        }
    }
    /// <summary>
    /// 所有任務完成初始化
    /// </summary>
    public void Init()
    {
        // Uses the same completion tests as SetTaskItPos, but each case ends in SetButtnsShow:
        // true starts the slide-out and save, false shows the count button. It is reached from
        // SetImgSize once the bar overshoots.
        switch (taskAwatdType)
        {
            // Example: curFinishAwardLevelNum 10 against finishAwardLevelNum 10 passes, so the
            // claim button appears; 9 of 10 keeps the count button.
            case TaskAwrdType.FinishAwardLevelNum:
                //条件消除标志完成
                if (TM.curFinishAwardLevelNum >= TM.finishAwardLevelNum)
                {
                    //转盘任务完成,激活领取按钮
                    SetButtnsShow(true);
                }
                else
                {
                    SetButtnsShow(false);
                }
                break;
            case TaskAwrdType.FinishLuckAwardNum:
                //条件消除标志完成
                if (TM.finishLuckAwardNum <= TM.curFinishLuckAwardNum)
                {
                    //转盘任务完成,激活领取按钮
                    SetButtnsShow(true);
                }
                else
                {
                    SetButtnsShow(false);
                }
                break;
            case TaskAwrdType.FullBloodPassNum:
                if (TM.curFullBloodPassNum >= TM.addBloodPassNum)
                {
                    SetButtnsShow(true);
                }
                else
                {
                    SetButtnsShow(false);
                }
                break;
            case TaskAwrdType.GetDiamondNum:
                if (TM.curGetDiamondNum >= TM.getDiamondNum)
                {
                    SetButtnsShow(true);
                }
                else
                {
                    SetButtnsShow(false);
                }
                break;
            case TaskAwrdType.GetOnlineAwardNum:
                if (TM.curGetOnlineAwardNum >= TM.getOnlineAwardNum)
                {
                    SetButtnsShow(true);
                }
                else
                {
                    SetButtnsShow(false);
                }
                break;
            case TaskAwrdType.HeadKillNum:
                if (TM.headKillNum <= TM.cerHeadKillNum)
                {
                    SetButtnsShow(true);
                }
                else
                {
                    SetButtnsShow(false);
                }
                break;
            case TaskAwrdType.KillBigEnemyNum:
                if (TM.curKillBigEnemyNum >= TM.killBigEnemyNum)
                {
                    SetButtnsShow(true);
                }
                else
                {
                    SetButtnsShow(false);
                }
                break;
            case TaskAwrdType.KillCrawEnemylNum:
                if (TM.curKillCrawEnemylNum >= TM.killCrawEnemylNum)
                {
                    SetButtnsShow(true);
                }
                else
                {
                    SetButtnsShow(false);
                }
                break;
            case TaskAwrdType.KillNomoreEnemyNum:
                if (TM.killFarEnemyNum <= TM.curKillFarEnemyNum)
                {
                    SetButtnsShow(true);
                }
                else
                {
                    SetButtnsShow(false);
                }
                break;
            case TaskAwrdType.SaveHostageNum:
                if(TM.curSaveHostageNum >= TM.saveHostageNum)
                {
                    SetButtnsShow(true);
                }
                else
                {
                    SetButtnsShow(false);
                }
                break;
            case TaskAwrdType.ShotArmsNum:
                if(TM.curShotArmsNum >= TM.shotArmsNum)
                {
                    SetButtnsShow(true);
                }
                else
                {
                    SetButtnsShow(false);
                }
                break;
            case TaskAwrdType.ShotLegsNum:
                if(TM.curShotLegsNum >= TM.shotLegsNum)
                {
                    SetButtnsShow(true);
                }
                else
                {
                    SetButtnsShow(false);
                }
                break;
            case TaskAwrdType.ShotOildrumNum:
                if(TM.curShotOildrumNum >= TM.shotOildrumNum)
                {
                    SetButtnsShow(true);
                }
                else
                {
                    SetButtnsShow(false);
                }
                break;
            case TaskAwrdType.ShotPigNum:
                if(TM.curShotBoxNum >= TM.shotBoxNum)
                {
                    SetButtnsShow(true);
                }
                else
                {
                    SetButtnsShow(false);
                }
                break;
            case TaskAwrdType.ShotVenomNum:
                if(TM.curShotVenomNum >= TM.shotVenomNum)
                {
                    SetButtnsShow(true);
                }
                else
                {
                    SetButtnsShow(false);
                }
                break;
            case TaskAwrdType.UpgradeGunNum:
                if(TM.upgradeGunNum <= TM.curUpgradeGunNum)
                {
                    SetButtnsShow(true);
                }
                else
                {
                    SetButtnsShow(false);
                }
                break;
            case TaskAwrdType.UseSkillNum:
                if(TM.curUseSkillNum >= TM.useSkillNum)
                {
                    SetButtnsShow(true);
                }
                else
                {
                    SetButtnsShow(false);
                }
                break;
            case TaskAwrdType.WatchVideoNum:
                if(TM.curWatchVideoNum >= TM.watchVideoNum)
                {
                    SetButtnsShow(true);
                }
                else
                {
                    SetButtnsShow(false);
                }
                break;
        }
    }
    /// <summary>
    /// 领取按钮点击事件
    /// </summary>
    public void GetAwardEvent()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        // Checks every chosen task and acts on each one whose object's TaskIt has this taskId, so
        // with duplicate ids SetAddAward runs once per match. Every choiseTasks taskObj needs a
        // TaskIt component for its id to be read. The data is saved once after the loop, whether
        // or not anything matched.
        for (int i = 0; i < DataManager.Instance.choiseTasks.Count; i++)
        {
            //人物任务id不为空时，且发现ID有跟选项数组相同id
            if (taskId == DataManager.Instance.choiseTasks[i].taskObj.GetComponent<TaskIt>().taskId)
            {
                //当前物体失活
                gameObject.SetActive(false);
                print("aaaa");
                //人物可任务选项该任务完成
                DataManager.Instance.choiseTasks[i].isFinishi = false;
                //人物可任务选项该任务可领取状态
                DataManager.Instance.choiseTasks[i].isGetAward = true;
                //奖励物体添加
                SetAddAward();
            }
        }
        //重新保存
        DataManager.Instance.SetSaveData();
    }
    /// <summary>
    /// 启动任务完成物体,设置正常人物任务数据奖励
    /// </summary>
    public void SetAddAward()
    {
        // Fills in the award fields before opening AwardPagePanel: the type is EXP, the amount is
        // EpCount cast to int, so 12.7 becomes 12, and gunsp is set to zero.
        DataManager.Instance.awardtype = AwardType.AwardEXP;
        DataManager.Instance.awardNum = (int)awardCount.EpCount;
        DataManager.Instance.gunsp = 0;
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.AwardPagePanel);
        // The opened panel is also appended to uiPanels, and isShowExpup is cleared after the
        // panel opens.
        DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
        //赋值初始
        DataManager.Instance.isShowExpup = false;
    }
}

/*
 * Treasure-box screen with a wood, a copper and a gold box, each of which can be opened at most
 * once per panel instance. Start slides the boxes in and sets the gold button sprite by player
 * level. Opening a box rolls GetProbabilitynum and writes the award type, amount and gunsp into
 * DataManager before opening AwardPagePanel, which reads and credits them when it is enabled. The
 * wood box opens on a tap. The copper box opens only after a successful rewarded ad at the
 * position SetADPos stored in OnEnable. The gold box opens only at level 10 or above. SetBack
 * returns to TaskPanel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System;
using GMGSDKNameSpace;

public class BoxPanel : MonoBehaviour
{
    /// <summary>
    /// 木箱
    /// </summary>
    public Button woodBut;

    /// <summary>
    /// 铜箱
    /// </summary>
    public Button cuprumBut;

    /// <summary>
    /// 金箱
    /// </summary>
    public Button goldBut;

    /// <summary>
    /// 返回按钮
    /// </summary>
    public Button backBtn;

    /// <summary>
    /// 木箱图片
    /// </summary>
    public Image butten1img;

    /// <summary>
    /// 铜箱图片
    /// </summary>
    public Image butten2img;

    /// <summary>
    /// 金箱图片
    /// </summary>
    public Image butten3img;
    
    /// <summary>
    /// 木箱
    /// </summary>
    public GameObject woodBox;

    /// <summary>
    /// 铜箱
    /// </summary>
    public GameObject cuprumBox;

    /// <summary>
    /// 金箱
    /// </summary>
    public GameObject goldBox3;

    /// <summary>
    /// 按钮父级
    /// </summary>
    public GameObject Btns;

    /// <summary>
    /// 金箱可用时提示
    /// </summary>
    public Text tip;

    /// <summary>
    /// 灰色图片
    /// </summary>
    public Sprite cantClickBtnImg;

    /// <summary>
    /// 高亮图片
    /// </summary>
    public Sprite canClickBtnImg;

    /// <summary>
    /// 木箱能点击
    /// </summary>
    bool isWoodBoxClick;

    /// <summary>
    /// 铜箱能点击
    /// </summary>
    bool iscuprumBoxClick;

    /// <summary>
    /// 金箱能点击
    /// </summary>
    bool isGoldBoxClick;

    /// <summary>
    /// 随机物品编号
    /// </summary>
    public int index = 0;

    /// <summary>
    /// One generator per panel, shared by every GetProbabilitynum call.
    /// </summary>
    System.Random ran = new System.Random();


    /// <summary>
    /// 判断所有箱子是否能够点击、初始化平台箱子
    /// </summary>
    void Start()
    {
        ShowInit();
        EventTriggerListener.Get(woodBut.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(cuprumBut.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(goldBut.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(backBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        // Start runs once per component, so these flags are not reset when the panel is enabled
        // again. A box opened earlier stays locked for this instance.
        isWoodBoxClick = true;
        iscuprumBoxClick = true;
        isGoldBoxClick = true;
        // The gold button gets the highlighted sprite only from level 10, the same limit that
        // SetGoleBox checks.
        if (DataManager.Instance._savePlayers.level >= 10)
        {
            butten3img.sprite = canClickBtnImg;
        }
        else
        {
            butten3img.sprite = cantClickBtnImg;
        }
    }

    /// <summary>
    /// 平台演出
    /// </summary>
    public void ShowInit()
    {
        // Chained tweens. Each box slides for 0.2 s to y 36, at x -275, 0 and 275 in turn, and
        // then the button row moves to y -21 in 0.1 s, about 0.7 s in all. Positions are local to
        // each object's parent.
        woodBox.transform.DOLocalMove(new Vector3(-275, 36, 0), 0.2f, false).SetEase(Ease.OutQuad)
            .OnComplete(() =>
            {
                cuprumBox.transform.DOLocalMove(new Vector3(0, 36, 0), 0.2f, false).SetEase(Ease.OutQuad)
            .OnComplete(() =>
            {
                goldBox3.transform.DOLocalMove(new Vector3(275, 36, 0), 0.2f, false).SetEase(Ease.OutQuad)
               .OnComplete(() =>
               {
                   Btns.transform.DOLocalMove(new Vector3(0, -21, 0), 0.1f, false);
               });
            });
            });
    }

    /// <summary>
    /// 箱子的点击事件判断
    /// </summary>
    /// <param name="go"></param>
    /// <param name="_args"></param>
    /// <param name="_params"></param>
    private void OnButtonClick(GameObject go, System.Object _args, params System.Object[] _params)
    {
        int i = (_params.Length == 0) ? (0) : ((int)_params[0]);
        // The wood and gold flags are cleared before opening, so a second tap does nothing even
        // before the award panel appears.
        if (go == woodBut.gameObject && isWoodBoxClick)
        {
            isWoodBoxClick = false;
            SetWoodBox();
        }
        // The copper flag is not cleared here. It is cleared only inside the ad callback when the
        // result is true, so an ad that returns false leaves the box available.
        if (go == cuprumBut.gameObject && iscuprumBoxClick)
        {
            SetCuprumBox();
        }

        if (go == goldBut.gameObject && isGoldBoxClick)
        {
            isGoldBoxClick = false;
            SetGoleBox();
        }

        // Back is always handled, whatever the box flags hold.
        if (go == backBtn.gameObject)
        {
            SetBack();
        }
    }

    /// <summary>
    /// 打开木箱相应逻辑处理
    /// </summary>
    public void SetWoodBox()
    {
        // With thresholds 60, 75 and 100, a roll of 0–99 gives index 0 for 60 % of rolls, 1 for 15
        // % and 2 for 25 %. Indexes 3 and 4 cannot come out, so those cases never run.
        switch (GetProbabilitynum(60, 75, 100, 0, 0))
        {
            case 0:
                // 金币增加30
                DataManager.Instance.awardtype = AwardType.WatchVideoGetGold;
                DataManager.Instance.awardNum = 30;
                DataManager.Instance.gunsp = 4;
                UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                // The award panel is added to uiPanels so that AwardPagePanel.SetBack can remove
                // it and reopen the entry before it.
                DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                break;
            case 1:
                //宝石增加 2
                DataManager.Instance.awardtype = AwardType.WatchVideoGetDiamond;
                DataManager.Instance.gunsp = 1;
                DataManager.Instance.awardNum = 2;
                UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                break;
            case 2:
                //经验增加 20
                DataManager.Instance.awardtype = AwardType.AwardEXP;
                DataManager.Instance.awardNum = 20;
                DataManager.Instance.gunsp = 0;
                UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                break;
            case 3:
                break;
            case 4:
                break;
        }
        // The grey sprite is set for every outcome, after the award panel is opened.
        butten1img.sprite = cantClickBtnImg;
    }

    /// <summary>
    /// 打开铜箱相应的逻辑处理
    /// </summary>

    public void SetCuprumBox()
    {
        // ADPos here is the value SetADPos wrote in OnEnable. Nothing happens until the callback
        // runs, and only a true result unlocks, greys and rolls.
        GMGSDK.ShowAdAndVideo(DataManager.Instance.ADPos,
            (bool result, PushType adType, AdPlayResultCode code, int cdTime) =>
            {
                if (result)
                {
                    Debug.Log(result);
                    iscuprumBoxClick = false;
                    butten2img.sprite = cantClickBtnImg;
                    // Same 60/15/25 split as the wood box with larger amounts: 65 gold, 4 diamonds
                    // or 78 experience.
                    switch (GetProbabilitynum(60, 75, 100, 0, 0))
                    {
                        case 0:
                            // 金币增加65
                            DataManager.Instance.awardtype = AwardType.WatchVideoGetGold;
                            DataManager.Instance.awardNum = 65;
                            DataManager.Instance.gunsp = 4;
                            UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                            DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                            break;
                        case 1:
                            //彩钻增加 4
                            DataManager.Instance.awardtype = AwardType.WatchVideoGetDiamond;
                            DataManager.Instance.gunsp = 1;
                            DataManager.Instance.awardNum = 4;
                            UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                            DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                            break;
                        case 2:
                            //经验增加 78
                            DataManager.Instance.awardtype = AwardType.AwardEXP;
                            DataManager.Instance.awardNum = 78;
                            DataManager.Instance.gunsp = 0;
                            UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                            DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                            break;
                        case 3:
                            break;
                        case 4:
                            break;
                    }
                }
            });
    }

    /// <summary>
    /// 打开金箱相应的逻辑处理
    /// </summary>
    public void SetGoleBox()
    {
        // Below level 10 nothing happens and the sprite stays as Start set it.
        if (DataManager.Instance._savePlayers.level >= 10)
        {
            butten3img.sprite = cantClickBtnImg;
            // Same split with 88 gold, 6 diamonds or 100 experience.
            switch (GetProbabilitynum(60, 75, 100, 0, 0))
            {
                case 0:
                    // 金币增加88
                    DataManager.Instance.awardtype = AwardType.WatchVideoGetGold;
                    DataManager.Instance.awardNum = 88;
                    DataManager.Instance.gunsp = 4;
                    UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                    DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                    break;
                case 1:
                    //彩钻增加6
                    DataManager.Instance.awardtype = AwardType.WatchVideoGetDiamond;
                    DataManager.Instance.gunsp = 1;
                    DataManager.Instance.awardNum = 6;
                    UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                    DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                    break;
                case 2:
                    //经验增加100
                    DataManager.Instance.awardtype = AwardType.AwardEXP;
                    DataManager.Instance.awardNum = 100;
                    DataManager.Instance.gunsp = 0;
                    UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                    DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                    break;
                case 3:
                    break;
                case 4:
                    break;
            }
        }
        else
        {
        }
    }
    private void OnEnable()
    {
        // SetBack stays registered in PanelAction while the panel is enabled and is removed in
        // OnDisable, where the Count check skips Remove on an empty list.
        UIManager.mInstance.PanelAction.Add(SetBack);
        SetADPos();
    }
    void OnDisable()
    {
        if (UIManager.mInstance.PanelAction.Count > 0)
        {
            UIManager.mInstance.PanelAction.Remove(SetBack);
        }
    }
    // 设置视频广告位置
    public void SetADPos()
    {
        // Maps the pass count 0–9 to ADPos -10 to -19, so 3 gives -13. Any other value, including
        // one above 9, gives -19.
        switch (DataManager.Instance.GetPassLevelNum())
        {
            case 0:
                DataManager.Instance.ADPos = -10;
                break;
            case 1:
                DataManager.Instance.ADPos = -11;
                break;
            case 2:
                DataManager.Instance.ADPos = -12;
                break;
            case 3:
                DataManager.Instance.ADPos = -13;
                break;
            case 4:
                DataManager.Instance.ADPos = -14;
                break;
            case 5:
                DataManager.Instance.ADPos = -15;
                break;
            case 6:
                DataManager.Instance.ADPos = -16;
                break;
            case 7:
                DataManager.Instance.ADPos = -17;
                break;
            case 8:
                DataManager.Instance.ADPos = -18;
                break;
            case 9:
                DataManager.Instance.ADPos = -19;
                break;
            default:
                DataManager.Instance.ADPos = -19;
                break;
        }
    }

    /// <summary>
    /// 返回 
    /// </summary>
    public void SetBack()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
        // Unlike AwardPagePanel.SetBack, this always goes to TaskPanel rather than to the last
        // entry in uiPanels, and it adds TaskPanel to that list.
        UIManager.mInstance.CloseUI(EnumUIType.BoxPanel);
        DataManager.Instance.uiPanels.Remove(EnumUIType.BoxPanel);
        UIManager.mInstance.OpenUI(EnumUIType.TaskPanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.TaskPanel);
        GMGSDK.SendPageLog(false, "BoxPanel", "TaskPanel", "next");
    }

    /// <summary>
    /// 随机抽取相关物品
    /// </summary>
    /// <param name="pro1"></param>
    /// <param name="pro2"></param>
    /// <param name="pro3"></param>
    /// <param name="pro4"></param>
    /// <param name="pro5"></param>
    /// <returns></returns>
    public int GetProbabilitynum(int pro1 = 0, int pro2 = 0, int pro3 = 0, int pro4 = 0, int pro5 = 0)
    {
        // Thresholds are cumulative upper bounds on a roll in 0–99 (Next excludes 100), tested in
        // order. With 60, 75 and 100, roll 59 gives 0, roll 70 gives 1 and roll 90 gives 2. A roll
        // at or above every threshold leaves index at its previous value, and that value is
        // returned.
        int roll = ran.Next(0, 100);
        if (roll < pro1)
        {
            index = 0;
        }
        else if (roll < pro2)
        {
            index = 1;
        }
        else if (roll < pro3)
        {
            index = 2;
        }
        else if (roll < pro4)
        {
            index = 3;
        }
        else if (roll < pro5)
        {
            index = 4;
        }
        return index;
    }
}

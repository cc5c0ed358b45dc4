/*
 * Shows a reward screen whose content depends on DataManager.Instance.awardtype, read each time
 * the panel is enabled. OnEnable first resets the layout. It then fills the title, text and image
 * for that type and adds gold, diamonds or experience to DataManager for the types that carry an
 * amount. After that it calls the save and load methods, sizes the image and registers SetBack in
 * UIManager.mInstance.PanelAction. Callers such as BoxPanel set awardtype, awardNum and gunsp
 * before opening the panel. The done button and the registered action both end in SetBack, which
 * closes the panel and reopens the last entry in DataManager.Instance.uiPanels.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class AwardPagePanel : MonoBehaviour
{
    public static AwardPagePanel instance;

    public Text titleText;
    public Text awardText;
    public RawImage awardImg;
    public GameObject goldAndDiamond;
    public GameObject sorry;

    public Button doneBtn ;

    public GameObject light1;
    public GameObject light2;

    /// <summary>
    /// Indexed by DataManager.Instance.gunsp for the currency award types; BoxPanel passes 4 with
    /// gold awards and 1 with diamond awards.
    /// </summary>
    public Texture[] awardsp;
    /// <summary>
    /// Indexed by gunsp only for AwardType.GetGun.
    /// </summary>
    public Texture[] gunsprite;
    public Texture exp;
    public Texture DoubleExpImg;
    public Texture VipImg;
    public Texture gunsBagImg;

    /// <summary>
    /// Local position of awardImg, captured in Awake before any award case moves the image, so
    /// OnEnable can restore it.
    /// </summary>
    private Vector3 awardImgPos;

    void Awake()
    {
        awardImgPos = awardImg.transform.localPosition;
    }

    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(doneBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip [8]); 
    }

    // Update is called once per frame
    void Update()
    {
        // Both glows turn at 10 * 10 = 100 degrees per second in opposite directions; unscaled
        // time keeps them turning while Time.timeScale is 0.
        light1.transform.Rotate(new Vector3(0, 0, 10) * Time.unscaledDeltaTime * 10);
        light2.transform.Rotate(new Vector3(0, 0, -10) * Time.unscaledDeltaTime * 10);
    }

    void OnEnable()
    {
        // Each award starts from the plain layout: the image shown at its place, the other two views hidden.
        awardImg.gameObject.SetActive(true);
        awardImg.transform.localPosition = awardImgPos;
        goldAndDiamond.SetActive(false);
        sorry.SetActive(false);
        // For BuyDiamond and WatchVideoGetDiamond, awardNum is added to diamondNum; for BuyGold
        // and WatchVideoGetGold it is added to goldNum. The text shows "+" and the number, so
        // awardNum 30 gives "+30".
        switch (DataManager.Instance.awardtype)
        {
            case AwardType.BuyDiamond:
                {
                    titleText.text = "Congratulations!";
                    awardText.text = "+" + DataManager.Instance.awardNum;
                    awardImg.texture = awardsp[DataManager.Instance.gunsp];
                    awardImg.SetNativeSize();
                    DataManager.Instance.diamondNum += DataManager.Instance.awardNum;
                    break;
                }
            case AwardType.BuyGold :
                {
                    titleText.text = "Congratulations!";
                    awardText.text = "+" + DataManager.Instance.awardNum;
                    awardImg.texture = awardsp[DataManager.Instance.gunsp];
                    awardImg.SetNativeSize();
                    DataManager.Instance.goldNum += DataManager.Instance.awardNum;
                    break;
                }
            case AwardType.WatchVideoGetGold:
                {
                    titleText.text = "Congratulations!";
                    awardText.text = "+" + DataManager.Instance.awardNum;
                    awardImg.texture = awardsp[DataManager.Instance.gunsp];
                    DataManager.Instance.goldNum += DataManager.Instance.awardNum;
                    awardImg.SetNativeSize();
                    break;
                }
            case AwardType.WatchVideoGetDiamond:
                {
                    titleText.text = "Congratulations!";
                    awardText.text = "+" + DataManager.Instance.awardNum;
                    awardImg.texture = awardsp[DataManager.Instance.gunsp];
                    DataManager.Instance.diamondNum += DataManager.Instance.awardNum;
                    awardImg.SetNativeSize();
                    break;
                }
            // AwardInTurntable, buyGun and GetSkin all show DataManager.Instance.gunSkin and
            // change no balance in this method.
            case AwardType.AwardInTurntable:
                {
                    titleText.text = "Congratulations!";
                    awardText.text = string.Empty;
                    awardImg.texture = DataManager.Instance.gunSkin;
                    awardImg.SetNativeSize();
                    break;
                }
            case AwardType.GetGun:
                {
                    titleText.text = "Purchase Succeeds";
                    // Gun, skin and bag cases move the image down to -182 in local space; OnEnable
                    // puts it back for the next award.
                    awardImg.texture = gunsprite[DataManager.Instance.gunsp];
                    awardImg.SetNativeSize();
                    awardImg.transform.localPosition = new Vector3(0, -182, 0);
                    break;
                }
            case AwardType.buyGun:
                {
                    titleText.text = "Congratulations!";
                    awardImg.texture = DataManager.Instance.gunSkin;
                    awardImg.SetNativeSize();
                    awardImg.transform.localPosition=new Vector3(0,-182,0);
                    break;
                }
            case AwardType.GetSkin:
                {
                    titleText.text = "Congratulations!";
                    awardImg.texture = DataManager.Instance.gunSkin;
                    awardImg.SetNativeSize();
                    awardImg.transform.localPosition = new Vector3(0, -182, 0);
                    break;
                }
            case AwardType.GoldAndDiam:
                {
                    titleText.text = "Congratulations!";
                    // Only these cases turn the award image off; OnEnable turns it back on.
                    awardImg.gameObject.SetActive(false);
                    goldAndDiamond.SetActive(true);
                    sorry.SetActive(false);
                    // Fixed amounts of 5000 gold and 250 diamonds, whatever awardNum holds.
                    DataManager.Instance.goldNum +=  5000;
                    DataManager.Instance.diamondNum +=  250;
                    break;
                }
            case AwardType.MoneyBag:
                {
                    // Same view as GoldAndDiam, but no balance is changed in this method.
                    titleText.text = "Congratulations!";
                    awardImg.gameObject.SetActive(false);
                    goldAndDiamond.SetActive(true);
                    sorry.SetActive(false);
                    break;
                }
            case AwardType.AwardEXP:
                {
                    titleText.text = "Congratulations!";
                    awardText.text = "+" + DataManager.Instance.awardNum;
                    awardImg.texture = exp;
                    // Experience goes into the saved player record's curEp field, not into a
                    // DataManager total.
                    DataManager.Instance._savePlayers.curEp += DataManager.Instance.awardNum ; 
                    awardImg.SetNativeSize();
                    break;
                }
            case AwardType.DoubleExp:
                {
                    // DoubleExp, vip and GunsBag only set a label and an image; nothing is
                    // credited here.
                    titleText.text = "Congratulations!";
                    awardText.text = "DoubleExp!";
                    awardImg.texture = DoubleExpImg;
                    awardImg.SetNativeSize();
                    break;
                }
            case AwardType.vip:
                {
                    titleText.text = "Congratulations!";
                    awardText.text = "VipBag!";
                    awardImg.texture = VipImg;
                    awardImg.SetNativeSize();
                    break;
                }
            case AwardType.None:
                {
                    titleText.text = "Congratulations!";
                    // None hides both the image and the gold and diamond view, leaving only the
                    // sorry view.
                    awardImg.gameObject.SetActive(false);
                    goldAndDiamond.SetActive(false);
                    sorry.SetActive(true);
                    break;
                }
            case AwardType.GunsBag:
                {
                    titleText.text = "Congratulations!";
                    awardText.text = "Powerful Arms!";
                    awardImg.texture = gunsBagImg;
                    awardImg.SetNativeSize();
                    // GunsBag is scaled to a height of 300 at its native aspect ratio, so a 200 x
                    // 100 texture becomes 600 x 300. The check after the switch skips it so this
                    // size is kept.
                    awardImg.gameObject.GetComponent<RectTransform>().
                        sizeDelta = new Vector2(awardImg.gameObject.GetComponent<RectTransform>().sizeDelta.x / awardImg.gameObject.GetComponent<RectTransform>().sizeDelta.y *300, 300);
                    break;
                }
        }
        // Runs after the switch, so the balances changed above are already in DataManager when the
        // save call is made; the load call follows it.
        DataManager.Instance.SetSaveData();
        DataManager.Instance.SetLoadData();
        if (DataManager.Instance.awardtype != AwardType.GunsBag)
        {
            // Every other type is scaled to a height of 138 at its native aspect ratio, so 200 x
            // 100 becomes 276 x 138. This also runs for the types whose image is hidden.
            awardImg.gameObject.GetComponent<RectTransform>().
               sizeDelta = new Vector2(awardImg.gameObject.GetComponent<RectTransform>().sizeDelta.x / awardImg.gameObject.GetComponent<RectTransform>().sizeDelta.y * 138, 138); 
        }
        // Added on every enable and removed in OnDisable, so the list holds SetBack while the
        // panel is showing.
        UIManager.mInstance.PanelAction.Add(SetBack);
    }
    void OnDisable()
    {
        // The Count check skips Remove when the list is empty.
        if (UIManager.mInstance.PanelAction.Count > 0)
        {
            UIManager.mInstance.PanelAction.Remove(SetBack );
        }
    }
    private void OnButtonClick(GameObject go, System.Object _args, params System.Object[] _params)
    {
        // Only the done button is handled. It plays clip 2 and goes through SetBack, the same path
        // as the registered panel action.
        if (go == doneBtn.gameObject)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
            SetBack();
        }
    }


    public void SetBack()
    {
        if (DataManager.Instance.lucky)
        {
            // The lucky flag is cleared before the turntable callback, so a later SetBack does not
            // call it again.
            DataManager.Instance.lucky = false;
            TurntableEvent.self.ClickExitAwardPage();
        }

        UIManager.mInstance.CloseUI(EnumUIType.AwardPagePanel);
        // Removing this panel's own entry makes the last remaining entry of uiPanels the panel to
        // return to.
        DataManager.Instance.uiPanels.Remove(EnumUIType.AwardPagePanel);
        // isNotBackLastPanel suppresses only one return. It is reset to false here, so the next
        // SetBack reopens the previous panel again.
        if (!DataManager.Instance.isNotBackLastPanel)
        {
            // uiPanels needs at least one entry after the removal; with an empty list the index
            // Count - 1 would be -1. The log call below reads the same entry.
            UIManager.mInstance.OpenUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        }
        else
        {
            DataManager.Instance.isNotBackLastPanel = false;
        }

        // isNext is raised only at guide step 5 while the guide is active.
        if (DataManager.Instance.guireStep == 5 && DataManager.Instance.isNeedGuide)
        {
            DataManager.Instance.isNext = true;
        }
        // Set on every close, whatever the award type.
        DataManager.Instance.isShowExpup = true;
        // Logs the move to whichever panel is now last in uiPanels, turned into text by appending
        // string.Empty.
        GMGSDK.SendPageLog(false, "AwardPagePanel", DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1] + string.Empty, "next");
    }
}

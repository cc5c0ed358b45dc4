/*
 * Bottom bar of the menu, with a play button, a video-for-diamonds button and a gdBtn that appears
 * once PromotionManager has loaded its data. Play moves from the gun selection or upgrade page to
 * level choice and pushes that onto uiPanels. The video button shows an ad at DataManager.ADPos.
 * If the ad succeeds, it opens the award page with the shop's video diamond amount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using GameAnalyticsSDK;

public class UnderframePanel : MonoBehaviour
{

    public Button playBtn;
    public Button videoBtn;
    public Button gdBtn;
    public Text textMess;

    private GameObject underframePanel;
    public TeachStep teachStep;

    private System.DateTime time;

    void Start()
    {
        EventTriggerListener.Get(playBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(videoBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

    }

    private void OnEnable()
    {
        // Starts a promotion load each time the panel is enabled; Update watches for it to finish.
        PromotionManager.instance.LoadData();
    }


    private void Update()
    {
        if (PromotionManager.instance.isLoadDate)
        {
            // Clearing the flag means the button is shown once per finished load.
            PromotionManager.instance.isLoadDate = false;
            gdBtn.gameObject.SetActive(true);
        }

    }



    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == playBtn.gameObject)
        {
            SetStartGame();
        }
        if (go == videoBtn.gameObject)
        {
            SetVideo();
        }


    }

    public void SetStartGame()
    {

        DataManager.Instance.ClossGuide();




        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[0]);
        // If the upgrade page is in the stack, it is closed; otherwise the gun selection page is
        // closed. Either way, level choice opens next.
        if (DataManager.Instance.uiPanels.Contains(EnumUIType.GunUpgradePanel))
        {
            UIManager.mInstance.CloseUI(EnumUIType.GunUpgradePanel);
            UIManager.mInstance.OpenUI(EnumUIType.ChoiceLevelPanel);
            DataManager.Instance.uiPanels.Add(EnumUIType.ChoiceLevelPanel);
        }
        else
        {
            UIManager.mInstance.CloseUI(EnumUIType.SelectGunPanel);
            UIManager.mInstance.OpenUI(EnumUIType.ChoiceLevelPanel);
            DataManager.Instance.uiPanels.Add(EnumUIType.ChoiceLevelPanel);

        }

    }


    public void SetVideo()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);

        GMGSDK.ShowAdAndVideo(DataManager.Instance.ADPos, (result, adType, code, cdTime) =>
        {
            Debug.Log(adType);
            if (result)
            {
                // Fills in the diamond reward from ShopVideoZuanShi, then opens the award page and
                // pushes it onto uiPanels.
                DataManager.Instance.awardtype = AwardType.WatchVideoGetDiamond;
                DataManager.Instance.gunsp = 0;
                DataManager.Instance.awardNum = DataManager.Instance.ReturnGetShopNum(ItemIdEnum.ShopVideoZuanShi);
                UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                time = System.DateTime.Now;
            }
            else if (adType == PushType.VideoFailed)
            {
                // A failed video with a cooldown shows the wait in seconds, and nothing here hides
                // the message again.
                if (cdTime > 0)
                {
                    textMess.text = "Watch too dense video, please try again in" + cdTime + " seconds ";
                    textMess.gameObject.SetActive(true);
                }
            }

        });

    }



    private IEnumerator WaitForTimeClossTextPanel()
    {
        // Waits two seconds, then closes the TextPanel.
        yield return new WaitForSeconds(2.0f);
        UIManager.mInstance.CloseUI(EnumUIType.TextPanel);
    }

}

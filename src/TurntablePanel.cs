/*
 * Controls the lucky wheel panel: free spins, spins paid with diamonds, ad-rewarded spins, and
 * leaving the panel. Each spin and the back action go through TurntableEvent.self. The free spin,
 * the paid spin and leaving are refused while isCanExit is false. A successful paid or video spin
 * adds one to TaskManager's curFinishLuckAwardNum. While enabled, the panel registers SetBack with
 * UIManager.PanelAction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class TurntablePanel : MonoBehaviour
{

    public Button backBtn;
    public Button diamondGetBtn;
    public Button freeGetBtn;
    public Button videoGetBtn;
    public GameObject textMess;

    /// <summary>
    /// Diamond cost checked before a paid spin. It is 0 by default, so the check passes at any
    /// balance unless the field is set in the Inspector.
    /// </summary>
    public int payDiamond = 0;


    private System.DateTime time;


    void Start()
    {
        EventTriggerListener.Get(backBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(diamondGetBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(freeGetBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(videoGetBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    private void Update()
    {
        // Hides the video button once the remaining video spins reach zero; nothing here shows it
        // again.
        if (DataManager.Instance.watchVideoTurnTableNum <= 0)
        {
            videoGetBtn.gameObject.SetActive(false);
        }

    }



    private void OnEnable()
    {
        // Stores -4 as the ad position each time this panel is enabled.
        DataManager.Instance.ADPos = -4;
        UIManager.mInstance.PanelAction.Add(SetBack);

    }

    private void OnDisable()
    {
        if (UIManager.mInstance.PanelAction.Count > 0)
        {
            UIManager.mInstance.PanelAction.Remove(SetBack);
        }
    }

    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == backBtn.gameObject)
        {
            SetBack();
        }
        // Each Set... method plays the button sound itself.
        if (go == diamondGetBtn.gameObject)
        {
            SetDiamondGet();
        }
        if (go == videoGetBtn.gameObject)
        {
            SetVideoGet();
        }
        if (go == freeGetBtn.gameObject)
        {
            SetFreeGet();
        }

    }

    public void SetBack()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
        // The sound plays on every press, but the panel closes only when TurntableEvent allows it.
        // Then the top of uiPanels is popped and the panel below is reopened.
        if (TurntableEvent.self.isCanExit)
        {
            UIManager.mInstance.CloseUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
            DataManager.Instance.uiPanels.Remove(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
            UIManager.mInstance.OpenUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        }



    }

    public void SetFreeGet()
    {
        if (TurntableEvent.self.isCanExit)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
            TurntableEvent.self.ClickStartTurntable();
        }

    }
    public void SetDiamondGet()
    {
        if (TurntableEvent.self.isCanExit)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
            // Example: 50 diamonds with payDiamond 30 leaves 20, so the spin runs. With 20
            // diamonds, the shop opens on the diamond side instead, stacked over this panel.
            if (DataManager.Instance.diamondNum - payDiamond >= 0)
            {
                TaskManager.instence.curFinishLuckAwardNum++;
                TurntableEvent.self.PayDiamondStartTurntable();
                // Saves and reloads after the paid spin starts.
                DataManager.Instance.SetSaveData();
                DataManager.Instance.SetLoadData();
            }
            else
            {
                DataManager.Instance.goldAndDiamond = 2;
                UIManager.mInstance.OpenUI(EnumUIType.GoldAndDiamondShopPanel);
                DataManager.Instance.uiPanels.Add(EnumUIType.GoldAndDiamondShopPanel);
            }
        }


    }

    public void SetVideoGet()
    {

        // Checks spinning rather than isCanExit; a press during a spin is ignored, with no sound.
        if (TurntableEvent.self.spinning)
        {
            return;
        }
        else
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);


            // Uses ad slot -6. Only a successful ad shows textMess, starts the spin, stamps time
            // and counts the spin.
            GMGSDK.ShowAdAndVideo(-6, (result, adType, code, cdTime) =>
            {
                if (result)
                {
                    textMess.SetActive(true);
                    TurntableEvent.self.WatchVideoStartTurntable();
                    time = System.DateTime.Now;
                    TaskManager.instence.curFinishLuckAwardNum++;
                }

            });

        }


    }


    private IEnumerator WaitForTimeClossTextPanel()
    {
        // Waits three seconds, then closes the TextPanel.
        yield return new WaitForSeconds(3.0f);
        UIManager.mInstance.CloseUI(EnumUIType.TextPanel);
    }


}

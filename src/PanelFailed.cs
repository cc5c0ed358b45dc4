/*
 * Both buttons share one click handler. Revive first tries to spend one Relive item and only falls
 * back to the revive video when that fails. Either path ends in SetReviveOver, which revives the
 * player and closes this panel. Giving up resumes time, marks the level over, covers the screen
 * with the loading panel and loads the Clear scene before reopening the menu recorded in uiPanels.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fail screen, opened when the player or the hostage dies. Revive uses a Relive item, or else the
/// revive video; give up leaves to the menu. An endless level, which never wins, ends here.
/// </summary>
public class PanelFailed : MonoBehaviour
{
    public Button reviveBtn;
    public Button giveUpBtn;

    void Start()
    {
        EventTriggerListener.Get(reviveBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(giveUpBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    void OnButtonClick(GameObject go, System.Object _args, params System.Object[] _params)
    {
        if (go == reviveBtn.gameObject)
        {
            SetRevive();
        }
        if (go == giveUpBtn.gameObject)
        {
            OnClickExitSure();
        }
    }

    /// <summary>
    /// 复活：有复活道具用道具，否则看复活视频；看完才复活
    /// </summary>
    public void SetRevive()
    {
        // When UseItem returns true, the revive happens at once with no video.
        if (Payment.Instance.UseItem(ItemIdEnum.Relive, 1, ItemIdEnum.Relive, EnumUIType.PanelFailed))
        {
            SetReviveOver();
            return;
        }
        GMGSDK.ShowAdAndVideo((int)VedioWatchPos.ReviveVideo, delegate (bool result, PushType adType, AdPlayResultCode code, int cdTime)
        {
            // A video that did not finish leaves this panel open, so the player can try again or
            // give up.
            if (result)
            {
                SetReviveOver();
            }
        });
    }

    void SetReviveOver()
    {
        Player.instance.SetPlayerRevive();
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelFailed);
    }

    /// <summary>
    /// 放弃：离开关卡回到菜单（同WinPanel.OnClickExitSure）
    /// </summary>
    public void OnClickExitSure()
    {
        // Time scale goes back to 1 so the menu does not come up paused.
        TimeScale.SetPause(false);
        LevelManager.instance.isGameOver = true;
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelLoading);
        SoundManager.self.SetPlayBgAC(SoundManager.self.ef_UI);
        StartCoroutine(StartGoBackCapter());
    }

    /// <summary>
    /// 退出场景，重新打开进关前的菜单面板（uiPanels顶上的那个）
    /// </summary>
    IEnumerator StartGoBackCapter()
    {
        // ResourcePool outlives scene loads, so its instances are hidden here, before the level is
        // unloaded.
        ResourcePool.Instance.SetHideAll();
        GameManager.instance.UIPool.SetHideAll();
        // Waits until the Clear scene has loaded; StartLoadScene closes the loading panel itself
        // at that point.
        yield return StartCoroutine(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelLoading).GetComponent<PanelLoading>().StartLoadScene("Clear"));
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GamePanel);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelFailed);
        // Opens the last entry of uiPanels, the menu panel that was on top before the level. The
        // list must not be empty here.
        Singleton<UIManager>.mInstance.OpenUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
    }
}

/*
 * Both buttons share one click handler that tells them apart by their game object. Buying goes
 * through Payment. On success, the bag's guns are marked owned in the save data and the bag is
 * swapped for the award page, both on screen and in the uiPanels list. While the panel is enabled,
 * its SetBack sits in UIManager.PanelAction.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gun bag offer, opened over the level select: one purchase makes every gun in
/// DataManager.gunsBagId owned.
/// </summary>
public class GunsBag : MonoBehaviour
{
    public Button buyBtn;
    public Button backBtn;

    void Start()
    {
        EventTriggerListener.Get(buyBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(backBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    private void OnEnable()
    {
        // OnDisable removes this same handler. Each method-group conversion makes a new delegate,
        // but delegates with the same target and method are equal, so List.Remove finds it.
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
        if (go == buyBtn.gameObject)
        {
            SetBuy();
        }
        if (go == backBtn.gameObject)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
            SetBack();
        }
    }

    public void SetBuy()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        // isPaying is cleared whatever the result. A failed purchase changes nothing and leaves
        // the bag open.
        Payment.Instance.StartBuyItem(ItemIdEnum.GunsBag, ItemIdEnum.GunsBag, (int)EnumUIType.GunsBag, (result) =>
        {
            DataManager.Instance.isPaying = false;
            if (result)
            {
                for (int i = 0; i < DataManager.Instance._savePlayers.haveGuns.Length; i++)
                {
                    // IndexOf gives -1 for an id not in gunsBagId. So with gunsBagId {3, 7}, only
                    // the haveGuns entries with gunId 3 or 7 become owned.
                    if (System.Array.IndexOf(DataManager.Instance.gunsBagId, DataManager.Instance._savePlayers.haveGuns[i].gunId) >= 0)
                    {
                        DataManager.Instance._savePlayers.haveGuns[i].isHave = true;
                    }
                }
                DataManager.Instance.isBuyGunsBag = true;
                // The award page saves the guns and the flag.
                DataManager.Instance.awardtype = AwardType.GunsBag;
                // The bag is popped from uiPanels before the award page is pushed, so the list's
                // last entry stays the panel on top.
                UIManager.mInstance.CloseUI(EnumUIType.GunsBag);
                DataManager.Instance.uiPanels.Remove(EnumUIType.GunsBag);
                UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
            }
        });
    }

    /// <summary>
    /// Closes the bag and pops it off uiPanels; the level select under it stays open.
    /// </summary>
    public void SetBack()
    {
        UIManager.mInstance.CloseUI(EnumUIType.GunsBag);
        DataManager.Instance.uiPanels.Remove(EnumUIType.GunsBag);
        // Logs the move from this page back to the level select as a back action.
        GMGSDK.SendPageLog(false, "GunsBag", "ChoiceLevelPanel", "back");
    }
}

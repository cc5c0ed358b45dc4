/*
 * Shows the gold page or the diamond page according to DataManager.goldAndDiamond and routes every
 * button through one click handler that tells them apart by the clicked object. A pack is bought
 * through Payment.StartBuyItem, and the free video through GMGSDK.ShowAdAndVideo. On success,
 * ShowAward stores the amount from ReturnGetShopNum in DataManager, opens the award page and
 * pushes it onto uiPanels. While the panel is enabled, SetBack is registered in
 * UIManager.PanelAction. Back closes the shop and reopens whatever panel is last in uiPanels.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gold and diamond shop: shows the page of the tab it was opened with (DataManager.goldAndDiamond,
/// 1 gold, 2 diamonds). Packs are bought through Payment; the free video pays the page's video
/// amount. Both pay through the award page.
/// </summary>
public class GoldAndDiamondShopPanel : MonoBehaviour
{
    public GameObject goldPage;
    public GameObject diamondPage;

    public Button gold20000Btn;
    public Button gold65000Btn;
    public Button gold150000Btn;
    public Button diamond165Btn;
    public Button diamond715Btn;
    public Button diamond1500Btn;
    public Button videoBtn;
    public Button backBtn;

    void Start()
    {
        // Every button gets the same handler. EventTriggerListener.Get reuses a listener that is
        // already there, so wiring a button again only replaces its handler.
        EventTriggerListener.Get(gold20000Btn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(gold65000Btn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(gold150000Btn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(diamond165Btn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(diamond715Btn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(diamond1500Btn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(videoBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(backBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    private void OnEnable()
    {
        // Both pages compare against one value, so at most one is active; any value other than 1
        // or 2 hides both. This runs in OnEnable so the tab is read again each time the panel is
        // shown.
        goldPage.SetActive(DataManager.Instance.goldAndDiamond == 1);
        diamondPage.SetActive(DataManager.Instance.goldAndDiamond == 2);
        // SetBack stays in PanelAction only while the panel is enabled; OnDisable takes it out
        // again.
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
        // A button matches at most one of these separate checks, so exactly one action runs per
        // click.
        if (go == gold20000Btn.gameObject) BuyPack(ItemIdEnum.JinBi20000);
        if (go == gold65000Btn.gameObject) BuyPack(ItemIdEnum.JinBi65000);
        if (go == gold150000Btn.gameObject) BuyPack(ItemIdEnum.JinBi150000);
        if (go == diamond165Btn.gameObject) BuyPack(ItemIdEnum.ZuanShi165);
        if (go == diamond715Btn.gameObject) BuyPack(ItemIdEnum.ZuanShi715);
        if (go == diamond1500Btn.gameObject) BuyPack(ItemIdEnum.Zuanshi1500);
        if (go == videoBtn.gameObject) SetVideo();
        if (go == backBtn.gameObject)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
            SetBack();
        }
    }

    /// <summary>
    /// Packs up to JinBi150000 are gold, the others diamonds. A paid pack's numGet is credited by
    /// the award page.
    /// </summary>
    public void BuyPack(ItemIdEnum pack)
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        // This relies on the declared order of ItemIdEnum: a new gold pack must be declared no
        // later than JinBi150000, or it is paid as diamonds.
        bool isGold = pack <= ItemIdEnum.JinBi150000;
        Payment.Instance.StartBuyItem(pack, isGold ? ItemIdEnum.JinBi : ItemIdEnum.ZuanShi, (int)EnumUIType.GoldAndDiamondShopPanel, (result) =>
        {
            // isPaying is cleared whatever the result, so a failed or cancelled purchase also ends
            // the paying state.
            DataManager.Instance.isPaying = false;
            if (result)
            {
                ShowAward(isGold ? AwardType.BuyGold : AwardType.BuyDiamond, DataManager.Instance.ReturnGetShopNum(pack));
            }
        });
    }

    public void SetVideo()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        GMGSDK.ShowAdAndVideo((int)VedioWatchPos.ShopVideo, (result, adType, code, cdTime) =>
        {
            if (result)
            {
                // The video pays for the tab now shown: 1 pays gold, and any other value pays
                // diamonds.
                if (DataManager.Instance.goldAndDiamond == 1)
                {
                    ShowAward(AwardType.WatchVideoGetGold, DataManager.Instance.ReturnGetShopNum(ItemIdEnum.ShopVideoJinBi));
                }
                else
                {
                    ShowAward(AwardType.WatchVideoGetDiamond, DataManager.Instance.ReturnGetShopNum(ItemIdEnum.ShopVideoZuanShi));
                }
            }
        });
    }

    private void ShowAward(AwardType type, int num)
    {
        DataManager.Instance.awardtype = type;
        DataManager.Instance.awardNum = num;
        // The award page's icon: 4 for gold, 1 for diamonds.
        DataManager.Instance.gunsp = type == AwardType.BuyGold || type == AwardType.WatchVideoGetGold ? 4 : 1;
        UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
        // The award page is pushed so that the last entry of uiPanels stays the panel on screen,
        // which SetBack relies on.
        DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
    }

    /// <summary>
    /// Closes the shop, pops it off uiPanels and reopens the panel now on top.
    /// </summary>
    public void SetBack()
    {
        UIManager.mInstance.CloseUI(EnumUIType.GoldAndDiamondShopPanel);
        // Remove drops the first matching entry, and the new last entry is reopened. For example,
        // [PanelMain, GoldAndDiamondShopPanel] reopens PanelMain.
        DataManager.Instance.uiPanels.Remove(EnumUIType.GoldAndDiamondShopPanel);
        UIManager.mInstance.OpenUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        GMGSDK.SendPageLog(false, "GoldAndDiamondShopPanel", DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1] + "", "back");
    }
}

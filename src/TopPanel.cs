/*
 * Top bar that shows the gold and diamond totals each frame and opens the shop from either
 * counter. The button pressed records which currency the shop opens for, and the shop opens only
 * while DataManager.isShopClick is set.
 */
using UnityEngine;
using UnityEngine.UI;
public class TopPanel : MonoBehaviour
{

    public Button goldBtn;
    public Button DiamondBtn;
    public Text gold;
    public Text diamond;
    public EnumUIType UItype;

    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(goldBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(DiamondBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    // Update is called once per frame
    void Update()
    {
        // Redrawn every frame, so any change to the totals shows at once.
        gold.text = DataManager.Instance.goldNum + "";
        diamond.text = DataManager.Instance.diamondNum + "";
    }

    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == goldBtn.gameObject)
        {
            // 1 marks the gold side and 2 the diamond side for the shop panel.
            DataManager.Instance.goldAndDiamond = 1;
            SetGoldAndDiamendShop();
        }
        if (go == DiamondBtn.gameObject)
        {
            DataManager.Instance.goldAndDiamond = 2;
            SetGoldAndDiamendShop();
        }

    }

    public void SetGoldAndDiamendShop()
    {
        if (DataManager.Instance.isShopClick)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[3]);
            // Closes the panel named by UItype, opens the shop and pushes it onto the uiPanels
            // stack.
            UIManager.mInstance.CloseUI(UItype);
            UIManager.mInstance.OpenUI(EnumUIType.GoldAndDiamondShopPanel);
            DataManager.Instance.uiPanels.Add(EnumUIType.GoldAndDiamondShopPanel);
        }
    }




}

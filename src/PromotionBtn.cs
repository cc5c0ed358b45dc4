using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 绑定在内推按钮上的脚本
/// </summary>
[RequireComponent(typeof(Button))]
[RequireComponent(typeof(RawImage))]
public class PromotionBtn : MonoBehaviour {

    /// <summary>
    /// 显示哪条内推
    /// </summary>
    public PromotionPos pos;

    /// <summary>
    /// 内推的类型
    /// </summary>
    public PromotionType btnType;

    /// <summary>
    /// 是否拥有第二页详情
    /// </summary>
    public bool hasDetail;

    PromotionManager mgr;
    PromotionDataVO data;

    void OnEnable()
    {
        mgr = PromotionManager.instance;

        // No matching promotion hides the button entirely.
        data = mgr.GetPromontion(btnType, hasDetail);
        Debug.Log("内推按钮 pos:" + pos + " type:" + btnType + " hasDetail:" + hasDetail + " data:" + data);
        if (data == null)
        {
            gameObject.SetActive(false);
        }
        else
        {
            RawImage img = GetComponent<RawImage>();
            if (btnType==PromotionType.ICON)
            {
                img.texture = data.iconTexture;
            }
            if (btnType == PromotionType.Banner)
            {
                img.texture = data.bannerTexture;
            }

            Button btn = GetComponent<Button>();
            // The listener of an earlier enable is taken off first, so a click runs it once.
            btn.onClick.RemoveListener(OnBtnClick);
            btn.onClick.AddListener(OnBtnClick);

            // Logs one display of this promotion by slot and game id each time the button is shown
            // with data.
            GMGSDK.SendGamePromotionLog((int)pos, data.gameData.id);
 
    }
}

    void OnBtnClick() {
        if (hasDetail)
        {
            //第二页 详情
            PromotionDetailUI.OpenUI(pos, data);
        }
        else
        {
            //直接跳转
            mgr.OpenUrl(pos, data.gameData);
        }
    }
}

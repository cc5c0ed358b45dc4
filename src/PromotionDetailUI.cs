/*
 * Shows one promotion's detail image. The static OpenUI goes through the instance set in Awake and
 * stores pos and data, so OnClickOpen can pass them to PromotionManager.OpenUrl.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 内推详情界面
/// </summary>

public class PromotionDetailUI : MonoBehaviour {

    public RawImage img;

    PromotionManager mgr;

    static PromotionDetailUI instance;
    PromotionPos pos;
    PromotionDataVO data;

	// Use this for initialization

    void Awake()
    {
        instance = this;
        mgr = PromotionManager.instance; 
    }

    void SetData(PromotionPos pos, PromotionDataVO data) {
        this.pos = pos;
        this.data = data;

        img.texture = data.imgTexture;
    }
    public void OnClickClose()
    {
        Close();
    }
    public void OnClickOpen()
    {
        mgr.OpenUrl(pos, data.gameData);
        Close();
    }
    void Close()
    {
    }
    public static void OpenUI(PromotionPos pos, PromotionDataVO data)
    {
        // Relies on Awake having run on some PromotionDetailUI, since instance is set only there.
        instance.SetData(pos, data);
    }
}

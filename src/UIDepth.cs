/*
 * Gives each listed panel its own sorting order, so panels stack in list order. Each panel's
 * non-UI renderers draw above its own canvas but below the next panel. Panels can later hand in
 * more renderers through SetChangeRendersDepth to receive the same order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIDepth : MonoBehaviour
{

    // UI面板 渲染深度设置  
    public static UIDepth self;
    public RectTransform[] panelRTFs;

    /// <summary>
    /// 记录 面板 对应的渲染队列  depth
    /// </summary>
    public Dictionary<RectTransform, int> panelRenderOrderDic = new Dictionary<RectTransform, int>();

    void Awake()
    {
        self = this;
    }
    // Use this for initialization  
    void Start()
    {
        for (int i = 0; i < panelRTFs.Length; i++)
        {
            Canvas canvas = panelRTFs[i].GetComponent<Canvas>();

            if (panelRTFs[i].GetComponent<GraphicRaycaster>() == null)
            {
                // A canvas with overridden sorting needs its own raycaster to receive clicks.
                panelRTFs[i].gameObject.AddComponent<GraphicRaycaster>();
            }
            canvas.overrideSorting = true;
            // Panel i's canvas sorts at 2i and its renderers at 2i+1; panel 2 gets 4 and 5, under
            // panel 3's 6. Every panel needs a Canvas, and a repeated entry makes the Add below
            // throw.
            canvas.sortingOrder = 2 * i;
            Renderer[] renders = panelRTFs[i].GetComponentsInChildren<Renderer>(true);
            int value = 2 * i + 1;
            for (int j = 0; j < renders.Length; j++)
            {
                renders[j].sortingOrder = value;
            }

            panelRenderOrderDic.Add(panelRTFs[i], value);
        }
    }

    /** Panel面板调用改方法,将自己的Reader集合赋给我,之后所有的Panel里的Reader都会通过这个统一标准来排序*/
    public void SetChangeRendersDepth(RectTransform panelRTF, Renderer[] renders)
    {
        // Throws if panelRTF was not in panelRTFs when Start ran.
        int rendersOrder = panelRenderOrderDic[panelRTF];
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].sortingOrder = rendersOrder;
        }
    }

}

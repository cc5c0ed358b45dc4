/*
 * Holds the in-level guide. Awake records the hand's parent, local position and scale so that
 * SetGuidePanelInit can undo any placement and unpause the game. Guidefiger describes one
 * placement for each guide type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 关卡内教学面板：GamePanel.ShowGuide摆放小手和对话，玩家照做后SetGuidePanelInit收起
/// </summary>
public class GuidePanel : MonoBehaviour
{
    /// <summary>
    /// The panel that woke last.
    /// </summary>
    public static GuidePanel Instance;

    /// <summary>
    /// 滑动提示，点击类提示时隐藏
    /// </summary>
    public GameObject DragObj;
    /// <summary>
    /// 小手
    /// </summary>
    public Transform figer;
    /// <summary>
    /// 对话内容
    /// </summary>
    public Text talkMes;

    private Transform figerOriParent;
    private Vector3 figerOriPos;
    private Vector3 figerOriScale;

    void Awake()
    {
        Instance = this;
        if (figer != null)
        {
            figerOriParent = figer.parent;
            figerOriPos = figer.localPosition;
            figerOriScale = figer.localScale;
        }
    }

    /// <summary>
    /// 收起正在显示的提示：停止小手动画并放回原处，恢复滑动提示，取消暂停，隐藏面板
    /// </summary>
    public void SetGuidePanelInit()
    {
        // An inactive panel shows nothing, so a repeated call does nothing and leaves the pause
        // alone.
        if (!gameObject.activeSelf)
        {
            return;
        }
        // Running tweens are stopped before the restore, so none keeps moving the hand afterwards.
        figer.DOKill();
        figer.SetParent(figerOriParent);
        figer.localPosition = figerOriPos;
        figer.localScale = figerOriScale;
        DragObj.SetActive(true);
        TimeScale.SetPause(false);
        gameObject.SetActive(false);
    }
}

/// <summary>
/// 一种教学提示的小手摆放：放到figerParentTf下、figerTopTf之上，本地位置FigerPos，对话talk
/// </summary>
[Serializable]
public class Guidefiger
{
    public TeachEnum guideType;
    public Transform figerParentTf;
    public Transform figerTopTf;
    public Vector3 FigerPos;
    public string talk;
}

/*
 * Shows one tutorial step at a time: starting a step hides the one before it, and ending hides the
 * current step, forgets it and closes the panel.
 */
using UnityEngine;

/// <summary>
/// 菜单新手引导面板：DataManager.OpenGuide打开并显示一步，ClossGuide结束
/// </summary>
public class PanelTutorial : MonoBehaviour
{
    private TeachStep curStep;

    /// <summary>
    /// 显示这一步，隐藏上一步
    /// </summary>
    public void SetStartTeach(TeachStep step)
    {
        // Passing the current step again keeps it shown; passing null just hides the old step.
        if (curStep != null && curStep != step)
        {
            curStep.gameObject.SetActive(false);
        }
        curStep = step;
        if (curStep != null)
        {
            curStep.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 隐藏当前步并关闭面板
    /// </summary>
    public void SetEndTeach()
    {
        if (curStep != null)
        {
            curStep.gameObject.SetActive(false);
        }
        curStep = null;
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelTutorial);
    }
}

using UnityEngine;

/// <summary>
/// A page button of the level select; the page holds its level buttons.
/// </summary>
public class PageInfo : MonoBehaviour
{
    public bool isUnclock;
    /// <summary>
    /// Selected; one button among pages, endless and award levels is.
    /// </summary>
    public bool isTrue;
    public LevelBtnInfo[] levelBtns;

    /// <summary>
    /// Selects this page and clears every other page, endless and award button.
    /// </summary>
    public void SetClickPageBtn()
    {
        ChoiceLevelPanel panel = ChoiceLevelPanel.instance;
        for (int i = 0; i < panel.PageBtns.Length; i++)
        {
            panel.PageBtns[i].isTrue = false;
        }
        for (int i = 0; i < panel.endlessBtns.Length; i++)
        {
            panel.endlessBtns[i].isTrue = false;
        }
        for (int i = 0; i < panel.awardBtns.Length; i++)
        {
            panel.awardBtns[i].isTrue = false;
        }
        isTrue = true;
    }
}

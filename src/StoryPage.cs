/*
 * Pauses the game and plays a one-off story card for chapters 3, 6 and 9. A raw image fades in
 * while its text types out, then both fade away and the game is unpaused. Every tween runs on
 * unscaled time and the typewriter waits on real time, so all of it plays during the pause.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class StoryPage : MonoBehaviour {

    //遮罩的透明Image
    public Image BGImg;
    //停止位置
    public Vector3 stopPos;
    //时间
    public float time;
    public float doFadetime;
    public bool isClick;
    //第三章
    public RawImage story1;
    //第六章
    public RawImage story2;
    //第九章
    public RawImage story3;

    public Text storyText;
    //3个章节的图文对象
    public string[] storyStrs;
    string texts;

    void OnEnable()
    {
        TimeScale.SetPause(true);
        //传入相应的章节对应的文字
        //判断章节
        if(DataManager.Instance.curSelectChapterI == 3)
        {
            //rawimg和字体图片
            ShowStory(story1, storyStrs[0]);
        }
        else if(DataManager.Instance.curSelectChapterI == 6)
        {
            ShowStory(story2, storyStrs[1]);
        }
        else if(DataManager.Instance.curSelectChapterI == 9)
        {
            ShowStory(story3, storyStrs[2]);
        }
    }
    /// <summary>
    /// 显示图文介绍
    /// </summary>
    /// <param name="rw">rawimage对象</param>
    /// <param name="str">文字字符串</param>
    public void ShowStory(RawImage rw,string str)
    {
        rw.gameObject.SetActive(true);
        // The last story faded the text and hid the mask; both come back.
        BGImg.gameObject.SetActive(true);
        storyText.color = new Color(storyText.color.r, storyText.color.g, storyText.color.b, 1);
        ShowStoryText(str);
        // Timeline: a 3.5 s fade in, then the text and the image fade out together over another
        // 3.5 s. The typewriter runs alongside from the start.
        rw.DOFade(1, 3.5f).SetUpdate(true).OnComplete(delegate () {
            //字符开始消失
            storyText.DOFade(0, 3.5f).SetUpdate(true);
            //rawimg开始消失
            rw.DOFade(0, 3.5f).SetUpdate(true).OnComplete(delegate()
            {
                //目标消失
                rw.gameObject.SetActive(false);
                BGImg.gameObject.SetActive(false);
                TimeScale.SetPause(false);
            });
        });
    }
    /// <summary>
    /// 展示文字倒计时
    /// </summary>
    /// <param name="story"></param>
    public void ShowStoryText(string story)
    {
        StartCoroutine(WaitForTime(story));
    }
    /// <summary>
    /// 打印机,unscaleTime.无视游戏是否停止
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    IEnumerator  WaitForTime(string str)
    {
        texts = string.Empty;
        foreach (char letter in str.ToCharArray())
        {
            //拼接
            texts += letter;
            //显示字符串
            storyText.text = texts;
            float start = Time.realtimeSinceStartup;
            // Each character waits at least 0.015 s of real time and at least one frame, because
            // yield null resumes once per frame. At 60 fps a 100-character string takes about 100
            // frames.
            while (Time.realtimeSinceStartup < start + 0.015f)
            {
                yield return null;
            }
        }

    }


}

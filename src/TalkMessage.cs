/*
 * Shows a list of dialogue lines one at a time with a typewriter effect and advances on its own.
 * SetTalkString takes the lines from a TalkItem and starts the first one. Update counts TalkCD
 * down and calls NextTalk at zero; NextTalk can also be called directly to skip ahead. All timing
 * uses real, unscaled time, so the dialogue runs while Time.timeScale is 0. After the last line it
 * unpauses through TimeScale.SetPause(false) and hides itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Timers;
using System.Collections.Generic;
using DG.Tweening;

public class TalkMessage : MonoBehaviour {
    public Text talkMes;//文字对象

    public float TalkCD;
    public bool isStart;
    public float curTalkCD;
    public string[] curtalks;
    public int talkIndex;
    public GameObject arrows;//三角形
    string texts; //最终效果,会把给的字符串一个一个赋给text   
    void Start()
    {
        // SetUpdate(true) makes the bouncing arrow tween ignore timeScale as well.
        arrows.transform.DOLocalMoveY(-20f, 0.2f).SetEase(Ease.InCirc).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
    }

    public void SetTalkString(TalkItem talkItem)
    {
        // The item's array must hold at least one line, since index 0 is read at once.
        curtalks = talkItem.tasks;
        isStart = true;
        curTalkCD = TalkCD;
        talkIndex = 0;
        gameObject.SetActive(true);
        StartCoroutine(WaitFoeTime(curtalks[talkIndex]));
    }

    private void Update()
    {
        if (isStart)
        {
            curTalkCD -= Time.unscaledDeltaTime;
        }
        // After the last line NextTalk resets curTalkCD to TalkCD, so this stops firing once
        // isStart is false.
        if (curTalkCD<=0)
        {
            NextTalk();

        }
    }
    public void Showtalk()
    {
        if (curtalks == null)
        {
            return;
        }
        string str = curtalks[talkIndex];
        StartCoroutine(WaitFoeTime(str));
    }

    /// <summary>
    /// 等待时间显示完字体，携程延时操作
    /// </summary>
    /// <returns>The for time.</returns>
    /// <param name="str">String.</param>
    IEnumerator WaitFoeTime(string str)
    {
        texts = string.Empty;
        foreach (char letter in str.ToCharArray()) {   
            //逐个赋值字符   
            texts += letter;           
            talkMes.text = texts;
            float start = Time.realtimeSinceStartup;
            //等待0.05秒后再继续循环   
            while (Time.realtimeSinceStartup < start + 0.05f)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// 下一句
    /// </summary>
    public void NextTalk()
    {
        // Stops the current line's typing coroutine so it cannot keep writing over the next line.
        StopAllCoroutines();
        curTalkCD = TalkCD;
        talkIndex += 1;
        if (talkIndex >= curtalks.Length)
        {
            TimeScale.SetPause(false);
            isStart = false;
            talkIndex = 0;
            gameObject.SetActive(false);
            return;
        }
        Showtalk();
    }



}

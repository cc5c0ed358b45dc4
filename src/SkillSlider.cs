/*
 * Fills a skill gauge image from two sources: a time share that grows by addPath once per second
 * of scaled game time, and a kill share held in the public addKillEnemyFuryPath. The fill is their
 * sum divided by totalFuryPath. Once the image is full, time accrual stops until SetInit restarts
 * the gauge.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillSlider : MonoBehaviour {
    public static SkillSlider instance;
    public Image skillSliderImg;

    public float totalFuryPath;   //满格总路程
    public float addPath;         //每次添加值   1格=addpath
    public float curFuryPath;     //当前格路程
    public float addKillEnemyFuryPath;  //杀死敌人造成的路程
    public float addTimeFuryPath;     //随时间造成的路程
    public float curLife;             //当前时间
    private bool isStart;
	// Use this for initialization
	void Start () {
        isStart = true;
        curLife = 1;
        instance = this;
        curFuryPath = 0;
        addKillEnemyFuryPath = 0;
        addTimeFuryPath = 0;
        skillSliderImg.fillAmount = 0;
	}
	
	// Update is called once per frame
	void Update () {
        if (isStart)
        {
            if (Time.timeScale == 1)
            {
                // Time.deltaTime follows Time.timeScale, so the countdown halts while the game is
                // paused. Example: addPath 2 and totalFuryPath 20 fill the bar in about ten
                // seconds with no kills.
                curLife -= Time.deltaTime;
            }
            else
            {
                curLife -= Time.deltaTime;
            }
            if (curLife < 0)
            {
                curLife = 1;
                addTimeFuryPath += addPath;
            }
            SetFurySlider();
        }
        // Checked every frame even after isStart turns false; kill share added while stopped is
        // not shown until SetFurySlider runs again.
        if (skillSliderImg.fillAmount >= 1)
        {
            if (DataManager.Instance.curSelectChapterI == 1 && GamePanel.instance.isNeedGuide)
            {
                GamePanel.instance.ShowGuide(TeachEnum.放技能);
            }
            isStart = false;
        }
	}

    //更新进度条
    public void SetFurySlider()
    {
        curFuryPath = addKillEnemyFuryPath + addTimeFuryPath;
        skillSliderImg.fillAmount = curFuryPath / totalFuryPath;
    }

    public void SetInit()
    {
        // The reset is deferred through MyTool.SetCoroutine with the argument 5; until it runs,
        // the gauge keeps its current fill.
        MyTool.SetCoroutine(this,()=> {
            isStart = true;
            curFuryPath = 0;
            addKillEnemyFuryPath = 0;
            addTimeFuryPath = 0;
            skillSliderImg.fillAmount = 0;
        }
        , 5);
    }
}

/*
 * Tracks progress counters for tasks and marks tasks finished. Each public threshold pairs with a
 * NonSerialized public counter. The counters live in PlayerPrefs and are loaded and written back
 * in Start. Every frame, SetFinishTasks walks DataManager.Instance.choiseTasks and reads the task
 * kind from the TaskIt on each task object. It sets isFinishi when the matching counter has
 * reached its threshold and the award has not been taken.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;


public class TaskManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it is null until this component has started.
    /// </summary>
    public static TaskManager instence;
    /// <summary>
    /// 爆头数量
    /// </summary>
    public int headKillNum;
    /// <summary>
    /// Counterpart of headKillNum; NonSerialized keeps it out of scene data, so it starts at 0 and
    /// takes its value from the "cerHeadKillNum" key in SetLoadTaskDate.
    /// </summary>
    [System.NonSerialized]
    public int cerHeadKillNum;
    /// <summary>
    /// 打中手的数量
    /// </summary>
    public int shotArmsNum;
    [System.NonSerialized]
    public int curShotArmsNum;
    /// <summary>
    /// 打中脚的数量
    /// </summary>
    public int shotLegsNum;
    [System.NonSerialized]
    public int curShotLegsNum;
    /// <summary>
    /// 下毒的数量
    /// </summary>
    public int shotVenomNum;
    [System.NonSerialized]
    public int curShotVenomNum;
    /// <summary>
    /// 获得钻石
    /// </summary>
    public int getDiamondNum;
    [System.NonSerialized]
    public int curGetDiamondNum;
    /// <summary>
    /// 回血关卡次数
    /// </summary>
    public int addBloodPassNum;
    /// <summary>
    /// Compared against addBloodPassNum under the FullBloodPassNum task kind.
    /// </summary>
    [System.NonSerialized]
    public int curFullBloodPassNum;
    /// <summary>
    /// 击杀远距离敌人
    /// </summary>
    public int killFarEnemyNum;
    /// <summary>
    /// Checked under the KillNomoreEnemyNum task kind and stored under the "curKillNomoreEnemyNum"
    /// key.
    /// </summary>
    [System.NonSerialized]
    public int curKillFarEnemyNum;
    /// <summary>
    /// 击杀大兵敌人
    /// </summary>
    public int killBigEnemyNum;
    [System.NonSerialized]
    public int curKillBigEnemyNum;
    /// <summary>
    /// 击杀爬墙敌人
    /// </summary>
    public int killCrawEnemylNum;
    [System.NonSerialized]
    public int curKillCrawEnemylNum;
    /// <summary>
    /// 击中油桶
    /// </summary>
    public int shotOildrumNum;
    [System.NonSerialized]
    public int curShotOildrumNum;
    /// <summary>
    /// 击中宝箱
    /// </summary>
    public int shotBoxNum;
    /// <summary>
    /// Checked under the ShotPigNum task kind and stored under the "curShotPigNum" key.
    /// </summary>
    [System.NonSerialized]
    public int curShotBoxNum;
    /// <summary>
    /// 解救人质
    /// </summary>
    public int saveHostageNum;
    [System.NonSerialized]
    public int curSaveHostageNum;
    /// <summary>
    /// 使用喷火次数
    /// </summary>
    public int useSkillNum;
    [System.NonSerialized]
    public int curUseSkillNum;
   /// <summary>
   /// 升级配件次数
   /// </summary>
    public int upgradeGunNum;
    [System.NonSerialized]
    public int curUpgradeGunNum;
    /// <summary>
    /// 通过运气关卡次数
    /// </summary>
    public int finishLuckAwardNum;
    [System.NonSerialized]
    public int curFinishLuckAwardNum;
    /// <summary>
    /// 观看视频次数
    /// </summary>
    public int watchVideoNum;
    [System.NonSerialized]
    public int curWatchVideoNum;
    /// <summary>
    /// 通关无尽模式卡星 星联次数
    /// </summary>
    public int finishAwardLevelNum;
    [System.NonSerialized]
    public int curFinishAwardLevelNum;
    /// <summary>
    /// 领取次数
    /// </summary>
    public int getOnlineAwardNum;
    [System.NonSerialized]
    public int curGetOnlineAwardNum;
    public GameObject[] gunsImg;
    public GameObject[] gold;
    public GameObject[] diamond;
    public GameObject creatObj;
    public TaskIt[] tasks;
    public List<GameObject> finishTasks;
    public TaskAwrdType taskAwatdType;

    public List<GameObject> tastList;

    public bool isStart;
    /// <summary>
    /// Called from Update each frame; it only sets flags and saves nothing.
    /// </summary>
    public void SetFinishTasks()
    {
        // A null taskObj ends the whole scan for this frame, so entries after it are not checked.
        for (int i = 0; i < DataManager.Instance.choiseTasks.Count; i++)
        {
            if (DataManager.Instance.choiseTasks[i].taskObj == null)
            {
                return;
            }
            // GetComponent runs for each task on every frame; the TaskIt's taskAwatdType picks
            // which counter and threshold are compared.
            switch (DataManager.Instance.choiseTasks[i].taskObj.GetComponent<TaskIt>().taskAwatdType)
            {
                case TaskAwrdType.FinishAwardLevelNum:
                    // Reaching the threshold is enough: with finishAwardLevelNum 3, a count of 3
                    // or more marks the task, and a threshold of 0 marks it at once. Every case
                    // follows this pattern; isFinishi is only ever set to true here, and tasks
                    // whose award was taken are left as they are.
                    if (curFinishAwardLevelNum >= finishAwardLevelNum && !DataManager.Instance.choiseTasks[i].isGetAward)
                    {
                        DataManager.Instance.choiseTasks[i].isFinishi = true;
                    }

                    break;
                case TaskAwrdType.FinishLuckAwardNum:
                    if (curFinishLuckAwardNum >= finishLuckAwardNum && !DataManager.Instance.choiseTasks[i].isGetAward)
                    {
                        DataManager.Instance.choiseTasks[i].isFinishi = true;
                    }

                    break;
                case TaskAwrdType.FullBloodPassNum:
                    if (curFullBloodPassNum >= addBloodPassNum && !DataManager.Instance.choiseTasks[i].isGetAward)
                    {
                        DataManager.Instance.choiseTasks[i].isFinishi = true;
                    }

                    break;
                case TaskAwrdType.GetDiamondNum:
                    if (curGetDiamondNum >= getDiamondNum && !DataManager.Instance.choiseTasks[i].isGetAward)
                    {
                        DataManager.Instance.choiseTasks[i].isFinishi = true;
                    }

                    break;
                case TaskAwrdType.GetOnlineAwardNum:
                    if (curGetOnlineAwardNum >= getOnlineAwardNum && !DataManager.Instance.choiseTasks[i].isGetAward)
                    {
                        DataManager.Instance.choiseTasks[i].isFinishi = true;
                    }

                    break;
                case TaskAwrdType.HeadKillNum:
                    if (cerHeadKillNum >= headKillNum && !DataManager.Instance.choiseTasks[i].isGetAward)
                    {
                        DataManager.Instance.choiseTasks[i].isFinishi = true;
                    }

                    break;
                case TaskAwrdType.KillBigEnemyNum:
                    if (curKillBigEnemyNum >= killBigEnemyNum && !DataManager.Instance.choiseTasks[i].isGetAward)
                    {
                        DataManager.Instance.choiseTasks[i].isFinishi = true;
                    }

                    break;
                case TaskAwrdType.KillCrawEnemylNum:
                    if (curKillCrawEnemylNum >= killCrawEnemylNum && !DataManager.Instance.choiseTasks[i].isGetAward)
                    {
                        DataManager.Instance.choiseTasks[i].isFinishi = true;
                    }

                    break;
                case TaskAwrdType.KillNomoreEnemyNum:
                    if (curKillFarEnemyNum >= killFarEnemyNum && !DataManager.Instance.choiseTasks[i].isGetAward)
                    {
                        DataManager.Instance.choiseTasks[i].isFinishi = true;
                    }

                    break;
                case TaskAwrdType.SaveHostageNum:
                    if (curSaveHostageNum >= saveHostageNum && !DataManager.Instance.choiseTasks[i].isGetAward)
                    {
                        DataManager.Instance.choiseTasks[i].isFinishi = true;
                    }

                    break;
                case TaskAwrdType.ShotArmsNum:
                    if (curShotArmsNum >= shotArmsNum && !DataManager.Instance.choiseTasks[i].isGetAward)
                    {
                        DataManager.Instance.choiseTasks[i].isFinishi = true;
                    }

                    break;
                case TaskAwrdType.ShotLegsNum:
                    if (curShotLegsNum >= shotLegsNum && !DataManager.Instance.choiseTasks[i].isGetAward)
                    {
                        DataManager.Instance.choiseTasks[i].isFinishi = true;
                    }

                    break;
                case TaskAwrdType.ShotOildrumNum:
                    if (curShotOildrumNum >= shotOildrumNum && !DataManager.Instance.choiseTasks[i].isGetAward)
                    {
                        DataManager.Instance.choiseTasks[i].isFinishi = true;
                    }

                    break;
                case TaskAwrdType.ShotPigNum:
                    if (curShotBoxNum >= shotBoxNum && !DataManager.Instance.choiseTasks[i].isGetAward)
                    {
                        DataManager.Instance.choiseTasks[i].isFinishi = true;
                    }

                    break;
                case TaskAwrdType.ShotVenomNum:
                    if (curShotVenomNum >= shotVenomNum && !DataManager.Instance.choiseTasks[i].isGetAward)
                    {
                        DataManager.Instance.choiseTasks[i].isFinishi = true;
                    }

                    break;
                case TaskAwrdType.UpgradeGunNum:
                    if (curUpgradeGunNum >= upgradeGunNum && !DataManager.Instance.choiseTasks[i].isGetAward)
                    {
                        DataManager.Instance.choiseTasks[i].isFinishi = true;
                    }

                    break;
                case TaskAwrdType.UseSkillNum:
                    if (curUseSkillNum >= useSkillNum && !DataManager.Instance.choiseTasks[i].isGetAward)
                    {
                        DataManager.Instance.choiseTasks[i].isFinishi = true;
                    }

                    break;
                case TaskAwrdType.WatchVideoNum:
                    if (curWatchVideoNum >= watchVideoNum && !DataManager.Instance.choiseTasks[i].isGetAward)
                    {
                        DataManager.Instance.choiseTasks[i].isFinishi = true;
                    }
                    break;
            }
        }
    }
    void Start()
    {
        instence=this;
        // Load must come first, or the save would overwrite the stored counts with the zeros the
        // NonSerialized fields start with. The save right after writes back what was loaded and
        // creates any missing keys.
        SetLoadTaskDate();
        SetSaveTaskDate();
    }

    private void Update()
    {
        SetFinishTasks();
    }


    /// <summary>
    /// Writes each counter to PlayerPrefs without calling PlayerPrefs.Save, so the write to disk is
    /// left to Unity's own saving or to other code.
    /// </summary>
    public void SetSaveTaskDate()
    {
        // Two keys differ from their fields' names ("curKillNomoreEnemyNum" and "curShotPigNum").
        // Keys must stay identical across save, clear and load, or saved progress is read back as
        // 0.
        PlayerPrefs.SetInt("cerHeadKillNum", cerHeadKillNum);
        PlayerPrefs.SetInt("curShotArmsNum", curShotArmsNum);
        PlayerPrefs.SetInt("curShotLegsNum", curShotLegsNum);
        PlayerPrefs.SetInt("curShotVenomNum", curShotVenomNum);
        PlayerPrefs.SetInt("curGetDiamondNum", curGetDiamondNum);
        PlayerPrefs.SetInt("curFullBloodPassNum", curFullBloodPassNum);
        PlayerPrefs.SetInt("curKillNomoreEnemyNum", curKillFarEnemyNum);
        PlayerPrefs.SetInt("curKillBigEnemyNum", curKillBigEnemyNum);
        PlayerPrefs.SetInt("curKillCrawEnemylNum", curKillCrawEnemylNum);
        PlayerPrefs.SetInt("curShotOildrumNum", curShotOildrumNum);
        PlayerPrefs.SetInt("curShotPigNum", curShotBoxNum);
        PlayerPrefs.SetInt("curSaveHostageNum", curSaveHostageNum);
        PlayerPrefs.SetInt("curUseSkillNum", curUseSkillNum);
        PlayerPrefs.SetInt("curUpgradeGunNum", curUpgradeGunNum);
        PlayerPrefs.SetInt("curFinishLuckAwardNum", curFinishLuckAwardNum);
        PlayerPrefs.SetInt("curWatchVideoNum", curWatchVideoNum);
        PlayerPrefs.SetInt("curFinishAwardLevelNum", curFinishAwardLevelNum);
        PlayerPrefs.SetInt("curGetOnlineAwardNum", curGetOnlineAwardNum);
    }
    /// <summary>
    /// Zeroes only the stored values. The in-memory counters keep theirs until SetLoadTaskDate
    /// reads the zeros back, and a SetSaveTaskDate before that writes the old counts again.
    /// </summary>
    public void SetClearTaskDate()
    {
        PlayerPrefs.SetInt("cerHeadKillNum",0);
        PlayerPrefs.SetInt("curShotArmsNum",0);
        PlayerPrefs.SetInt("curShotLegsNum", 0);
        PlayerPrefs.SetInt("curShotVenomNum", 0);
        PlayerPrefs.SetInt("curGetDiamondNum", 0);
        PlayerPrefs.SetInt("curFullBloodPassNum", 0);
        PlayerPrefs.SetInt("curKillNomoreEnemyNum", 0);
        PlayerPrefs.SetInt("curKillBigEnemyNum", 0);
        PlayerPrefs.SetInt("curKillCrawEnemylNum", 0);
        PlayerPrefs.SetInt("curShotOildrumNum", 0);
        PlayerPrefs.SetInt("curShotPigNum", 0);
        PlayerPrefs.SetInt("curSaveHostageNum", 0);
        PlayerPrefs.SetInt("curUseSkillNum", 0);
        PlayerPrefs.SetInt("curUpgradeGunNum", 0);
        PlayerPrefs.SetInt("curFinishLuckAwardNum", 0);
        PlayerPrefs.SetInt("curWatchVideoNum", 0);
        PlayerPrefs.SetInt("curFinishAwardLevelNum", 0);
        PlayerPrefs.SetInt("curGetOnlineAwardNum", 0);
    }

    public void SetLoadTaskDate()
    {
        // GetInt's default of 0 covers keys that were never written.
        cerHeadKillNum = PlayerPrefs.GetInt("cerHeadKillNum",0);
        curShotArmsNum = PlayerPrefs.GetInt("curShotArmsNum",0);
        curShotLegsNum = PlayerPrefs.GetInt("curShotLegsNum", 0);
        curShotVenomNum = PlayerPrefs.GetInt("curShotVenomNum", 0);
        curGetDiamondNum = PlayerPrefs.GetInt("curGetDiamondNum", 0);
        curFullBloodPassNum = PlayerPrefs.GetInt("curFullBloodPassNum", 0);
        curKillFarEnemyNum = PlayerPrefs.GetInt("curKillNomoreEnemyNum", 0);
        curKillBigEnemyNum = PlayerPrefs.GetInt("curKillBigEnemyNum", 0);
        curKillCrawEnemylNum = PlayerPrefs.GetInt("curKillCrawEnemylNum", 0);
        curShotOildrumNum = PlayerPrefs.GetInt("curShotOildrumNum", 0);
        curShotBoxNum = PlayerPrefs.GetInt("curShotPigNum", 0);
        curSaveHostageNum = PlayerPrefs.GetInt("curSaveHostageNum", 0);
        curUseSkillNum = PlayerPrefs.GetInt("curUseSkillNum", 0);
        curUpgradeGunNum = PlayerPrefs.GetInt("curUpgradeGunNum", 0);
        curFinishLuckAwardNum = PlayerPrefs.GetInt("curFinishLuckAwardNum", 0);
        curWatchVideoNum = PlayerPrefs.GetInt("curWatchVideoNum", 0);
        curFinishAwardLevelNum = PlayerPrefs.GetInt("curFinishAwardLevelNum", 0);
        curGetOnlineAwardNum = PlayerPrefs.GetInt("curGetOnlineAwardNum", 0);
    }
    /// <summary>
    /// Instantiates a copy of beObj under tf and returns it. SetParent keeps the world transform by
    /// default, so the local scale is reset to one afterwards; position and rotation are left as
    /// SetParent sets them.
    /// </summary>
    public GameObject CrateGunImage(GameObject beObj,Transform tf)
    {
        GameObject  go = Instantiate(beObj);

        go.transform.SetParent(tf);
    go.transform.localScale=Vector3.one;

        return go;
    }
}

/*
 * Runs the daily sign-in panel. On start it compares the current time, in ticks, with the last
 * sign-in time held by DataManager and greys out the slots already claimed. If at least one whole
 * day has passed, it claims the next slot. The PlayerPrefs value "Days" is both the number of
 * slots already claimed and the zero-based index of the slot being claimed now, so SignIn must run
 * before that value is incremented. SignIn sets the pending award on DataManager, opens the award
 * page, slides the reward strip and saves; Start then stores the new count and sign-in time.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class SignInEvent : MonoBehaviour
{

    public GameObject[] shadows;//灰色图标
    public GameObject[] lights;//彩色背景
    public GameObject SinginAwards;
    private int days;//表示签到的第几天
    private string nowSignTime;//表示玩家当前签到的时间，类型是string
    private long nowSignTimeNum;//表示玩家当前签到的时间，类型是long
    private string lastSignTime;//上一次签到的时间
    private long lastSignTimeNum;//上次签到的时间long类型
    private long elapsedDays;//天数
    public Texture gunSkin1;
    public Texture gunSkin2;
    public Texture gun3;
    void Start()
    {
        // DateTime.Now is local time; its Ticks, written as a string, is also the value stored
        // below as the next last sign-in time.
        DateTime nowSignDateTime = DateTime.Now;
        nowSignTimeNum = nowSignDateTime.Ticks;
        nowSignTime = nowSignDateTime.Ticks.ToString();
        lastSignTime = DataManager.Instance.lastSignTime;
        // long.Parse throws if the stored string is not a whole number, so DataManager's
        // lastSignTime must already hold a tick count before Start runs.
        lastSignTimeNum = long.Parse(lastSignTime);
        // Whole days elapsed, truncated toward zero; 23 hours gives 0 and 47 hours gives 1.
        elapsedDays = (nowSignTimeNum - lastSignTimeNum) / TimeSpan.TicksPerDay;
        // If the clock is set back, elapsedDays becomes negative, and nothing can be claimed until
        // a full day past the stored time.
        if (elapsedDays >= 1)
        {
            // GetInt returns 0 when the key has never been set, so a new player starts at slot 0.
            // Example: Days = 2 greys slots 0 and 1, SignIn then claims slot 2 (the gun), and 3 is
            // saved.
            days = PlayerPrefs.GetInt("Days");
            // After the seventh claim days passes the slots; every slot is then greyed.
            for (int i = 0; i < days && i < shadows.Length; i++)
            {
                shadows[i].SetActive(true);
                lights[i].SetActive(false);
            }
            //可以签到
            SignIn();
            // The pre-increment writes the new count, so the next claim moves on to the following
            // slot; SignIn has already read the old value as the slot index.
            PlayerPrefs.SetInt("Days", ++days);
            // The new time is kept in DataManager and persisted through SetLastSignTime, so the
            // next start measures a full day from this claim.
            DataManager.Instance.lastSignTime = nowSignTime;
            DataManager.Instance.SetLastSignTime();

        }
        else
        {
            Debug.Log("时间没到，还不能签到");
            // Same greying as the claim branch, without awarding anything or changing the stored
            // count.
            days = PlayerPrefs.GetInt("Days");
            for (int i = 0; i < days && i < shadows.Length; i++)
            {
                shadows[i].SetActive(true);
                lights[i].SetActive(false);
            }

        }

    }


    /// <summary>
    /// 签到
    /// </summary>
    public void SignIn()
    {
        // days is the zero-based slot being claimed. Cases 0 to 6 index shadows and lights
        // directly by it, so both arrays need at least seven entries; each case sets awardtype,
        // gunsp and awardNum, opens the award page and records that page in uiPanels.
        switch (days)
        {
            case 0:
                shadows[days].SetActive(true);
                lights[days].SetActive(false);
                DataManager.Instance.awardtype = AwardType.WatchVideoGetGold;
                DataManager.Instance.gunsp = 4;
                DataManager.Instance.awardNum = 50;
                UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                break;
            case 1:
                shadows[days].SetActive(true);
                lights[days].SetActive(false);
                DataManager.Instance.awardtype = AwardType.WatchVideoGetDiamond;
                DataManager.Instance.gunsp = 1;
                DataManager.Instance.awardNum = 10;
                UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                // The tween is relative to the strip's current local position and lasts 0.5 s;
                // from day index 1 the offsets are 100, 500, 900, 1300, 1700 and 2100, growing by
                // 400 per day after the second.
                SinginAwards.transform.DOLocalMove(new Vector3(SinginAwards.transform.localPosition.x-100,
                    SinginAwards.transform.localPosition.y, SinginAwards.transform.localPosition.z), 0.5f);
                break;
            case 2:
                shadows[days].SetActive(true);
                lights[days].SetActive(false);
                DataManager.Instance.awardtype = AwardType.GetGun;
                
                // Marks every owned-gun entry whose gunId is 1 as owned; this case leaves awardNum
                // unchanged.
                for (int i = 0; i < DataManager.Instance._savePlayers.haveGuns.Length; i++)
                {
                    if (DataManager.Instance._savePlayers.haveGuns[i].gunId == 1)
                    {
                        DataManager.Instance._savePlayers.haveGuns[i].isHave = true;
                    }
                }
                DataManager.Instance.gunsp = 14;
                    UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                SinginAwards.transform.DOLocalMove(new Vector3(SinginAwards.transform.localPosition.x - 500,
                    SinginAwards.transform.localPosition.y, SinginAwards.transform.localPosition.z), 0.5f);

                break;
            case 3:
                shadows[days].SetActive(true);
                lights[days].SetActive(false);
                DataManager.Instance.awardtype = AwardType.WatchVideoGetGold;
                DataManager.Instance.gunsp = 4;
                DataManager.Instance.awardNum = 200;
                UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                SinginAwards.transform.DOLocalMove(new Vector3(SinginAwards.transform.localPosition.x - 900,
                    SinginAwards.transform.localPosition.y, SinginAwards.transform.localPosition.z), 0.5f);
                break;
            case 4:
                shadows[days].SetActive(true);
                lights[days].SetActive(false);
                DataManager.Instance.awardtype = AwardType.WatchVideoGetDiamond;
                DataManager.Instance.gunsp = 1;
                DataManager.Instance.awardNum = 50;
                UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                SinginAwards.transform.DOLocalMove(new Vector3(SinginAwards.transform.localPosition.x - 1300,
                    SinginAwards.transform.localPosition.y, SinginAwards.transform.localPosition.z), 0.5f);
                break;
            case 5:
                shadows[days].SetActive(true);
                lights[days].SetActive(false);
                DataManager.Instance.awardtype = AwardType.WatchVideoGetGold;
                DataManager.Instance.gunsp = 4;
                DataManager.Instance.awardNum = 300;
                UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                SinginAwards.transform.DOLocalMove(new Vector3(SinginAwards.transform.localPosition.x - 1700,
                    SinginAwards.transform.localPosition.y, SinginAwards.transform.localPosition.z), 0.5f);
                break;
            case 6:
                shadows[days].SetActive(true);
                lights[days].SetActive(false);
                DataManager.Instance.awardtype = AwardType.WatchVideoGetDiamond;
                DataManager.Instance.gunsp = 1;
                DataManager.Instance.awardNum = 100;
                UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                SinginAwards.transform.DOLocalMove(new Vector3(SinginAwards.transform.localPosition.x - 2100,
                    SinginAwards.transform.localPosition.y, SinginAwards.transform.localPosition.z), 0.5f);
                // Only the seventh slot sets isShowSevenSign, to 2.
                DataManager.Instance.isShowSevenSign = 2;
                break;
            // From the eighth claim on no award is set and no panel opens; only the strip moves,
            // 2500 to the left.
            default:
                SinginAwards.transform.DOLocalMove(new Vector3(SinginAwards.transform.localPosition.x-2500,
                    SinginAwards.transform.localPosition.y,SinginAwards.transform.localPosition.z),0.5f);
                break;
                
        }
        // Called for every value of days, including the default, and before Start writes the new
        // day count.
        DataManager.Instance.SetSaveData();

    }
    public class Awards
    {
        public int awardId;//物品id
    }

}

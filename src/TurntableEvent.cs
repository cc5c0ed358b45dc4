using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The lucky wheel, on the wheel object of the TurntablePanel. A free, diamond or video spin turns
/// it to a random prize and hands that to the award page; the panel can't be left, nor spun again,
/// from the start of a spin until the award page is closed.
/// </summary>
public class TurntableEvent : MonoBehaviour
{
    public static TurntableEvent self;
    public bool spinning;
    public bool isCanExit;

    // Prizes clockwise from the pointer, one equal slot each; sp is the award page's icon (4 gold, 1 diamonds, 0 EXP).
    private static readonly AwardType[] prizeTypes = { AwardType.WatchVideoGetGold, AwardType.WatchVideoGetDiamond, AwardType.AwardEXP, AwardType.WatchVideoGetGold, AwardType.None, AwardType.WatchVideoGetDiamond, AwardType.AwardEXP, AwardType.WatchVideoGetGold };
    private static readonly int[] prizeNums = { 200, 5, 50, 500, 0, 10, 100, 1000 };
    private static readonly int[] prizeSps = { 4, 1, 0, 4, 0, 1, 0, 4 };
    private const float spinTime = 4f;
    private const int spinRounds = 5;

    void Awake()
    {
        self = this;
        isCanExit = true;
    }

    /// <summary>
    /// Free spin: getAawardCount of them (3), the next one 5 minutes after the last; once used up
    /// they come back a day later (DataManager.ShowResidueTime sets the red point by that rule).
    /// </summary>
    public void ClickStartTurntable()
    {
        DataManager.Instance.ShowResidueTime();
        if (spinning || !DataManager.Instance.isShowTurnTableRedPoint)
        {
            return;
        }
        if (DataManager.Instance.getAawardCount <= 0)
        {
            DataManager.Instance.getAawardCount = 3;
        }
        DataManager.Instance.getAawardCount--;
        PlayerPrefs.SetString("lastAwardTime", DateTime.Now.Ticks.ToString());
        DataManager.Instance.SetSaveData();
        StartCoroutine(Spin());
    }

    /// <summary>
    /// Spin for the panel's payDiamond (TurntablePanel.SetDiamondGet has checked the balance).
    /// </summary>
    public void PayDiamondStartTurntable()
    {
        if (spinning)
        {
            return;
        }
        DataManager.Instance.diamondNum -= FindObjectOfType<TurntablePanel>().payDiamond;
        StartCoroutine(Spin());
    }

    /// <summary>
    /// Spin after a watched video (the panel shows the ad); uses one of the day's video spins.
    /// </summary>
    public void WatchVideoStartTurntable()
    {
        if (spinning)
        {
            return;
        }
        DataManager.Instance.watchVideoTurnTableNum--;
        StartCoroutine(Spin());
    }

    /// <summary>
    /// Called by the award page when it closes after a wheel prize: the panel may be left again.
    /// </summary>
    public void ClickExitAwardPage()
    {
        isCanExit = true;
    }

    private IEnumerator Spin()
    {
        spinning = true;
        isCanExit = false;
        int index = UnityEngine.Random.Range(0, prizeTypes.Length);
        // Turns clockwise several rounds and eases out so the prize's slot stops under the pointer.
        float start = transform.localEulerAngles.z;
        float rest = (start - index * 360f / prizeTypes.Length) % 360f;
        float angle = spinRounds * 360f + (rest < 0 ? rest + 360f : rest);
        for (float t = 0; t < spinTime; t += Time.deltaTime)
        {
            float k = 1 - t / spinTime;
            transform.localEulerAngles = new Vector3(0, 0, start - angle * (1 - k * k * k));
            yield return null;
        }
        transform.localEulerAngles = new Vector3(0, 0, start - angle);
        spinning = false;
        DataManager.Instance.awardtype = prizeTypes[index];
        DataManager.Instance.awardNum = prizeNums[index];
        DataManager.Instance.gunsp = prizeSps[index];
        DataManager.Instance.lucky = true;
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.AwardPagePanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
    }
}

/*
 * Slides a reward offer onto the screen when enabled and hides it again after four seconds. When
 * an ad completes, it sets up a diamond award and opens the award page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class VideoAwardPage : MonoBehaviour {
    public Transform thisPage;
    public float movePos;
    public float moveTime;
    public Ease moveEase;
    private void OnEnable () {
        thisPage.DOLocalMoveY (movePos, moveTime).SetEase (moveEase).OnComplete (() => {
            // The four-second wait starts only after the slide-in completes. The page then slides
            // to local Y 322 and deactivates itself, so enabling it again repeats the cycle.
            StartCoroutine (ClossPage ());
        });
    }
    void Start () {

    }
    /// <summary>
    /// 观看广告获得奖励
    /// </summary>
    public void SetWatchVideoGetAward () {
        GMGSDK.ShowAdAndVideo (DataManager.Instance.ADPos, delegate (bool result, PushType adType, AdPlayResultCode code, int cdTime) {
            if (result)
            {//结果正常
                DataManager.Instance.awardtype = AwardType.WatchVideoGetDiamond;
                DataManager.Instance.gunsp = 1;
                DataManager.Instance.awardNum = 3;
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                TaskManager.instence.curWatchVideoNum ++;
            }
        });
    }
    IEnumerator ClossPage () {
        yield return new WaitForSeconds (4f);
        thisPage.DOLocalMoveY (322f, 0.5f).SetEase (moveEase).OnComplete (() => {
            gameObject.SetActive (false);
        });
    }
}

/*
 * Does the same job as the award button for the endless mode, with its own DataManager show flags,
 * the endless title and level ID 33. The click handler also clears isTrue in every button of all
 * three panel arrays. Unlike the award button, it makes no guide calls and sets no guide flag when
 * its one-time tip ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class ChoiceEndLessLevel : MonoBehaviour {

    public Button endlessBtn;
    public bool isUnlock = false;
    public bool isTrue = false;
    public GameObject lockImg;
    public GameObject trueImg;
    public GameObject newImg;
    /// <summary>
    /// The new marker appears once curSelectChapterI reaches this value, and the unlock tip prints
    /// it.
    /// </summary>
    public int limitLevelNewImg = 0;

    void Start() {
        EventTriggerListener.Get(endlessBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, this.OnButtonClick);
        SetInit();
    }

    void Update() {
        // Polling here lets the clearing loops in any button's click hide this marker on the next
        // frame.
        SetTrueImage();
    }

    void OnButtonClick(GameObject go, object _args, params object[] _params) {
        int args = _params.Length == 0 ? 0 : (int)_params[0];
        do {
            // Clicks from other objects passed to this handler are ignored.
            if (go == endlessBtn.gameObject) {
                ClickBtnEvent();
                break;
            }
        } while (false);
    }


    public void SetInit() {
        if (isUnlock) {
            lockImg.SetActive(false);
        } 
        else {
            lockImg.SetActive(true);
        }

        // For example, with a threshold of 4 the marker stays hidden in chapter 3 and shows from
        // chapter 4 on.
        if (DataManager.Instance.isShowNewEndlessLevelImg && DataManager.Instance.curSelectChapterI >= limitLevelNewImg) {
            newImg.SetActive(true);
            if (DataManager.Instance.endlessModelShowTipNum) {
                ChoiceLevelPanel.instance.newLevelModelTipPanel.SetActive(true);
                // Saving right after clearing the flag keeps the tip from showing again in a later
                // session.
                DataManager.Instance.endlessModelShowTipNum = false;
                DataManager.Instance.SetSaveData();
                // The tween uses unscaled time, and once it completes, a callback scheduled
                // through MyTool.SetCoroutine with 3 hides the shared panel.
                ChoiceLevelPanel.instance.newLevelModelTip.transform.DOLocalMoveY(14, 0.3f).SetEase(Ease.InQuart).SetUpdate(true)
                .OnComplete(() => {
                    MyTool.SetCoroutine(this, () => {
                        ChoiceLevelPanel.instance.newLevelModelTipPanel.SetActive(false);
                    }, 3);
                });
                // The shared tip panel gets the endless text and loses the award text.
                ChoiceLevelPanel.instance.AwardLevelModelTip.SetActive(false);
                ChoiceLevelPanel.instance.EndlessLevelModelTip.SetActive(true);
            }
        }
        else {
            newImg.SetActive(false);
        }
    }

    public void SetTrueImage() {
        if (isTrue) {
            trueImg.SetActive(true);
        }
        else {
            trueImg.SetActive(false);
        }
    }

    public void ClickBtnEvent() {
        if (isUnlock) {
            // Every button in the three arrays is deselected first, so only this one ends up
            // marked after isTrue is set.
            for (int i = 0; i < ChoiceLevelPanel.instance.PageBtns.Length; i++) {
                ChoiceLevelPanel.instance.PageBtns[i].isTrue = false;
            }
            for (int i = 0; i < ChoiceLevelPanel.instance.endlessBtns.Length; i++) {
                ChoiceLevelPanel.instance.endlessBtns[i].isTrue = false;
            }
            for (int i = 0; i < ChoiceLevelPanel.instance.awardBtns.Length; i++) {
                ChoiceLevelPanel.instance.awardBtns[i].isTrue = false;
            }
            isTrue = true;
            ChoiceLevelPanel.instance.SetEndlessTitle();
            ChoiceLevelPanel.instance.curLevelID = 33;
            ChoiceLevelPanel.instance.isClick = true;
        }
        else {
            // Resetting the position and reactivating the tip replays its slide from y 500 to y
            // 136 on each locked click.
            ChoiceLevelPanel.instance.unlockTip.transform.localPosition = new Vector3(0, 500, 0);
            if (ChoiceLevelPanel.instance.unlockTip.activeSelf) {
                ChoiceLevelPanel.instance.unlockTip.SetActive(false);
            }
            ChoiceLevelPanel.instance.unlockTip.SetActive(true);
            ChoiceLevelPanel.instance.unlockTip.transform.DOLocalMoveY(136, 0.5f);
            ChoiceLevelPanel.instance.unlockLevel.text = limitLevelNewImg.ToString() + "Level Get Into!";
        }
    }
}

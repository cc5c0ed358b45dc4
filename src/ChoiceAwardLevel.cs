/*
 * A level-select button for the award mode: on Start it hooks its click handler and sets its lock
 * and "new" markers from inspector flags and DataManager state, and every frame it mirrors isTrue
 * onto its selected marker. Clicking while unlocked clears isTrue on every button in the panel's
 * three arrays, then selects this one, updates the panel's title and level ID, and may close the
 * guide. Clicking while locked replays the unlock tip. SetInit also plays a one-time tip whose
 * flag is cleared and saved before the tween starts.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class ChoiceAwardLevel : MonoBehaviour {

    public Button awardBtn;
    public bool isUnlock = false;
    public bool isTrue = false;
    public GameObject lockImg;
    public GameObject trueImg;
    public GameObject newImg;
    /// <summary>
    /// Chapter threshold: the new marker needs curSelectChapterI at or above it, and the unlock tip
    /// text shows it.
    /// </summary>
    public int limitLevelNewImg = 0;

    void Start () {
        EventTriggerListener.Get(awardBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, this.OnButtonClick);
        SetInit();
    }
	
	void Update () {
        // Because this runs each frame, a button whose isTrue was cleared by another button's
        // click hides its marker on the next frame without being called directly.
        SetTrueImage();
    }

    void OnButtonClick(GameObject go, object _args, params object[] _params) {
        int args = _params.Length == 0 ? 0 : (int)_params[0];
        do {
            // Only a click whose source is awardBtn's object reaches ClickBtnEvent.
            if (go == awardBtn.gameObject) {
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

        // With limitLevelNewImg 3, chapter 2 hides the marker and chapter 3 shows it, provided the
        // show flag is also set.
        if (DataManager.Instance.isShowNewAwardLevelImg && DataManager.Instance.curSelectChapterI >= limitLevelNewImg) {
            newImg.SetActive(true);
            if (DataManager.Instance.awardModelShowTipNum) {
                // Cleared and saved before the animation, so the tip shows only once even if the
                // app closes mid-tween.
                DataManager.Instance.awardModelShowTipNum = false;
                DataManager.Instance.SetSaveData();
                ChoiceLevelPanel.instance.newLevelModelTipPanel.SetActive(true);
                // SetUpdate(true) runs the tween on unscaled time, so it still plays when
                // Time.timeScale is zero.
                ChoiceLevelPanel.instance.newLevelModelTip.transform.DOLocalMoveY(14, 0.3f).SetEase(Ease.InQuart).SetUpdate(true)
                .OnComplete(() => {
                    MyTool.SetCoroutine(this, () => {
                        DataManager.Instance.isShowAwardlevelGuird = true;
                        ChoiceLevelPanel.instance.newLevelModelTipPanel.SetActive(false);
                    },3);
                });
                // Both modes share newLevelModelTipPanel, so the award text is shown and the
                // endless text hidden.
                ChoiceLevelPanel.instance.AwardLevelModelTip.SetActive(true);
                ChoiceLevelPanel.instance.EndlessLevelModelTip.SetActive(false);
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
            // Clearing all three arrays, this button included, keeps one selection across the
            // panel before isTrue is set again below.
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
            ChoiceLevelPanel.instance.SetAwardTitle();
            ChoiceLevelPanel.instance.curLevelID = 32;
            ChoiceLevelPanel.instance.isClick = true;
            if (DataManager.Instance.isNeedGuide) {
                DataManager.Instance.isNext = true;
                DataManager.Instance.ClossGuide();
            }
        }
        else {
            // Moving the tip back to y 500 and toggling it off before on restarts the slide to y
            // 136 on each click, even if it was already visible.
            ChoiceLevelPanel.instance.unlockTip.transform.localPosition = new Vector3(0, 500, 0);
            if (ChoiceLevelPanel.instance.unlockTip.activeSelf) {
                ChoiceLevelPanel.instance.unlockTip.SetActive(false);
            }
            ChoiceLevelPanel.instance.unlockTip.SetActive(true);
            ChoiceLevelPanel.instance.unlockTip.transform.DOLocalMoveY(136, 0.5f);
            // The threshold is joined to a fixed suffix, for example 5 gives "5Level Get Into!".
            ChoiceLevelPanel.instance.unlockLevel.text = limitLevelNewImg.ToString() + "Level Get Into!";
        }
    }
}

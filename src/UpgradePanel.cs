/*
 * Shows the reward unlocked at the player's current level and routes the player to the gun store
 * or back. Start publishes the static instance, hooks both buttons to OnButtonClick and builds the
 * reward view. While the panel is enabled it sits in DataManager.uiPanels and its SetBack is
 * registered in UIManager.PanelAction. Both routing methods close the panel, drop it from
 * uiPanels, open the next panel and send a page log. Building the reward also applies currency
 * rewards and saves data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
public class UpgradePanel : MonoBehaviour {
    /// <summary>
    /// Assigned in Start, not Awake, so code that runs before this panel's first Start sees null.
    /// </summary>
    public static UpgradePanel instace;
    public Button backBtn;
    public Button goBtn;
    public Text tip;
    public Text Lv;
    public List<GameObject> gunImages;
    public Transform gride;
    /// <summary>
    /// Hold the last images made by ShowRoleLevelUnlockAwrd; they are appended to gunImages so that
    /// the next call can destroy them.
    /// </summary>
    GameObject rewardIcon, rewardIcon2;

    void Start () {
        instace = this;
        EventTriggerListener.Get (backBtn.gameObject).SetEventHandle (EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get (goBtn.gameObject).SetEventHandle (EnumTouchEventType.OnClick, OnButtonClick);
        ShowRoleLevelUnlockAwrd ();
    }

    /// <summary>
    /// 按钮触发事件回掉
    /// </summary>
    /// <param name="go"></param>
    /// <param name="_args"></param>
    /// <param name="_params"></param>
    void OnButtonClick (GameObject go, System.Object _args, params System.Object[] _params) {
        if (go == backBtn.gameObject) {
            SoundManager.self.SetPlayUIBtnSound (SoundManager.self.uiBtnAudioClip[2]);
            SetBack ();
        }
        if (go == goBtn.gameObject) {
            SoundManager.self.SetPlayUIBtnSound (SoundManager.self.uiBtnAudioClip[1]);
            SetGo ();
        }
    }
    private void OnDisable () {
        // Removes the delegate added in OnEnable. Delegate equality compares instance and method,
        // so the entry this panel added is the one removed.
        if (Singleton<UIManager>.mInstance.PanelAction.Count > 0) {
            Singleton<UIManager>.mInstance.PanelAction.Remove (SetBack);
        }
    }
    private void OnEnable () {
        // Pushes this panel onto the shared uiPanels list, which SetBack reads to find the panel
        // to return to.
        DataManager.Instance.uiPanels.Add (EnumUIType.UpdratePanel);
        Singleton<UIManager>.mInstance.PanelAction.Add (SetBack); //add委托
    }

    /// <summary>
    /// 确认升级
    /// </summary>
    public void SetGo () {
        // Set before OpenUI, so the flag is already true when the store panel opens.
        DataManager.Instance.UpgradeToGunStore = true;
        Singleton<UIManager>.mInstance.CloseUI (EnumUIType.UpdratePanel);
        // The store takes this panel's place in uiPanels: this panel is removed and the store is
        // appended.
        DataManager.Instance.uiPanels.Remove (EnumUIType.UpdratePanel);
        Singleton<UIManager>.mInstance.OpenUI (EnumUIType.GunStorePagePanel);
        DataManager.Instance.uiPanels.Add (EnumUIType.GunStorePagePanel);
        GMGSDK.SendPageLog (false, "UpdratePanel", "GunStorePagePanel", "next");
    }

    /// <summary>
    /// 返回上级页面
    /// </summary>
    public void SetBack () {
        Singleton<UIManager>.mInstance.CloseUI (EnumUIType.UpdratePanel);
        DataManager.Instance.uiPanels.Remove (EnumUIType.UpdratePanel);
        // Reopens whatever is now last in uiPanels, so another panel must remain below this one;
        // an empty list gives index -1, and the indexer throws ArgumentOutOfRangeException.
        // Example: [A, UpdratePanel] becomes [A], and A is opened.
        Singleton<UIManager>.mInstance.OpenUI (DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        GMGSDK.SendPageLog (false, "UpdratePanel", DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1].ToString (), "next");
    }
    /// <summary>
    /// 显示玩家解锁角色等级所获得奖励
    /// </summary>
    public void ShowRoleLevelUnlockAwrd () {
        // Destroys the images from the previous call before new ones are built; Destroy takes
        // effect at the end of the frame, but the list is emptied at once.
        if (gunImages != null) {
            for (int i = 0; i < gunImages.Count; i++) {
                Destroy (gunImages[i]);
            }
            gunImages.Clear ();
        }
        // The button is visible by default; only the currency cases below hide it.
        goBtn.gameObject.SetActive (true);
        // A level without a case here, such as 1 or any level above 15, leaves tip, selectGunid
        // and the reward fields unchanged and keeps the go button visible.
        switch (DataManager.Instance._savePlayers.level) {
            case 2:
                tip.text = "You Can Use!";
                // In the gun cases the selectGunid value and the gunsImg index are separate
                // numbers, such as id 9 with gunsImg[10] here, so both must be kept in step when a
                // reward is changed.
                DataManager.Instance.selectGunid = 9; //解锁配件枪 参数为回收枪支名称
                rewardIcon = TaskManager.instence.CrateGunImage (TaskManager.instence.gunsImg[10], gride);
                break;
            case 3:
                tip.text = "Congratulations on getting 100 Golds!";
                goBtn.gameObject.SetActive (false);
                rewardIcon = TaskManager.instence.CrateGunImage (TaskManager.instence.gold[0], gride);
                // Currency goes straight into DataManager and is saved below, on every call that
                // reaches this case.
                DataManager.Instance.goldNum += 100;
                break;
            case 4:
                tip.text = "Congratulations on getting 300 Golds!";
                goBtn.gameObject.SetActive (false);
                rewardIcon = TaskManager.instence.CrateGunImage (TaskManager.instence.gold[1], gride);
                DataManager.Instance.goldNum += 300;
                break;
            case 5:
                tip.text = "You Can Use!";
                DataManager.Instance.selectGunid = 2;
                rewardIcon = TaskManager.instence.CrateGunImage (TaskManager.instence.gunsImg[3], gride);
                break;
            case 6:
                tip.text = "Congratulations on getting 30 Diamonds!";
                goBtn.gameObject.SetActive (false);
                rewardIcon = TaskManager.instence.CrateGunImage (TaskManager.instence.diamond[0], gride);
                DataManager.Instance.diamondNum += 30;
                break;
            case 7:
                tip.text = "You Can Use!";
                DataManager.Instance.selectGunid = 14;
                rewardIcon = TaskManager.instence.CrateGunImage (TaskManager.instence.gunsImg[2], gride);
                break;
            case 8:
                tip.text = "You Can Use!";
                DataManager.Instance.selectGunid = 6;
                rewardIcon = TaskManager.instence.CrateGunImage (TaskManager.instence.gunsImg[14], gride);
                // The first image is overwritten in rewardIcon, so only the second is tracked in
                // gunImages. The first stays in the grid after the next clear.
                rewardIcon = TaskManager.instence.CrateGunImage (TaskManager.instence.gunsImg[6], gride);
                break;
            case 9:
                tip.text = "You Can Use!";
                DataManager.Instance.selectGunid = 4;
                rewardIcon = TaskManager.instence.CrateGunImage (TaskManager.instence.gunsImg[8], gride);
                break;
            case 10:
                DataManager.Instance.selectGunid = 13;
                tip.text = "You Can Use!";
                rewardIcon = TaskManager.instence.CrateGunImage (TaskManager.instence.gunsImg[4], gride);
                break;
            case 11:
                DataManager.Instance.selectGunid = 11;
                tip.text = "You Can Use!";
                rewardIcon = TaskManager.instence.CrateGunImage (TaskManager.instence.gunsImg[13], gride);
                break;
            case 12:
                DataManager.Instance.selectGunid = 3;
                tip.text = "You Can Use!";
                rewardIcon = TaskManager.instence.CrateGunImage (TaskManager.instence.gunsImg[0], gride);
                break;
            case 13:
                DataManager.Instance.selectGunid = 5;
                tip.text = "You Can Use!";
                rewardIcon = TaskManager.instence.CrateGunImage (TaskManager.instence.gunsImg[9], gride);
                break;
            case 14:
                DataManager.Instance.selectGunid = 8;
                tip.text = "You Can Use!";
                rewardIcon = TaskManager.instence.CrateGunImage (TaskManager.instence.gunsImg[5], gride);
                break;
            case 15:
                DataManager.Instance.selectGunid = 12;
                tip.text = "You Can Use!";
                rewardIcon = TaskManager.instence.CrateGunImage (TaskManager.instence.gunsImg[1], gride);
                // The only case that fills rewardIcon2. rewardIcon and rewardIcon2 are fields that are
                // never reset, so a later call can add the same stale object to gunImages again.
                rewardIcon2 = TaskManager.instence.CrateGunImage (TaskManager.instence.gunsImg[11], gride);
                break;
        }
        // The level label and the save run for every level, including levels that have no case.
        Lv.text = "Lv." + DataManager.Instance._savePlayers.level.ToString ();
        // Persists any gold, diamond or selectGunid change made in the switch.
        DataManager.Instance.SetSaveData ();
        if (rewardIcon != null) {
            gunImages.Add (rewardIcon);
        }
        if (rewardIcon2 != null) {
            gunImages.Add (rewardIcon2);
        }
    }
}

/*
 * Shows the daily task list and the player's experience bar, and raises the player's level as EXP
 * comes in. Start reads the EXP needed for the current level, draws the reward icons for that
 * level and builds the task list. It rolls a fresh set of tasks once more than a day has passed.
 * Each frame, Update slides the reward row back and forth, turns banked EXP into levels and
 * redraws the bar, all through the shared DataManager state. While enabled, the panel registers
 * SetBack with UIManager.PanelAction, so it can be closed from outside as well as by its back
 * button.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class TaskPanel : MonoBehaviour
{
    /// <summary>
    /// Set on every enable, so it points at whichever panel was enabled most recently.
    /// </summary>
    public static TaskPanel instance;
    public Button backBtn;
    public Image expSlider;
    public Text expText;

    public string lastTaskTime;
    /// <summary>
    /// Tick count of the latest daily reroll, kept as a string for DataManager.lastTaskTime and as
    /// a number here.
    /// </summary>
    private string nowSignTime;
    private long nowSignTimeNum;
    private System.Random ran = new System.Random();


    public float ep;

    public Transform tf;
    public List<GameObject> gunImages;
    public Transform gride;
    private GameObject rewardIcon;
    private GameObject rewardIcon2;
    /// <summary>
    /// Flags for the reward row's back-and-forth motion; because isright starts set, the first move
    /// goes right.
    /// </summary>
    private bool isleft = false;
    private bool isright = true;
    void Start()
    {
        // Empties TaskManager's task list before this panel builds its own items.
        TaskManager.instence.tastList.Clear();

        // EXP needed to leave the current level, looked up by the current player and level.
        ep = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers.level].ep;
        EventTriggerListener.Get(backBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

        ShowRoleLevelUnlockAwrd();
        SetDayTask();


    }

    private void SetDayTask()
    {
        // Rerolls only when DataManager reports more than a day since lastTaskTime; otherwise the
        // saved choiseTasks are shown as they are.
        if (DataManager.Instance.JudgeTimeIsMoreOneDay(DataManager.Instance.lastTaskTime))
        {
            TaskManager.instence.SetClearTaskDate();
            TaskManager.instence.SetLoadTaskDate();
            DataManager.Instance.choiseTasks.Clear();


            // Entries 13 and 14 of myTaskMess are always part of the day's set, and they are
            // recorded in taskIndex so the random picks skip them.
            DataManager.Instance.choiseTasks.Add(DataManager.Instance.myTaskMess[13]);
            DataManager.Instance.choiseTasks.Add(DataManager.Instance.myTaskMess[14]);
            DataManager.Instance.taskIndex.Add(13);
            DataManager.Instance.taskIndex.Add(14);
            // Adds eight more distinct tasks, for ten in total. The retry loop ends only when it
            // draws an index not yet in taskIndex, so myTaskMess must hold more entries than
            // taskIndex does.
            for (int i = 0; i < 8; i++)
            {

                int index = ran.Next(0, DataManager.Instance.myTaskMess.Count);
                while (DataManager.Instance.taskIndex.Contains(index))
                {
                    index = ran.Next(0, DataManager.Instance.myTaskMess.Count);
                }
                DataManager.Instance.taskIndex.Add(index);
                DataManager.Instance.choiseTasks.Add(DataManager.Instance.myTaskMess[index]);

            }



            // The reroll time is stored as DateTime ticks in string form, then saved and read back
            // through DataManager.
            System.DateTime now = System.DateTime.Now;
            nowSignTimeNum = now.Ticks;
            nowSignTime = now.Ticks.ToString();

            DataManager.Instance.lastTaskTime = nowSignTime;
            DataManager.Instance.SetLastTaskTime();
            DataManager.Instance.GetLastTaskTime();

            // Saves and reloads so the new task set is persisted before the items are built.
            DataManager.Instance.SetSaveData();
            DataManager.Instance.SetLoadData();
        }

        // Only tasks whose reward has not been collected get an item in the list.
        for (int j = 0; j < DataManager.Instance.choiseTasks.Count; j++)
        {
            if (!DataManager.Instance.choiseTasks[j].isGetAward)
            {
                CreatTaskIt(DataManager.Instance.choiseTasks[j].taskObj);
            }
        }

    }

    public GameObject CreatTaskIt(GameObject beObj)
    {
        // Clones the template, places it under tf, shows it and returns the clone. Scale is reset
        // to 1 after SetParent, because SetParent keeps world scale and so can change the local
        // scale.
        GameObject go = GameObject.Instantiate(beObj);
        go.transform.SetParent(tf);
        go.transform.localScale = new Vector3(1, 1, 1);
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Order per frame: slide the reward row, turn banked EXP into levels, then draw the bar from
    /// the updated lastEp.
    /// </summary>
    void Update()
    {
        SetGirdeMove();
        SetExpUp();
        SetExpSlider();
    }

    /// <summary>
    /// While isShowExpup, the EXP earned moves onto the bar. A full bar below maxLevel raises the
    /// level by one, the rest carrying over, and the level-up page gives that level's reward; a
    /// further level waits until that page is closed.
    /// </summary>
    private void SetExpUp()
    {
        if (!DataManager.Instance.isShowExpup || DataManager.Instance.uiPanels.Contains(EnumUIType.UpdratePanel))
        {
            return;
        }
        // Read again because the level may have risen on an earlier frame. Example: level 3 with
        // ep 60 and curEp 75 becomes level 4 with curEp 15.
        ep = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers.level].ep;
        if (DataManager.Instance._savePlayers.level < DataManager.Instance.maxLevel && DataManager.Instance._savePlayers.curEp >= ep)
        {
            DataManager.Instance._savePlayers.level += 1;
            DataManager.Instance._savePlayers.curEp -= ep;
            DataManager.Instance.isLevelUp = true;
            DataManager.Instance._savePlayers.lastEp = DataManager.Instance._savePlayers.curEp;
            DataManager.Instance.SetSaveData();
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.UpdratePanel);
            // Swaps the reward row to the icons for the level just reached.
            ShowRoleLevelUnlockAwrd();
        }
        // Copies curEp into lastEp on every frame that passes the guard, so the bar follows EXP
        // that is not yet enough for a level.
        DataManager.Instance._savePlayers.lastEp = DataManager.Instance._savePlayers.curEp;
    }

    private void OnEnable()
    {
        instance = this;
        // Registers SetBack so UIManager can close this panel through PanelAction; OnDisable
        // removes it again.
        UIManager.mInstance.PanelAction.Add(SetBack);
    }


    private void OnDisable()
    {
        if (UIManager.mInstance.PanelAction.Count > 0)
        {
            UIManager.mInstance.PanelAction.Remove(SetBack);
        }
    }

    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == backBtn.gameObject)
        {
            SetBack();
        }
    }

    /// <summary>
    /// Treats uiPanels as a stack: it closes the top panel, pops it and reopens the one beneath, so
    /// the list needs at least two entries. It also sets isNext and sends a page log naming the
    /// panel returned to.
    /// </summary>
    public void SetBack()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
        UIManager.mInstance.CloseUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        DataManager.Instance.uiPanels.Remove(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        UIManager.mInstance.OpenUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        DataManager.Instance.isNext = true;
        GMGSDK.SendPageLog(false, "TaskPanel", DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1] + "", "next");

    }

    private void SetExpSlider()
    {
        // From level 15 on, the bar is drawn full at 220 wide and the count text is hidden.
        if (DataManager.Instance._savePlayers.level >= 15)
        {
            expSlider.rectTransform.sizeDelta = new Vector3(220, 5);
            expText.gameObject.SetActive(false);
        }
        else
        {
            ep = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers.level].ep;
            // The width is lastEp as a share of ep, times 220; for example, lastEp 30 of ep 60
            // gives 110.
            expSlider.rectTransform.sizeDelta = new Vector3(DataManager.Instance._savePlayers.lastEp / ep * 220, 5);
            // Both values are cut to whole numbers, so 30.7 of 60 reads 30/60.
            expText.text = (int)DataManager.Instance._savePlayers.lastEp + "/" + (int)ep;
        }



    }

    public void ShowRoleLevelUnlockAwrd()
    {
        // Destroys the previous level's icons before building new ones.
        if (gunImages != null)
        {
            for (int i = 0; i < gunImages.Count; i++)
            {
                Destroy(gunImages[i]);
            }

            gunImages.Clear();
        }


        // Each level from 1 to 15 gets its icon from TaskManager's gunsImg, gold or diamond lists,
        // created under gride; levels 8 and 15 add a second icon in rewardIcon2.
        switch (DataManager.Instance._savePlayers.level)
        {

            case 1:
                rewardIcon = TaskManager.instence.CrateGunImage(TaskManager.instence.gunsImg[10], gride);
                break;
            case 2:
                rewardIcon = TaskManager.instence.CrateGunImage(TaskManager.instence.gold[0], gride);
                break;
            case 3:
                rewardIcon = TaskManager.instence.CrateGunImage(TaskManager.instence.gold[1], gride);
                break;
            case 4:
                rewardIcon = TaskManager.instence.CrateGunImage(TaskManager.instence.gunsImg[3], gride);
                break;
            case 5:
                rewardIcon = TaskManager.instence.CrateGunImage(TaskManager.instence.diamond[0], gride);
                break;
            case 6:
                rewardIcon = TaskManager.instence.CrateGunImage(TaskManager.instence.gunsImg[3], gride);
                break;
            case 7:
                rewardIcon = TaskManager.instence.CrateGunImage(TaskManager.instence.gunsImg[2], gride);
                break;
            case 8:
                rewardIcon = TaskManager.instence.CrateGunImage(TaskManager.instence.gunsImg[6], gride);
                rewardIcon2 = TaskManager.instence.CrateGunImage(TaskManager.instence.gunsImg[14], gride);
                break;
            case 9:
                rewardIcon = TaskManager.instence.CrateGunImage(TaskManager.instence.gunsImg[8], gride);
                break;
            case 10:
                rewardIcon = TaskManager.instence.CrateGunImage(TaskManager.instence.gunsImg[4], gride);
                break;
            case 11:
                rewardIcon = TaskManager.instence.CrateGunImage(TaskManager.instence.gunsImg[13], gride);
                break;
            case 12:
                rewardIcon = TaskManager.instence.CrateGunImage(TaskManager.instence.gunsImg[0], gride);
                break;
            case 13:
                rewardIcon = TaskManager.instence.CrateGunImage(TaskManager.instence.gunsImg[9], gride);
                break;
            case 14:
                rewardIcon = TaskManager.instence.CrateGunImage(TaskManager.instence.gunsImg[5], gride);
                break;
            case 15:
                rewardIcon = TaskManager.instence.CrateGunImage(TaskManager.instence.gunsImg[1], gride);
                rewardIcon2 = TaskManager.instence.CrateGunImage(TaskManager.instence.gunsImg[11], gride);
                break;


        }
        // rewardIcon and rewardIcon2 are fields and are never reset, so they keep the icons from an
        // earlier call when the level has no case.
        if (rewardIcon != null)
        {
            gunImages.Add(rewardIcon);
        }
        if (rewardIcon2 != null)
        {
            gunImages.Add(rewardIcon2);
        }





    }

    public void SetGirdeMove()
    {
        // A single icon stays still. With two or more, each flag starts the opposite move once and
        // is cleared, so each move is started only once per cycle.
        if (gunImages.Count == 1)
        {

            return;
        }
        else if (gunImages.Count > 1)
        {
            if (isright == true)
            {
                isright = false;
                RightMove();
            }

            if (isleft == true)
            {
                isleft = false;
                leftMove();
            }

        }

    }

    public void leftMove()
    {
        // Slides the row to x = -137 over 0.5 seconds. Once it arrives, the callback passed to
        // SetCoroutine with 2 sets isright, so a later Update starts the move back to the right.
        gride.DOLocalMove(new Vector3(-137, 0, 0), 0.5f).OnComplete(() =>
        {
            this.SetCoroutine(() =>
            {
                isright = true;
                isleft = false;
            }, 2);
        });

    }

    public void RightMove()
    {
        // Mirror of leftMove: slides to x = 137, then sets isleft for the return trip.
        gride.DOLocalMove(new Vector3(137, 0, 0), 0.5f).OnComplete(() =>
        {
            this.SetCoroutine(() =>
            {
                isleft = true;
                isright = false;
            }, 2);
        });

    }





}

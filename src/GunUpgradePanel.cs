/*
 * Shows one gun's upgrade info on a separate panel. Every frame it reads
 * ConfigData.gunConfigData[gunId][level] for the price, damage and ammo, and the serialized
 * gunInfo entries for the name sprite, description and per-level text. Change and Skin switch to
 * the store or skin panel and push it onto DataManager.uiPanels, and Back pops that list. The
 * upgrade button is rate-limited by a countdown that Update advances.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GunUpgradePanel : MonoBehaviour {
    public Button backBtn;
    public Button changeBtn;
    public Button upgradeBtn;
    public Button skinBtn;
    public int curGunLV = 0;
    public GameObject effectgame;
    public Image gunNameImg;
    public Text gunLV;
    public Text gunDemage;
    public Text gunBulletNum;
    public Text jieshao;
    public Text gunInfos1;
    public Text gunInfos2;
    public Text gunInfos3;
    public Text gunInfos4;
    public TeachStep teachStep;
    private int gunId;
    private int index;
    public Text payNum;
    public Image payImg;
    public Sprite[] paySp;
    public bool isClick = false;
    public float disappearTime = 0;
    private int payGold;
    private int payDiamond;

    /// <summary>
    /// Per-gun display data matched by gunId. Only the matching entry's model is active.
    /// </summary>
    public gunInfo[] guns = new gunInfo[12];

    [System.Serializable]
    public class gunInfo
    {
        public int gunId;
        public Sprite gunName;
        public string jieshao;
        public gunMess[] gunmess;
        public GameObject gun;
        public GameObject[] gunMaterial;
    }
    [System.Serializable]
    public class gunMess
    {
        public int gunLV;
        public string guninfo1;
        public string guninfo2;
        public string guninfo3;
        public string guninfo4;

    }
    // Use this for initialization
    void Start()
    {
        StartCoroutine(WaitTime());
        // The level comes from haveGuns indexed directly by gunId, and the costs are read at that
        // level.
        index = DataManager.Instance._savePlayers.gunLan;
        curGunLV = DataManager.Instance._savePlayers.haveGuns[gunId].gunLevel;
        payGold = ConfigData.Instance().gunConfigData[gunId][curGunLV].costCoin;
        payDiamond = ConfigData.Instance().gunConfigData[gunId][curGunLV].costDiamond;
        EventTriggerListener.Get(backBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(changeBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(upgradeBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(skinBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

    }

    IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        // Stats are recomputed every frame, so save changes made elsewhere show without an
        // explicit refresh.
        SetShowGunInfo();
        WaitForTimeDOClick();
    }
    private void OnEnable()
    {

        effectgame.SetActive(false);
        Singleton<UIManager>.mInstance.PanelAction.Add(SetBack);
        DataManager.Instance.ADPos = -2;
    }
    private void OnDisable()
    {
        if (Singleton<UIManager>.mInstance.PanelAction.Count > 0)
        {
            Singleton<UIManager>.mInstance.PanelAction.Remove(SetBack);
        }
    }
    public void SetShowGunInfo()
    {
        // The price label uses curGunLV as it stood before the refresh below, so a level change
        // reaches the price one frame later. Coin beats diamond, both 0 shows "Free", and both
        // negative shows "Full".
        if (ConfigData.Instance().gunConfigData[gunId][curGunLV].costCoin > 0)
        {
            payNum.text = string.Empty + ConfigData.Instance().gunConfigData[gunId][curGunLV].costCoin;
            payImg.sprite = paySp[0];
        }
        else if (ConfigData.Instance().gunConfigData[gunId][curGunLV].costDiamond > 0)
        {
            payNum.text = string.Empty + ConfigData.Instance().gunConfigData[gunId][curGunLV].costDiamond;
            payImg.sprite = paySp[1];
        }
        else if (ConfigData.Instance().gunConfigData[gunId][curGunLV].costCoin==0&& ConfigData.Instance().gunConfigData[gunId][curGunLV].costDiamond==0)
        {
            payNum.text = "Free";
            payImg.sprite = paySp[0];
        }
        else
        {
            payNum.text = "Full";
            payImg.sprite =paySp[0];
        }


        if (gunId >= 0)
        {
            curGunLV = DataManager.Instance._savePlayers.haveGuns[gunId].gunLevel;
            int lv = curGunLV;

            // The displayed level comes from a search by gunId, which can differ from the entry at
            // index gunId read just above.
            for (int i = 0; i < DataManager.Instance._savePlayers.haveGuns.Length; i++)
            {
                if (DataManager.Instance._savePlayers.haveGuns[i].gunId == gunId)
                {
                    lv = DataManager.Instance._savePlayers.haveGuns[i].gunLevel;
                    gunLV.text = lv + string.Empty;
                }
            }


            for (int i = 0; i < guns.Length; i++)
            {
                if (gunId == guns[i].gunId)
                {
                    gunNameImg.sprite = guns[i].gunName;
                    // Guns 4, 5 and 9 show damage as "damage*bulletMaxNum".
                    if (gunId == 4 || gunId == 5 || gunId == 9)
                    {
                        gunDemage.text = ConfigData.Instance().gunConfigData[gunId][lv].damage + "*" + ConfigData.Instance().gunConfigData[gunId][lv].bulletMaxNum;
                    }
                    else
                    {
                        gunDemage.text = ConfigData.Instance().gunConfigData[gunId][lv].damage + string.Empty;
                    }
                    gunBulletNum.text = ConfigData.Instance().gunConfigData[gunId][lv].bulletMaxNum + string.Empty;
                    jieshao.text = guns[i].jieshao;
                    // Level text is chosen by matching gunLV. If no entry matches, the four info
                    // labels keep their previous text.
                    for (int j = 0; j < guns[i].gunmess.Length; j++)
                    {
                        if (lv == guns[i].gunmess[j].gunLV)
                        {
                            gunInfos1.text = guns[i].gunmess[j].guninfo1;
                            gunInfos2.text = guns[i].gunmess[j].guninfo2;
                            gunInfos3.text = guns[i].gunmess[j].guninfo3;
                            gunInfos4.text = guns[i].gunmess[j].guninfo4;
                        }
                    }
                    guns[i].gun.SetActive(true);

                }
                else
                {
                    guns[i].gun.SetActive(false);
                }
            }
        }
    }
    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == backBtn.gameObject)
        {
            SetBack();
        }
        else if (go == changeBtn.gameObject)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
            SetChange();
        }
        else if (go == upgradeBtn.gameObject)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
            SetUpgrade();
        }
        else if (go == skinBtn.gameObject)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
            SetSKin();
        }
    }
    /// <summary>
    /// 返回
    /// </summary>
    public void SetBack()
    {
        // Closes the last uiPanels entry, removes it and reopens the new last one. The list needs
        // at least two entries.
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
        Singleton<UIManager>.mInstance.CloseUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        DataManager.Instance.uiPanels.Remove(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        Singleton<UIManager>.mInstance.OpenUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);

    }
    public void WaitForTimeDOClick()
    {
        // Click cooldown: while disappearTime is above 0 it counts down by frame time and isClick
        // stays false. Once it runs out, it is clamped to 0 and isClick becomes true.
        if (disappearTime > 0)
        {
            disappearTime -= Time.deltaTime;
            isClick = false;
        }
        else
        {
            disappearTime = 0;
            isClick = true;
        }
    }
    public void SetUpgrade()
    {
        if (isClick)
        {
            // Starts a one-second cooldown, so a second press within about a second is ignored.
            disappearTime = 1;
            if (curGunLV < 8)
            {
            }
        }
    }
    IEnumerator WaitForTiem()
    {
        yield return new WaitForSeconds(1.0f);
        effectgame.SetActive(false);
    }
    public void SetChange()
    {

        // The store is pushed onto uiPanels so that the store's own back action returns to the
        // previous entry.
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GunUpgradePanel);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.GunStorePagePanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.GunStorePagePanel);
    }
    public void SetSKin()
    {

        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GunUpgradePanel);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.GunSkinPanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.GunSkinPanel);
    }
}

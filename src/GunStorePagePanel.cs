/*
 * Runs the gun store screen. SetInit shows one gun from the guns array by ID: its model, lock
 * state, skill text, stars, buy and upgrade prices, and stats. It also records that gun's level
 * cap and upgrade costs in fields. SetBuy, SetUpgrade and SetUse read those fields and DataManager
 * balances, change the save data in DataManager, then save. Update rebuilds the button visibility
 * and sprites every frame and moves the tutorial from step 4 to 5 to 6. Back navigation treats
 * DataManager.uiPanels as a stack: the last entry is the panel on screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using configData;
using UnityEngine.SceneManagement;
[Serializable]
public class GunStorePagePanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened panel, so it points at whichever store panel woke
    /// last.
    /// </summary>
    public static GunStorePagePanel instance;

    #region 按钮
    public Button backBtn;
    public Button BuyBtn;
    public Button UpgradeBtn;
    public Button UseBtn;

    /// <summary>
    /// Upgrade effect object. SetUpgrade switches it off and on again to restart it, then has it
    /// hidden after a delay.
    /// </summary>
    public GameObject efffect;
    #endregion
    #region 枪支列表
   public GunItem[] guns;
    #endregion

    #region  存放当前所有枪支的类型数据

    public int lastGunId;
    public int curGunId;
    /// <summary>
    /// Level of the shown gun, copied from GunItem.gunLevel in SetInit. Update compares it with
    /// gunMaskLevel to pick the upgrade button sprite.
    /// </summary>
    public int curGunLevelNum = 0;
    public int gunMaskLevel = 0;//枪的最大级别
    #endregion
    #region 显示枪支数据
    public Text curGunName;
    public Text curGunLevel;
    public Text curGunDemager;
    public Text curupGunDemager;

    public Text curGunBolliterNum;
    public Text curupGunBolliterNum;
    public Text curheadShoot;
    public Text curupheadShoot;
    public Text[] curGunMessages;
    public GameObject upMessage;
    #endregion
    #region 显示枪支列表
    public GameObject gunGird;
    #endregion
    /// <summary>
    /// Drives the Buy versus Upgrade/Use buttons every frame in Update. In the shown code only a
    /// successful purchase in SetBuy sets it.
    /// </summary>
    public bool curGunisHave = false;

    public int buyPrice = 0;
    public int payDaimond;
    public int payGold;

    /// <summary>
    /// Upgrade costs of the shown gun, copied in SetInit. SetUpgrade uses gold when upgradePayGold
    /// is above 0 and diamonds otherwise.
    /// </summary>
    public int upgradePayDiamond;
    public int upgradePayGold;

    public Sprite canUpgrade;
    public Sprite cantUpgrade;
    public Sprite canUse;
    public Sprite cantUse;
    public Sprite[] starSp;
    public Image[] stars;
    /// <summary>
    /// Star count of the shown gun. It sets how many star images are active and whether they use
    /// the first or second star sprite.
    /// </summary>
    private int starNum = 0;
    public Image disCountImg;
    public Image diamondImg;
    public Image goldImg;
    public Image updiamondImg;
    public Image upgoldImg;
    public Text price;
    public Text oldPrice;
    public Text discountTime;
    public Text upPrice;

    //枪的价格
    private int upPriceNum = 0;
    [NonSerialized]
    public GunItem curGunItem;
    public GameObject[] skillMessage;
    public GameObject tip;

    //等级限制
    public GameObject lockobj;
    public Text needLevel;
    public GameObject roleText;
    public Text roleLeve;

    //升级界面
    public GameObject upgradePage;
    public RawImage gunImag;
    public Text level;
    public Text dem;
    public Text ammo;
    public Text headkill;
    public Button bgBack;

    //引导
    public TeachStep step4, step5;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // A flag on DataManager means another screen asked to open a specific gun. It is cleared
        // at once so the next visit opens the saved selected gun instead.
        if (DataManager.Instance.UpgradeToGunStore)
        {
            DataManager.Instance.UpgradeToGunStore = false;
            curGunId = DataManager.Instance.selectGunid;
        }
        else
        {
            curGunId = DataManager.Instance._savePlayers.selectGunIs;
        }
        // All five buttons share OnButtonClick, which tells them apart by comparing the clicked
        // GameObject.
        EventTriggerListener.Get(backBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(BuyBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(UpgradeBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(UseBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(bgBack.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        // During tutorial step 4 the store always opens on gun ID 7. SetInit replaces the preset
        // guns[9] if an entry with ID 7 exists.
        if (DataManager.Instance.isNeedGuide && DataManager.Instance.guireStep == 4)
        {
            curGunItem = guns[9];
            SetInit(7);

        }
        else
        {
            SetInit(curGunId);
        }

    }
    void Update()
    {
        DataManager.Instance.ShowResidueTime(discountTime);
        // Buttons are re-derived each frame: an owned gun shows Upgrade and Use, an unowned one
        // shows only Buy.
        if (curGunisHave)
        {
            BuyBtn.gameObject.SetActive(false);
            UpgradeBtn.gameObject.SetActive(true);
            UseBtn.gameObject.SetActive(true);
        }
        else
        {
            BuyBtn.gameObject.SetActive(true);
            UpgradeBtn.gameObject.SetActive(false);
            UseBtn.gameObject.SetActive(false);
        }


        // Exact equality: only a gun at exactly its cap gets the cantUpgrade sprite.
        if (curGunLevelNum == gunMaskLevel)
        {
            UpgradeBtn.GetComponent<Image>().sprite = cantUpgrade;
        }
        else
        {
            UpgradeBtn.GetComponent<Image>().sprite = canUpgrade;
        }
        // The Use button looks disabled when the shown gun is already the equipped one.
        if (DataManager.Instance._savePlayers.selectGunIs == curGunId)
        {
            UseBtn.GetComponent<Image>().sprite = cantUse;
        }
        else
        {
            UseBtn.GetComponent<Image>().sprite = canUse;
        }

        if (DataManager.Instance.isNeedGuide)
        {

            // Each tutorial advance waits for DataManager.isNext and for the relevant button to be
            // visible. It then bumps the step, clears isNext, opens the next guide and saves.
            // Clearing isNext means step 5 cannot also fire in the same frame that step 4 did.
            if (DataManager.Instance.guireStep == 4 && DataManager.Instance.isNext && BuyBtn.gameObject.activeSelf)
            {
                DataManager.Instance.guireStep = 5;
                DataManager.Instance.isNext = false;
                DataManager.Instance.OpenGuide(step4);
                DataManager.Instance.SetSaveData();
            }
            if (DataManager.Instance.guireStep == 5 && DataManager.Instance.isNext && UseBtn.gameObject.activeSelf)
            {
                DataManager.Instance.guireStep = 6;
                DataManager.Instance.isNext = false;
                DataManager.Instance.OpenGuide(step5);
                DataManager.Instance.SetSaveData();
            }
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="gunid"></param>
    public void SetInit(int gunid)
    {
        // Walks every gun entry. The matching ID is configured and its model shown, and every
        // other model is hidden. If two entries share an ID, the later one's values end up in the
        // shared fields and labels.
        this.curGunId = gunid;
        for (int i = 0; i < guns.Length; i++)
        {
            if (guns[i].gunID == gunid)
            {
                this.curGunItem = guns[i];
                // DataManager.myItem is set before the null check, because later purchase and
                // upgrade logs use it.
                DataManager.Instance.myItem = guns[i].itemType;
                if (curGunItem != null)
                {
                    // A gun above the player's level gets the lock overlay and the required-level
                    // labels. It stays browsable, and SetUse re-checks the same limit.
                    if (DataManager.Instance._savePlayers.level >= curGunItem.roleLevelLimit)
                    {
                        lockobj.SetActive(false);
                        roleText.SetActive(false);
                    }
                    else
                    {
                        lockobj.SetActive(true);
                        roleText.SetActive(true);
                        roleLeve.text = this.curGunItem.roleLevelLimit + string.Empty;
                        needLevel.text = "Lv." + curGunItem.roleLevelLimit;
                    }
                }
                guns[i].choiceGunImg.SetActive(true);
                // Each skill type turns on exactly one skillMessage entry (index 0 to 3) and hides
                // the rest. Any other skill type leaves skillMessage as it was.
                switch (guns[i].myGunSkillType)
                {// ClockBoomSkell,AutoCollimation,ICESKILL
                    case GunSkillType.AutoCollimation:
                        for (int b = 0; b < skillMessage.Length; b++)
                        {
                            if (b == 0)
                            {
                                skillMessage[b].SetActive(true);
                            }
                            else
                            {
                                skillMessage[b].SetActive(false);
                            }
                        }
                        break;
                    case GunSkillType.ClockBoomSkell:
                        for (int b = 0; b < skillMessage.Length; b++)
                        {
                            if (b == 1)
                            {
                                skillMessage[b].SetActive(true);
                            }
                            else
                            {
                                skillMessage[b].SetActive(false);
                            }
                        }
                        break;
                    case GunSkillType.ICESKILL:
                        for (int b = 0; b < skillMessage.Length; b++)
                        {
                            if (b == 2)
                            {
                                skillMessage[b].SetActive(true);
                            }
                            else
                            {
                                skillMessage[b].SetActive(false);
                            }
                        }
                        break;
                        case GunSkillType.SnipeSkill:
                        for (int b = 0; b < skillMessage.Length; b++)
                        {
                            if (b == 3)
                            {
                                skillMessage[b].SetActive(true);
                            }
                            else
                            {
                                skillMessage[b].SetActive(false);
                            }
                        }
                        break;
                }
                guns[i].gunModel.SetActive(true);
                guns[i].GunInit();
                starNum = guns[i].gunStarNum;
                // Shows the first starNum star images. For example, starNum 5 shows five stars
                // using starSp[1], while starNum 3 shows three using starSp[0]. The images must
                // exist for the first starNum entries.
                for (int a = 0; a < stars.Length; a++)
                {
                    if (a < starNum)
                    {

                        stars[a].gameObject.SetActive(true);
                        if (starNum < 4)
                        {
                            stars[a].sprite = starSp[0];
                        }
                        else
                        {
                            stars[a].sprite = starSp[1];
                        }

                    }
                    else
                    {
                        stars[a].gameObject.SetActive(false);
                    }
                }

                // Diamond price wins when both are set. When neither is, buyPrice is 0 and the
                // label reads "FREE".
                if (guns[i].payDiamond > 0)
                {
                    diamondImg.gameObject.SetActive(true);
                    goldImg.gameObject.SetActive(false);
                    buyPrice = guns[i].payDiamond;
                }
                else if (guns[i].payGold > 0)
                {
                    goldImg.gameObject.SetActive(true);
                    diamondImg.gameObject.SetActive(false);
                    buyPrice = guns[i].payGold;
                }
                else
                {
                    diamondImg.gameObject.SetActive(false);
                    goldImg.gameObject.SetActive(false);
                    price.text = "FREE";
                    buyPrice = 0;
                }

                // A discount shows the full price crossed out and half of it as the live price,
                // computed as a float. For example, 300 shows "150" and 301 shows "150.5".
                if (guns[i].isDisCount)
                {
                    oldPrice.gameObject.SetActive(true);
                    oldPrice.text = buyPrice + string.Empty;
                    disCountImg.gameObject.SetActive(true);
                    price.text = (buyPrice * 0.5f) + string.Empty;
                }
                else
                {
                    oldPrice.gameObject.SetActive(false);
                    price.text = buyPrice > 0 ? buyPrice + string.Empty : "FREE";
                    disCountImg.gameObject.SetActive(false);
                }

                // Same diamond-over-gold precedence as the buy price. With neither upgrade cost
                // set, both currency icons are hidden and the label is blank.
                if (guns[i].upgradePayDiamond > 0)
                {
                    updiamondImg.gameObject.SetActive(true);
                    upgoldImg.gameObject.SetActive(false);
                    upPriceNum = guns[i].upgradePayDiamond;
                    upPrice.text = upPriceNum + string.Empty;
                }
                else if (guns[i].upgradePayGold > 0)
                {
                    updiamondImg.gameObject.SetActive(false);
                    upgoldImg.gameObject.SetActive(true);
                    upPriceNum = guns[i].upgradePayGold;
                    upPrice.text = upPriceNum + string.Empty;
                }
                else
                {
                    updiamondImg.gameObject.SetActive(false);
                    upgoldImg.gameObject.SetActive(false);
                    upPrice.text = string.Empty;
                }
                this.curGunName.text = guns[i].gunName;

                this.curGunLevel.text = guns[i].gunLevel.ToString();

                gunMaskLevel = guns[i].gunMaskLevel;
                this.curGunDemager.text = guns[i].gunDemager.ToString();
                this.curGunBolliterNum.text = guns[i].gunBolliterNum.ToString();
                this.curheadShoot.text = guns[i].headShot.ToString();
                // The "after upgrade" stats appear only while the gun is below its cap. At the cap
                // the preview block is hidden.
                if (guns[i].gunLevel < guns[i].gunMaskLevel)
                {
                    upMessage.SetActive(true);
                    curupGunDemager.text = guns[i].upgunDemager.ToString();
                    curupGunBolliterNum.text = guns[i].upgunBolliterNum.ToString();
                    curupheadShoot.text = guns[i].upheadShot.ToString();
                }
                else
                {
                    upMessage.SetActive(false);
                }
                this.curGunLevelNum = guns[i].gunLevel;
                this.upgradePayDiamond = guns[i].upgradePayDiamond;
                this.upgradePayGold = guns[i].upgradePayGold;
                // Copies each description line into the matching text slot. curGunMessages needs
                // at least as many entries as gunMessage has.
                for (int a = 0; a < guns[i].gunMessage.Length; a++)
                {
                    curGunMessages[a].text = guns[i].gunMessage[a];
                }
            }
            else
            {
                guns[i].gunModel.SetActive(false);
            }
        }
    }
    private void OnEnable()
    {
        // Opening the store closes the shop and task panels. It also registers SetBack in the
        // UIManager's PanelAction list; OnDisable removes it again.
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GoldAndDiamondShopPanel);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.TaskPanel);
        DataManager.Instance.ADPos = -9;
        Singleton<UIManager>.mInstance.PanelAction.Add(SetBack);
    }
    private void OnDisable()
    {
        // The Count check avoids a Remove call on an empty list. Remove itself only drops this
        // panel's SetBack.
        if (Singleton<UIManager>.mInstance.PanelAction.Count > 0)
        {
            Singleton<UIManager>.mInstance.PanelAction.Remove(SetBack);
        }
    }
    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        // These are separate checks rather than else-if. Each compares against a different button,
        // so normally one handler runs per click.
        if (go == backBtn.gameObject)
        {
            SetBack();
        }
        if (go == BuyBtn.gameObject)
        {
            SetBuy();
        }
        if (go == UpgradeBtn.gameObject)
        {
            SetUpgrade();
        }
        if (go == UseBtn.gameObject)
        {
            SetUse();
        }
        if (go == bgBack.gameObject)
        {
            // The background button only closes the upgrade result popup; it does not leave the
            // store.
            upgradePage.SetActive(false);
        }
    }
    /// <summary>
    /// 返回
    /// </summary>
    public void SetBack()
    {
        // Pops the navigation stack: it closes the last uiPanels entry, removes it and opens the
        // new last entry. For example, [Main, GunStore] becomes [Main] with Main reopened. The
        // list needs at least two entries.
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
        DataManager.Instance.ClossGuide();
        Singleton<UIManager>.mInstance.CloseUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        DataManager.Instance.uiPanels.Remove(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        Singleton<UIManager>.mInstance.OpenUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        // The page log reports the panel being returned to, read after the removal.
        GMGSDK.SendPageLog(false, "GunStorePagePanel", DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1] + string.Empty, "next");

    }
    /// <summary>
    /// 买
    /// </summary>
    public void SetBuy()
    {
        // The diamond and gold checks are independent, so each positive cost is charged in turn
        // when the balance covers it. A balance that would go below 0 opens the shop instead.
        if (payDaimond > 0)
        {
            if (DataManager.Instance.diamondNum - payDaimond >= 0)
            {
                DataManager.Instance.diamondNum -= payDaimond;
                // The same index j walks both the saved haveGuns list and guns, so guns needs at
                // least as many entries as haveGuns.
                for (int j = 0; j < DataManager.Instance._savePlayers.haveGuns.Length; j++)
                {
                    if (DataManager.Instance._savePlayers.haveGuns[j].gunId == curGunId)
                    {
                        DataManager.Instance._savePlayers.haveGuns[j].isHave = true;
                    }
                    if (guns[j].gunID == curGunId)
                    {
                        guns[j].isHave = true;
                        curGunisHave = true;
                        // Only the entry whose ID matches triggers the award popup and consume
                        // log.
                        ShowBuySucced(guns[j].gunImg);
                        GMGSDK.SendConsumeLog(true, 100, 1, (int)DataManager.Instance.myItem, 2);
                        Debug.Log((ItemIdEnum)((int)DataManager.Instance.myItem + (int)DataManager.Instance.myItem));
                    }

                }
            }
            else
            {
                ShowMoneyLack();
            }
        }
        if (payGold > 0)
        {
            if (DataManager.Instance.goldNum - payGold >= 0)
            {
                DataManager.Instance.goldNum -= payGold;
                for (int j = 0; j < DataManager.Instance._savePlayers.haveGuns.Length; j++)
                {
                    if (DataManager.Instance._savePlayers.haveGuns[j].gunId == curGunId)
                    {
                        DataManager.Instance._savePlayers.haveGuns[j].isHave = true;
                    }
                    if (guns[j].gunID == curGunId)
                    {
                        guns[j].isHave = true;
                        curGunisHave = true;
                        ShowBuySucced(guns[j].gunImg);
                        GMGSDK.SendConsumeLog(true, 100, 1, (int)DataManager.Instance.myItem, 2);
                        Debug.Log((ItemIdEnum)((int)DataManager.Instance.myItem + (int)DataManager.Instance.myItem));
                    }
                }
            }
            else
            {
                ShowMoneyLack();
            }
        }
        // Buying ends any active tutorial guide. Save then load runs on every click, even when
        // nothing was bought.
        if (DataManager.Instance.isNeedGuide)
        {
            DataManager.Instance.ClossGuide();

        }
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        DataManager.Instance.SetSaveData();
        DataManager.Instance.SetLoadData();
    }
    public void ShowMoneyLack()
    {
        // The shop is pushed onto uiPanels so that SetBack from the shop returns here.
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.GoldAndDiamondShopPanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.GoldAndDiamondShopPanel);
        GMGSDK.SendPageLog(false, "GunStorePagePanel", "GoldAndDiamondShopPanel", "next");
    }
    public void ShowBuySucced(Texture img)
    {
        // The award type and gun texture are stored on DataManager before the award panel opens,
        // and that panel is pushed onto uiPanels as well.
        DataManager.Instance.awardtype = AwardType.buyGun;
        DataManager.Instance.gunSkin = img;
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.AwardPagePanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
        GMGSDK.SendPageLog(false, "GunStorePagePanel", "AwardPagePanel", "next");
    }

    /// <summary>
    /// A gold cost above 0 is paid in gold; otherwise the diamond cost, where it is 0 or more.
    /// </summary>
    public void SetUpgrade()
    {
        // The balance is checked before the level cap, so a gun at its cap with enough money does
        // nothing, while one without enough money still opens the shop.
        if (upgradePayGold > 0)
        {
            if (DataManager.Instance.goldNum - upgradePayGold >= 0)
            {
                SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[4]);

                // At or above gunMaskLevel nothing happens: no charge, sound aside, and no level
                // change.
                if (curGunLevelNum < gunMaskLevel)
                {
                    // The task upgrade counter goes up only for an upgrade that happens.
                    TaskManager.instence.curUpgradeGunNum++;
                    // Turning the effect off before on restarts it even if the previous upgrade's
                    // effect is still showing.
                    if (efffect.activeSelf)
                    {
                        efffect.SetActive(false);
                    }
                    efffect.SetActive(true);
                    DataManager.Instance.goldNum -= upgradePayGold;

                    for (int j = 0; j < DataManager.Instance._savePlayers.haveGuns.Length; j++)
                    {
                        if (DataManager.Instance._savePlayers.haveGuns[j].gunId == curGunId)
                        {
                            DataManager.Instance._savePlayers.haveGuns[j].gunLevel++;
                            // The logged item value combines the new level and the item type. For
                            // example, reaching level 3 with myItem 12 logs 3012.
                            GMGSDK.SendConsumeLog(true, 100, 1, DataManager.Instance._savePlayers.haveGuns[j].gunLevel * 1000 + (int)DataManager.Instance.myItem, 2);
                        }
                    }
                   
                    for (int i = 0; i < guns.Length; i++)
                    {
                        if (guns[i].gunID == curGunId)
                        {
                            // Refreshes the gun's data after the saved level changes, then
                            // rebuilds the whole store view and opens the result popup for that
                            // index.
                            guns[i].GunInit();
                            SetInit(curGunId);
                            SetUpgradeMess(i);
                        }
                    }
                    DataManager.Instance.SetSaveData();
                    DataManager.Instance.SetLoadData();
                    // Hides the effect again through MyTool.SetCoroutine with a delay argument of
                    // 1.
                    MyTool.SetCoroutine(this, () => { efffect.SetActive(false); }, 1);
                }
            }
            else
            {
                ShowMoneyLack();
            }
        }
        else if (upgradePayDiamond >= 0)
        {
            if (DataManager.Instance.diamondNum - upgradePayDiamond >= 0)
            {
                if (curGunLevelNum < gunMaskLevel)
                {
                    TaskManager.instence.curUpgradeGunNum++;
                    if (efffect.activeSelf)
                    {
                        efffect.SetActive(false);
                    }
                    efffect.SetActive(true);
                    DataManager.Instance.diamondNum -= upgradePayDiamond;

                    for (int j = 0; j < DataManager.Instance._savePlayers.haveGuns.Length; j++)
                    {
                        if (DataManager.Instance._savePlayers.haveGuns[j].gunId == curGunId)
                        {
                            DataManager.Instance._savePlayers.haveGuns[j].gunLevel++;
                            GMGSDK.SendConsumeLog(true, 100, 1, DataManager.Instance._savePlayers.haveGuns[j].gunLevel * 1000 + (int)DataManager.Instance.myItem, 2);
                        }
                    }
                    for (int i = 0; i < guns.Length; i++)
                    {
                        if (guns[i].gunID == curGunId)
                        {
                            guns[i].GunInit();
                            SetInit(curGunId);
                            SetUpgradeMess(i);
                        }
                    }
                    DataManager.Instance.SetSaveData();
                    DataManager.Instance.SetLoadData();
                    MyTool.SetCoroutine(this, () => { efffect.SetActive(false); }, 1);
                }
            }
            else
            {
                ShowMoneyLack();
            }
        }

    }
    public void SetUse()
    {
        // Equipping needs the player level to reach the gun's roleLevelLimit. Otherwise the tip
        // object is moved to a fixed local position and shown.
        if (DataManager.Instance._savePlayers.level >= curGunItem.roleLevelLimit)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
            DataManager.Instance._savePlayers.selectGunIs = curGunId;
            UseBtn.GetComponent<Image>().sprite = cantUse;
            DataManager.Instance.SetSaveData();
        }
        else
        {
            tip.transform.localPosition = new Vector3(0, 362f, 0);
            tip.SetActive(true);
        }
        // The guide is closed and saved whether or not equipping succeeded.
        if (DataManager.Instance.isNeedGuide)
        {
            DataManager.Instance.ClossGuide();
            DataManager.Instance.SetSaveData();

        }
    }

    public void  SetUpgradeMess(int gunIndex)
    {
        // Fills the upgrade result popup from guns[gunIndex] after GunInit has refreshed it.
        // SetNativeSize resizes the RawImage to the gun texture.
        upgradePage.SetActive(true);
        level.text = guns[gunIndex].gunLevel.ToString();
        dem.text = guns[gunIndex].gunDemager.ToString();
        ammo.text = guns[gunIndex].gunBolliterNum.ToString();
        headkill.text = guns[gunIndex].headShot.ToString();
         gunImag.texture = guns[gunIndex].gunImg;
        gunImag.SetNativeSize();
    }
}

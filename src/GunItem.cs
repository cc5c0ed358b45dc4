/*
 * One gun entry in the gun store. Awake copies the saved level, star count and discount for the
 * matching gunID and reads current and next-level stats from ConfigData. It also writes the price
 * and ownership into the shared GunStorePagePanel.instance fields. A click makes this item the
 * store's current one, calls SetInit with its gunID and shows only this item's selection marker.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GunItem : MonoBehaviour
{
    public Button gun;
    public GunSkillType myGunSkillType;
    public int gunID;
    public int gunStarNum;
    public bool isDisCount;
    public int gunLevel;
    public int gunMaskLevel;
    public ItemIdEnum  itemType;

    //枪属性
    //当前属性
    public int gunDemager;
    public int gunBolliterNum;
    public float headShot;

    //升级后属性
    public int upgunDemager;
    public int upgunBolliterNum;
    public float upheadShot;
    public string gunName;
    public GameObject gunModel;
    public int payGold;
    public int payDiamond;

    //升级消费
    public int upgradePayDiamond;
    public int upgradePayGold;

    //是否拥有
    public bool isHave;
    public bool isUse;

    public int roleLevelLimit;
    public bool isEquipped;//是否装备
    public string[] gunMessage;
    public Texture gunImg;
    public GameObject choiceGunImg;
    void Awake()
    {
        GunInit();
    }
    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(gun.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    /// <summary>
    /// 枪武器属性初始化 
    /// </summary>
    public void GunInit()
    {
        // Only a saved entry with the same gunId changes anything; if none matches, the fields
        // keep the values they already had. GunStorePagePanel.instance must exist before this
        // Awake runs.
        for (int i = 0; i < DataManager.Instance._savePlayers.haveGuns.Length; i++)
        {

            if(gunID == DataManager.Instance._savePlayers.haveGuns[i].gunId)
            {
                gunLevel = DataManager.Instance._savePlayers.haveGuns[i].gunLevel;
                gunStarNum = DataManager.Instance._savePlayers.haveGuns[i].gunStarNum;
                isDisCount = DataManager.Instance._savePlayers.haveGuns[i].isDiscount;
                gunDemager = ConfigData.Instance().gunConfigData[gunID][gunLevel].damage;
                gunBolliterNum = ConfigData.Instance().gunConfigData[gunID][gunLevel].bulletMaxNum;
                headShot = ConfigData.Instance().gunConfigData[gunID][gunLevel].headDamage;

                // Next-level stats are read only while gunLevel is below gunMaskLevel, so index
                // gunLevel + 1 is not read at the cap.
                if (gunLevel < gunMaskLevel)
                {
                    upgunDemager = ConfigData.Instance().gunConfigData[gunID][gunLevel + 1].damage;
                    upgunBolliterNum = ConfigData.Instance().gunConfigData[gunID][gunLevel + 1].bulletMaxNum;
                    upheadShot = ConfigData.Instance().gunConfigData[gunID][gunLevel + 1].headDamage;
                }
                else
                {
                }

                // A discount halves both prices, cast down to whole numbers: payDiamond 25 gives
                // 12 and payGold 99 gives 49.
                if (isDisCount)
                {
                    GunStorePagePanel.instance.payDaimond =(int)(payDiamond * 0.5f);
                    GunStorePagePanel.instance.payGold = (int)(payGold * 0.5);
                }
                else
                {
                    GunStorePagePanel.instance.payDaimond = payDiamond;
                    GunStorePagePanel.instance.payGold = payGold;
                }
                // The upgrade cost comes from the config entry at the current level.
                upgradePayDiamond = ConfigData.Instance().gunConfigData[gunID][gunLevel].costDiamond;
                upgradePayGold = ConfigData.Instance().gunConfigData[gunID][gunLevel].costCoin;
                isHave = DataManager.Instance._savePlayers.haveGuns[i].isHave;
                GunStorePagePanel.instance.curGunisHave = isHave;
            }
        }
    }

    private void OnButtonClick(GameObject go, System.Object _args, params System.Object[] _params)
    {
        if (go == gun.gameObject)
        {
            SetChoiceGun();
        }
    }

    /// <summary>
    /// 目标武器选择设置
    /// </summary>
    public void SetChoiceGun()
    {
        GunStorePagePanel.instance.curGunItem = this;
        GunStorePagePanel.instance.SetInit(gunID);
        // Turns this item's marker on and every other item's marker off. myItem is assigned in the
        // other-item branch, so it changes only when guns holds at least one other item.
        for (int i = 0; i < GunStorePagePanel.instance.guns.Length; i++)
        {
            if (this == GunStorePagePanel.instance.guns[i])
            {
                choiceGunImg.SetActive(true);
            }
            else
            {
                GunStorePagePanel.instance.guns[i].choiceGunImg.SetActive(false);
                DataManager.Instance.myItem = itemType;
            }
        }
    }

}

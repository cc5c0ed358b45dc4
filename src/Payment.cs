/*
 * Lazily created singleton over purchases and items. StartBuyItem marks DataManager as paying and
 * starts a GMGSDK charge with the charge id looked up in DataManager.PayConfigItems, passing the
 * caller's callback through. The item calls forward to ItemManager, and UseItem first sends a
 * consume log to GMGSDK.
 */
using System;
using UnityEngine;

public class Payment
{
    private static Payment mInstance;

    public static Payment Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new Payment();
            }
            return mInstance;
        }
    }


    /// <summary>
    /// 开始道具购买
    /// </summary>
    /// <param name="consumePath">购买的路径</param>
    /// <param name="itemId"></param>
    public void StartBuyItem(ItemIdEnum itemId, ItemIdEnum itemFor, int consumePath, Action<bool> buyBack)
    {
        DataManager.Instance.isPaying = true;
        // The charge id comes from GetPayConfigCid, so an item missing from PayConfigItems is
        // charged with id 0.
        GMGSDK.DoCharge(GetPayConfigCid(itemId), true, (int)itemFor, consumePath, buyBack);
    }

    /// <summary>
    /// 添加物品
    /// </summary>
    /// <param name="itemId"></param>
    public void AddItem(ItemIdEnum itemId, int num)
    {
        ItemManager.Instance.AddItem(itemId, num);
    }

    /// <summary>
    /// 消耗物品，返回消耗是否成功
    /// </summary>
    /// <param name="itemId"></param>
    public bool UseItem(ItemIdEnum itemId, int num, ItemIdEnum forItemId, EnumUIType panelType)
    {
        // The log is sent before ItemManager checks the balance, so it goes out whether or not the
        // spend is accepted.
        GMGSDK.SendConsumeLog(true, num, (int)itemId, (int)forItemId, (int)panelType);

        return ItemManager.Instance.UseItem(itemId, num);
    }

    public int GetItem(ItemIdEnum itemId)
    {
        return ItemManager.Instance.GetItem(itemId);
    }

    /// <summary>
    /// 获取配置的js中的chargId
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public int GetPayConfigCid(ItemIdEnum itemId)
    {
        // The first entry whose itemType matches wins.
        for (int i = 0; i < DataManager.Instance.PayConfigItems.Length; i++)
        {
            if (itemId == DataManager.Instance.PayConfigItems[i].itemType)
            {
                return DataManager.Instance.PayConfigItems[i].chargId;
            }
        }
        return 0;//没有配置该道具
    }


    /// <summary>
    /// 从PayConfig获取道具配置
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public PayConfig GetPayConfig(ItemIdEnum itemId)
    {
        // An item with no entry gets a freshly constructed PayConfig; otherwise the first match is
        // returned.
        PayConfig payConfig = new PayConfig();
        for (int i = 0; i < DataManager.Instance.PayConfigItems.Length; i++)
        {
            if (itemId == DataManager.Instance.PayConfigItems[i].itemType)
            {
                payConfig = DataManager.Instance.PayConfigItems[i];
                break;
            }
        }
        return payConfig;//没有配置该道具
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void ExitGame()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
}

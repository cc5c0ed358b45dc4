/*
 * Lazily created singleton that keeps item counts in PlayerPrefs under "Item" plus the numeric
 * item id, with 0 for unset keys. Adding and using both go through DealChangeItem, which refuses
 * any change that would take a count below zero and saves PlayerPrefs after each accepted change.
 */
using UnityEngine;

public class ItemManager
{
    private static ItemManager mInstance;

    public static ItemManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new ItemManager();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// 获取物品个数
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public int GetItem(ItemIdEnum itemId)
    {
        return PlayerPrefs.GetInt("Item" + (int)itemId, 0);
    }

    /// <summary>
    /// 添加物品
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="num"></param>
    public void AddItem(ItemIdEnum itemId, int num)
    {
        DealChangeItem((int)itemId, num);
    }

    /// <summary>
    /// 消耗物品添加返回结果
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public bool UseItem(ItemIdEnum itemId, int num)
    {
        return DealChangeItem((int)itemId, -num);
    }

    bool DealChangeItem(int itemId, int nums)
    {
        bool result = false;

        int num = PlayerPrefs.GetInt("Item" + itemId, 0);
        // A spend is accepted only if the stored count covers it: with 3 stored, UseItem of 5
        // gives -5, 3 >= 5 fails and false comes back with the count unchanged, while UseItem of 3
        // leaves 0. A negative AddItem passes through the same check.
        if (nums >= 0 || num >= -nums)
        {
            num += nums;
            PlayerPrefs.SetInt("Item" + itemId, num);
            PlayerPrefs.Save();
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

}

/*
 * Loads cross-promotion entries, from testData in the editor and from GMGSDK.GetGamePromotionData
 * otherwise, keeps at most two picked at random, and downloads each entry's icon, banner and img
 * in turn with up to three tries each. GetPromontion returns a random finished entry that has the
 * textures the caller asks for. OpenUrl passes a click and its position to the entry's clickEvt.
 * instance is the last awakened copy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 内推管理类
/// </summary>
public class PromotionManager : MonoBehaviour
{
    public static PromotionManager instance;
    /// <summary>
    /// Set when the first entry finishes downloading, not when all of them have.
    /// </summary>
    public bool isLoadDate = false;

    private PromotionDataVO[] data;
    private bool isLoadData = false;

    //重试次数
    const int ERROR_COUNT = 3;

    /// <summary>
    /// Reused buffer of candidate indexes for GetPromontion.
    /// </summary>
    List<int> randomList = new List<int>();

    //测试数据
    public List<GameShowData> testData = new List<GameShowData>();

    private void Awake()
    {
        instance = this;
    }

    //预载数据
    public void LoadData()
    {
        if (UnityEngine.Application.isEditor)
        {
            // The callback trims the list it receives, so in the editor testData itself is cut to
            // two entries.
            LoadDataCallback(testData);
        }
        else
        {
            GMGSDK.GetGamePromotionData(false, 1, this.LoadDataCallback);
        }
    }

    void LoadDataCallback(List<GameShowData> dataList)
    {
        // A null or empty result leaves any earlier data in place.
        if (dataList == null || dataList.Count == 0)
        {
            return;
        }

        //随机保留两条内推数据
        while (dataList.Count > 2)
        {
            // Random indexes are removed until two remain: five entries lose three.
            dataList.RemoveAt(UnityEngine.Random.Range(0, dataList.Count));
        }


        // data is assigned before the downloads start, so GetPromontion sees the entries at once
        // but skips them until isDone.
        data = new PromotionDataVO[dataList.Count];
        for (int i = 0; i < dataList.Count; i++)
        {
            PromotionDataVO vo = new PromotionDataVO();
            vo.gameData = dataList[i];
            data[i] = vo;
        }

        StartCoroutine(DownImg());
    }

    public void OpenUrl(PromotionPos pos, GameShowData vo)
    {
        if (vo == null)
        {
            return;
        }
        vo.clickEvt(((int)pos));
    }

    IEnumerator DownImg()
    {
        for (int i = 0; i < data.Length; i++)
        {
            PromotionDataVO vo = data[i];
            int count = ERROR_COUNT;
            // count-- > 0 runs with count 3, 2 and 1, giving three tries.
            while (count-- > 0)
            {
                //加载Icon
                WWW iconWWW = new WWW(vo.gameData.icon);
                yield return iconWWW;

                //加载是否成功
                //检测加载的icon是否是1x1的空图片。
                // Each read of texture makes a new copy, so it is read once.
                Texture2D iconTexture = string.IsNullOrEmpty(iconWWW.error) ? iconWWW.texture : null;
                // Images 32 pixels wide or narrower count as failures and are retried like errors.
                if (iconTexture != null && iconTexture.width > 32)
                {
                    vo.iconTexture = iconTexture;
                    break;
                }
                else
                {
                    // After three failures the texture field stays null.
                    iconWWW.Dispose();
                    iconWWW = null;
                }
            }


            count = ERROR_COUNT;
            while (count-- > 0)
            {
                //加载Banner
                WWW bannerWWW = new WWW(vo.gameData.banner);
                yield return bannerWWW;

                //加载是否成功
                Texture2D bannerTexture = string.IsNullOrEmpty(bannerWWW.error) ? bannerWWW.texture : null;
                if (bannerTexture != null && bannerTexture.width > 32)
                {
                    vo.bannerTexture = bannerTexture;
                    break;
                }
                else
                {
                    bannerWWW.Dispose();
                    bannerWWW = null;
                }
            }

            count = ERROR_COUNT;
            while (count-- > 0)
            {
                //加载Img
                WWW imgWWW = new WWW(vo.gameData.img);
                yield return imgWWW;

                //加载是否成功
                Texture2D imgTexture = string.IsNullOrEmpty(imgWWW.error) ? imgWWW.texture : null;
                if (imgTexture != null && imgTexture.width > 32)
                {
                    vo.imgTexture = imgTexture;
                    break;
                }
                else
                {
                    imgWWW.Dispose();
                    imgWWW = null;
                }
            }

            // isDone is set even when downloads failed; GetPromontion then filters on the texture
            // fields.
            vo.isDone = true;


            Debug.Log("内推加载完成:" + vo.gameData.downloadUrl + " icon:" + vo.iconTexture + " banner:" + vo.bannerTexture + " img:" + vo.imgTexture);

            // Set inside the loop, so it turns true after the first entry.
            isLoadDate = true;
        }
    }

    public PromotionDataVO GetPromontion(PromotionType type, bool hasDetail)
    {
        if (data == null || data.Length == 0)
        {
            return null;
        }

        randomList.Clear();

        for (int i = 0; i < data.Length; i++)
        {
            PromotionDataVO vo = data[i];
            if (!vo.isDone)
            {
                continue;
            }

            bool result = false;

            //检测数据
            if (type == PromotionType.ICON)
            {
                result = vo.iconTexture != null;
            }
            else if (type == PromotionType.Banner)
            {
                result = vo.bannerTexture != null;
            }

            // With hasDetail, an entry also needs imgTexture, so one with an icon but no img is
            // skipped.
            if (result && hasDetail)
            {
                result = vo.imgTexture != null;
            }


            if (result)
            {
                randomList.Add(i);
            }
        }

        //随机数据
        if (randomList.Count > 0)
        {
            int result = 0;

            // A single candidate needs no random draw.
            if (randomList.Count == 1)
            {
                result = randomList[0];
            }
            else
            {
                // Random.Range with ints excludes the upper bound, so every candidate index can be
                // drawn.
                result = randomList[Random.Range(0, randomList.Count)];
            }
            return data[result];
        }

        return null;
    }

    /// <summary>
    /// Runs from the component's context menu in the inspector and logs each entry's textures
    /// beside their URLs.
    /// </summary>
    [ContextMenu("输出Data")]
    public void LogTestData()
    {
        if (data == null || data.Length == 0)
        {
            Debug.Log("数据为空");
            return;
        }

        for (int i = 0; i < data.Length; i++)
        {
            PromotionDataVO vo = data[i];
            Debug.Log(i + " Icon：[" + vo.iconTexture + "] -- [" + vo.gameData.icon + "]");
            Debug.Log(i + " Banner：[" + vo.bannerTexture + "] -- [" + vo.gameData.banner + "]");
            Debug.Log(i + " Img：[" + vo.imgTexture + "] -- [" + vo.gameData.img + "]");
        }
    }
}

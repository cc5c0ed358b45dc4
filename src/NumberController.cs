/*
 * Rolls a row of digit columns to show a number like an odometer. SetTargetNumber hides every
 * digit image, splits the target into zero-padded digits in eachBitNums and starts a coroutine
 * that walks the columns left to right. Leading zero columns stay hidden. From the first nonzero
 * digit on, every remaining column is shown and spins endlessly, and each column's stopping roll
 * starts one interval after the previous one. The column tweens run on unscaled time, and
 * OnDisable kills them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
public class NumberController : MonoBehaviour
{




    /// <summary>
    /// Only the first 4 entries are written, because numbers are padded to 4 digits. The loop in
    /// SetDelaySlideNumber walks one entry per digit column.
    /// </summary>
    public int[] eachBitNums = new int[8];        //分析得到的数每一位数
    private int targetNumber;                     //需要得到的目标数目
    public float intervalTime = 0.2f;             //卷动动画间隔
    public GameObject[] numberObjs;                //4张图片
    public Transform[] numberParents;               //图片位置四个
    private float originPosY;                       //原来卷动的位置
    public GameObject numberPanel;
    private bool isFinalState;


    private void Awake()
    {
        // Every column is positioned from this one value, so all numberParents are expected to
        // share the first one's local Y; digit d rests at originPosY + d * 50.
        originPosY = numberParents[0].transform.localPosition.y;
    }

    //初始发现有图片卷动象征速度的，删除掉
    private void SetInit()
    {
        for (int i = 0; i < numberObjs.Length; i++)
        {
            numberObjs[i].SetActive(false);
        }
    }

    private void OnDisable()
    {
        // DOTween keeps updating tweens on disabled objects, so the spin and roll tweens of
        // visible columns are killed here.
        for (int i = 0; i < numberParents.Length; i++)
        {
            if (numberParents[i].gameObject.activeSelf == true)
            {
                numberParents[i].DOKill();
            }
        }

    }

    //传入目标数字
    public void SetTargetNumber(int target)
    {
        SetInit();
        targetNumber = target;
        SetAnalysisNumber(targetNumber);


    }

    //始终缓慢向下滚动
    public void SetAlwaysSlideNumber(Transform numberparent)
    {
        // n is 0 to 9, because the upper bound is exclusive. Example n = 3: the column starts at
        // originPosY + 150 and loops toward originPosY + 300, so the columns spin from different
        // offsets.
        int n = UnityEngine.Random.Range(0, 10);        //随机向下走
        numberparent.transform.localPosition = new Vector3(numberparent.transform.localPosition.x, originPosY + n * 50, numberparent.transform.localPosition.z);

        numberparent.DOLocalMoveY(originPosY + 450-n*50, intervalTime).SetLoops(-1).SetUpdate(true);

    }

    //传入卷动的父类title
    public void SetSlideNumber(Transform numberparent, int bitnumber)
    {
        // Stops the endless spin from SetAlwaysSlideNumber before rolling; without it two tweens
        // would drive the same position.
        numberparent.DOKill();
        numberparent.transform.localPosition = new Vector3(numberparent.transform.localPosition.x, originPosY, numberparent.transform.localPosition.z);
        // One full pass over the strip, then a reset to the start and a second tween that stops on
        // the digit. Example bitnumber 7: the column ends at originPosY + 350 after two intervals.
        numberparent.DOLocalMoveY(originPosY + 450, intervalTime).SetUpdate(true).OnComplete (() => {
            numberparent.transform.localPosition = new Vector3(numberparent.transform.localPosition.x, originPosY, numberparent.transform.localPosition.z);
            numberparent.DOLocalMoveY(originPosY + bitnumber * 50, intervalTime).SetUpdate(true).OnComplete(() => {
                if (isFinalState)
                {
                    isFinalState = false;
                }
                numberparent.DOKill();
            });
        });

    }

    private void SetAnalysisNumber(int target)
    {
        // Expects a non-negative target, because a '-' becomes its own character and Int32.Parse
        // throws on it. Example 305 gives "0305", so eachBitNums starts 0, 3, 0, 5; each digit
        // beyond four takes one more entry, up to the array's 8.
        string tempbit = target.ToString().PadLeft(4, '0');
        char[] digits = tempbit.ToCharArray();
        for (int i = 0; i < digits.Length; i++)
        {
            eachBitNums[i] = Int32.Parse(digits[i].ToString());

        }

        StartCoroutine(SetDelaySlideNumber());

    }

    IEnumerator SetDelaySlideNumber()
    {
       
        bool isFirstNonZeroFound = false;
        for (int i = 0; i < numberParents.Length; i++)
        {
            if (isFirstNonZeroFound == false)
            {
                // Leading zero columns are skipped and stay hidden from SetInit, so a target of 0
                // shows nothing and rolls no column.
                if (eachBitNums[i] == 0)
                {
                    continue;
                }
                else
                {
                    isFirstNonZeroFound = true;
                    // Index j is used for both numberObjs and numberParents, so the two arrays
                    // must be the same length.
                    for (int j = i; j < numberObjs.Length; j++)
                    {
                        numberObjs[j].SetActive(true);
                        SetAlwaysSlideNumber(numberParents[j]);
                    }

                    if (i == numberParents.Length - 1)
                    {
                        isFinalState = true;
                    }
                    numberPanel.transform.DOScale(new Vector3(2, 2, 1), 0.1f).SetLoops(1, LoopType.Yoyo).SetUpdate(true);
                    SetSlideNumber(numberParents[i], eachBitNums[i]);
                    // The wait staggers the columns so they settle from left to right.
                    yield return new WaitForSeconds(intervalTime);
                }
            }
            else
            {
                if (i == numberParents.Length - 1)
                {
                    isFinalState = true;
                    numberPanel.transform.DOScale(new Vector3(1, 1, 1), 0.1f).SetLoops(1, LoopType.Yoyo).SetDelay(0.3f);
                }

                SetSlideNumber(numberParents[i], eachBitNums[i]);
                yield return new WaitForSeconds(intervalTime);
            }
            
        }



      
    }

}

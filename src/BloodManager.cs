/*
 * Each left mouse release hides the next bloodList entry and shows the boomBloodList entry at the
 * same index, counting down from index 7 to 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class BloodManager : MonoBehaviour
{
    public static BloodManager instance = null;
    public List<GameObject> bloodList;
    public List<GameObject> boomBloodList;
    int bloodCount;
    // Use this for initialization
    void Start()
    {
        bloodCount = 8;

    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetMouseButtonUp(0))
        {
            DestroyBlood();
        }
    }


    public void DestroyBlood()
    {
        if (bloodCount <= 0)
            return;
        // On the first release bloodList[7] is hidden, boomBloodList[7] is shown and the count
        // drops from 8 to 7. Both lists need at least 8 entries, and after eight releases nothing
        // more happens.
        bloodList[bloodCount - 1].SetActive(false);
        boomBloodList[bloodCount - 1].SetActive(true);
        bloodCount -= 1;
    }
}

/*
 * Holds guide data and moves a button into the guide layer at a given local position, placing
 * figer at that same local position.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class UIGuide //引导数据
{
    public int guideId;
    public Transform btnParent;
    public Vector3 btnPos;
}
public class UIGridePanel : MonoBehaviour
{
    public static UIGridePanel instance;

    public Transform figer;

    public Transform buttenParent;


    void Start()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void SetButtenPos(Transform btn, Vector3 pos)
    {
        btn.SetParent(buttenParent);
        btn.localPosition = pos;
        figer.localPosition = pos;
    }




}

/*
 * Routes clicks on two column buttons to SetFirstColumn and SetSecondColumn, whose bodies are
 * empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrueGunColumnPagePanel : MonoBehaviour
{

    public Button column1;
    public Button column2;


    void Start()
    {
        // Both buttons share one handler, which tells them apart by the clicked object.
        EventTriggerListener.Get(column1.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(column2.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == column1.gameObject)
        {
            SetFirstColumn();
        }
        if (go == column2.gameObject)
        {
            SetSecondColumn();
        }
    }

    public void SetFirstColumn()
    {


    }

    public void SetSecondColumn()
    {

    }
}

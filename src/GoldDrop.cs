using UnityEngine;
using DG.Tweening;

/// <summary>
/// 金币掉落 from a gold crate (the gold is already credited): the coins rise for showTm with the
/// gold pop-up following them, then go back to the pool.
/// </summary>
public class GoldDrop : MonoBehaviour
{
    public float riseHeight = 1;
    public float showTm = 1.5f;

    public void SetInit(int goldCnt, Vector3 pos)
    {
        transform.DOKill();
        transform.position = pos;
        transform.DOMoveY(pos.y + riseHeight, showTm);
        GamePanel.instance.SetCreatGetDoldNum(pos, transform);
        MyTool.SetCoroutine(this, () => gameObject.SetActive(false), showTm);
    }
}

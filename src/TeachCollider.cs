using UnityEngine;
using GameDataEditor;
using DG.Tweening;

public class TeachCollider : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        // This only reacts in chapter index 0, and only to enemy-layer colliders: the next hint of
        // 滑动, 开火, 换子弹 shows, once each, and never over a hint still showing.
        if(DataManager.Instance.curSelectChapterI==0)
        {
            if(other.gameObject.layer == ConstData.EnemyLayer)
            {
                if (GamePanel.instance.guideI <= (int)TeachEnum.换子弹 && !GamePanel.instance.guidePanel.gameObject.activeSelf)
                {
                    GamePanel.instance.ShowGuide((TeachEnum)GamePanel.instance.guideI++);
                }
            }
        }
    }
}

using UnityEngine;
using GameDataEditor;
using DG.Tweening;

public class TeachCollider : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        // This only reacts in chapter index 0, and only to enemy-layer colliders.
        if(DataManager.Instance.curSelectChapterI==0)
        {
            if(other.gameObject.layer == ConstData.EnemyLayer)
            {
            }
        }
    }
}

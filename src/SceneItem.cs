/*
 * Pickup item, usually spawned by WoodenBox, that applies its effect when SetDead is called and
 * then hides itself. SetInit supplies the type and amount. A pig head is pushed upward when
 * enabled and ignores SetDead for its first second.
 */
using DG.Tweening;
using GameDataEditor;
using UnityEngine;

public class SceneItem : MonoBehaviour
{
    public SceneItemType curType;
    public GameObject deadEffectObj;
    Collider curBoxCollider;
    Transform curTransform;
    bool isInvincible;
    public int cntAdd;

    void Awake()
    {
        curTransform = transform;
        curBoxCollider = GetComponent<Collider>();
    }

    public void SetInit(SceneItemType type,int add)
    {
        cntAdd = add;
        curType = type;
    }

    /// <summary>
    /// Clears tweens left over from an earlier use of this object.
    /// </summary>
    private void OnEnable()
    {
        transform.DOKill();
        if (curType == SceneItemType.PigHead)
        {
            isInvincible = true;
            Rigidbody rigbody = GetComponent<Rigidbody>();
            rigbody.AddForce(Vector3.up * 5, ForceMode.Impulse);
            // Releases the one-second protection, so the pig head cannot be collected during its
            // upward launch.
            MyTool.SetCoroutine(this, () =>
            {
                isInvincible = false;
            }, 1f, false);
        }
        else
        {
            isInvincible = false;
        }
    }
    /// <summary>
    /// Hp heals by cntAdd and counts a task; Gold adds cntAdd to the saved gold; PigHead starts a
    /// 13 s pig effect. Every type spawns the effect and hides the item.
    /// </summary>
    public void SetDead()
    {
        if (isInvincible)
        {
            return;
        }
        if (curType == SceneItemType.Hp)
        {
            Player.instance.AddHp(cntAdd);
            GamePanel.instance.SetShootWoodenCreatThing(curType);
            TaskManager.instence.curFullBloodPassNum++;
        }
        else if (curType == SceneItemType.Gold)
        {
            DataManager.Instance.goldNum += cntAdd;
            DataManager.Instance.SetSaveData();
        }
        else if (curType == SceneItemType.PigHead)
        {
            LevelManager.instance.SetEnemyBecomePig(13f);
            GamePanel.instance.SetShootWoodenCreatThing(curType);
            TaskManager.instence.curShotBoxNum++;
            SoundManager.self.SetEffectAC(SoundManager.self.pigHeadHitAudioClip);
        }
        ResourcePool.Instance.Spawn(deadEffectObj, curTransform.position, Quaternion.identity);
        gameObject.SetActive(false);
    }
}

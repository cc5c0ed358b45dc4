/*
 * Explosive box that detonates when hit, or after flying in an arc onto the camera position when
 * isMoveOilBox is set. Detonation sets isDead first, applies the variant's own effect, damages the
 * enemies within damageRadius and then calls SetDead, which hides the box, spawns the effect,
 * plays sounds and shakes the camera. Through the isDead guard in ReceiveAttack, chained boxes
 * each explode once.
 */
using DG.Tweening;
using UnityEngine;

public class OilBox : MonoBehaviour
{
    public GameObject DeadEffect;
    Transform MyTF;
    /// <summary>
    /// Captured once in SetMove, so the box lands where the camera was at launch.
    /// </summary>
    Vector3 tarPos;
    [VisibilityWithBool("isMoveOilBox", true)]
    public float MoveTm;
    [VisibilityWithBool("isMoveOilBox", true)]
    public float MoveDistanceY;
    float DistanceToTarget;
    public bool isMoveOilBox;
    [VisibilityWithBool("isMoveOilBox", true)]
    public Transform rotateTf;
    public float damageRadius;
    [System.NonSerialized]
    public bool isDead;
    AttackParam ap = new AttackParam();
    public OilBox[] relationOilBox;
    bool isMove= true;

    void Awake()
    {
        MyTF = transform;
    }

    private void OnEnable()
    {
        isDead = false;
    }

    /// <summary>
    /// With MoveTm 2, the box rises MoveDistanceY during the first second, falls to tarPos.y during
    /// the next, and moves linearly in X and Z for the whole 2 s; the Z tween's completion triggers
    /// detonation.
    /// </summary>
    void PathMove()
    {
        MyTF.DOMoveY(MyTF.position.y + MoveDistanceY, MoveTm / 2).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            MyTF.DOMoveY(tarPos.y, MoveTm / 2).SetEase(Ease.InQuad);
        });
        MyTF.DOMoveX(tarPos.x, MoveTm).SetEase(Ease.Linear);
        MyTF.DOMoveZ(tarPos.z, MoveTm).SetEase(Ease.Linear).OnComplete(() =>
        {
            SetDamageToRole();
        });
    }

    public void SetMove()
    {
        isMove = true;
        tarPos = CameraManager.instance.curTransform.position;
        DistanceToTarget = Vector3.Distance(MyTF.position, tarPos);

        rotateTf.GetComponent<DoRotate>().enabled = true;
        PathMove();
    }


    private void SetDamageToRole()
    {
        // Set before the related boxes are hit, so a box that points back at this one returns at
        // once.
        isDead = true;
        if (isMoveOilBox)
        {
            // A moving box under an Enemy kills that enemy outright; a box with no Enemy parent
            // costs the player 1 damage when it lands within damageRadius of the camera.
            if (MyTF.GetComponentInParent<Enemy>() != null)
            {
                if (!MyTF.GetComponentInParent<Enemy>().isDead)
                {
                    ap.damage = int.MaxValue;
                    ap.enemySite = EnemySite.Body;
                    ap.hitPoint = Vector3.zero;
                    ap.isSpecialDead = true;
                    ((Enemy)MyTF.GetComponentInParent<Enemy>()).ReceiveAttack(ap);
                }
            }
            else
            {
                if (Vector3.Distance(MyTF.position, CameraManager.instance.curTransform.position) <= damageRadius)
                {
                    ap.damage = 1;
                    ap.enemySite = EnemySite.Body;
                    ap.hitPoint = Vector3.zero;
                    Player.instance.ReceiveAttack(ap);
                }
            }
        }
        else
        {
            for(int i=0;i< relationOilBox.Length; i++)
            {
                relationOilBox[i].ReceiveAttack(int.MaxValue);
            }
        }

        // Walking from the end keeps the remaining indices valid if an enemy leaves the list
        // during ReceiveAttack.
        for (int i = LevelManager.instance.LevelEnemys.Count - 1; i >= 0; i--)
        {
            // The shared AttackParam is refilled on each pass: bosses take 20% of HP (HP 1000
            // gives 200), 胖普通怪 takes 50%, and every other enemy takes int.MaxValue.
            ap.damage = int.MaxValue;
            ap.enemySite = EnemySite.Body;
            ap.hitPoint = Vector3.zero;
            ap.isSpecialDead = true;
            if (LevelManager.instance.LevelEnemys[i].isBoss)
            {
                ap.damage = LevelManager.instance.LevelEnemys[i].HP * 0.2f;
            }
            else if (LevelManager.instance.LevelEnemys[i].curMonsterId == MonsterId.胖普通怪)
            {
                ap.damage = LevelManager.instance.LevelEnemys[i].HP * 0.5f;
            }

            if (!LevelManager.instance.LevelEnemys[i].isDead)
            {
                if (Vector3.Distance(LevelManager.instance.LevelEnemys[i].curTransform.position, MyTF.position) <= damageRadius)
                {
                    LevelManager.instance.LevelEnemys[i].ReceiveAttack(ap);
                }
            }
        }
        SetDead();
    }

    public void ReceiveAttack(int damage)
    {
        if (isDead)
        {
            return;
        }
        SetDamageToRole();
    }
    private void SetDead()
    {
        // Stops any flight tweens still running, so a box shot in mid-flight does not go on to
        // detonate again.
        MyTF.DOKill();
        gameObject.SetActive(false);
        ResourcePool.Instance.Spawn(DeadEffect, MyTF.position, Quaternion.identity);
        SoundManager.self.SetEffectAC(SoundManager.self.oilBoxDeadAudioClip);
        SoundManager.self.SetPlayPlayerSpeak(SoundManager.self.oilBoxDeadPlayerAc);
        CameraManager.instance.CameraShake(CameraShakeType.VerticalShark, 0.04f, 0.035f, 0.05f, 0.02f);
    }
}

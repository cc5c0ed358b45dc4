using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public enum CameraShakeType
{
    VerticalShark, // 上下震动
}

/// <summary>
/// 主镜头. The rig is this object (curTransform, follows the player's head and turns to aim) >
/// tremblingTf (shakes, tilts on death, hidden during camera events) > mainCameraTf > playerGun.
/// Fires through the gun, switches the near (sniper) view, locks on enemies, and tells GamePanel
/// about enemies out of view on the left or right, which QuickChangeCamera turns to. A drag on
/// the screen turns the view.
/// </summary>
public class CameraManager : MonoBehaviour
{
    public static CameraManager instance;

    [System.NonSerialized]
    public Transform curTransform;
    public Camera mainCameraTf;
    public PlayerGun playerGun;
    public Transform tremblingTf;
    [Header("是否允许震屏")]
    public bool isCameraCanTrembling = true;
    [Header("快速转向时间")]
    public float quickRotateTm = 0.2f;
    [System.NonSerialized]
    public bool isViewNear;

    Transform followTarget;
    bool isLock;
    Vector3 lockPos;
    Enemy leftEnemy, rightEnemy;
    Coroutine shakeCoroutine;
    bool isDrag;
    Vector3 dragPos;

    void Awake()
    {
        instance = this;
        curTransform = transform;
    }

    void Update()
    {
        CheckDrag();
        CheckSideEnemy();
    }

    /// <summary>
    /// While the screen is held, its movement turns the view at GamePanel's crossStarMoveSpeed (the
    /// press itself only takes the position); a drag ends the drag hint (滑动) when it shows.
    /// </summary>
    void CheckDrag()
    {
        if (!Input.GetMouseButton(0) || GamePanel.instance == null)
        {
            isDrag = false;
            return;
        }
        Vector3 delta = (Input.mousePosition - dragPos) * GamePanel.instance.crossStarMoveSpeed;
        if (isDrag && delta != Vector3.zero)
        {
            curTransform.eulerAngles += new Vector3(-delta.y, delta.x, 0);
            if (GuidePanel.Instance != null && GuidePanel.Instance.DragObj.activeSelf)
            {
                GuidePanel.Instance.SetGuidePanelInit();
            }
        }
        isDrag = true;
        dragPos = Input.mousePosition;
    }

    void LateUpdate()
    {
        if (followTarget != null)
        {
            curTransform.position = followTarget.position;
        }
        // A locked view keeps on the locked enemy's head as it moves.
        if (isLock)
        {
            if (LevelManager.instance.curLockedEnemy != null)
            {
                lockPos = LevelManager.instance.curLockedEnemy.headPoint.position;
            }
            LookAt(lockPos);
        }
    }

    public void SetFollowTarget(Transform target)
    {
        followTarget = target;
        if (target != null)
        {
            curTransform.position = target.position;
        }
    }

    /// <summary>
    /// 开火: only while the level runs and a gun (not a thrown skill) is in hand.
    /// </summary>
    public void SetFireBullet()
    {
        if (playerGun.curGunProperty == null || GameManager.instance.gamestate != GameState.GameRun)
        {
            return;
        }
        playerGun.SetFireBullet();
    }

    /// <summary>
    /// Toggles the near (scope) view: the gun moves to its aiming pose and the scope image shows.
    /// </summary>
    public void ChangeView()
    {
        if (playerGun.curGunProperty == null)
        {
            return;
        }
        isViewNear = !isViewNear;
        playerGun.ChangeView(isViewNear);
        GamePanel.instance.ShowJuJi(isViewNear);
    }

    public void LockEnemy(Vector3 pos)
    {
        isLock = true;
        lockPos = pos;
        curTransform.DOKill();
        LookAt(pos);
    }

    /// <summary>
    /// The view stays where the lock left it.
    /// </summary>
    public void SetUnlockCamera()
    {
        isLock = false;
    }

    /// <summary>
    /// Turns to the nearest enemy out of view on that side, or a quarter turn when there is none.
    /// </summary>
    public void QuickChangeCamera(bool isLeft)
    {
        Enemy enemy = isLeft ? leftEnemy : rightEnemy;
        float y;
        if (enemy != null)
        {
            y = Quaternion.LookRotation(enemy.curTransform.position - curTransform.position).eulerAngles.y;
        }
        else
        {
            y = curTransform.eulerAngles.y + (isLeft ? -90 : 90);
        }
        curTransform.DOKill();
        curTransform.DOLocalRotate(new Vector3(0, y, 0), quickRotateTm);
    }

    /// <summary>
    /// After a player event turns the hero, the view turns to face the same way.
    /// </summary>
    public void SetRoleRotate()
    {
        curTransform.DOKill();
        curTransform.DOLocalRotate(new Vector3(0, Player.instance.curTransform.eulerAngles.y, 0), 0.5f);
    }

    /// <summary>
    /// The view keels over on death and rights itself on revival.
    /// </summary>
    public void SetPlayerDeadCamera(bool isDead)
    {
        tremblingTf.DOKill();
        tremblingTf.DOLocalRotate(isDead ? new Vector3(20, 0, 40) : Vector3.zero, isDead ? 0.5f : 0.3f);
    }

    /// <summary>
    /// Kicks tremblingTf to alternate sides, strength first, every duration seconds, the kick
    /// shrinking by attenuation until it drops below minStrength (at least one kick).
    /// </summary>
    public void CameraShake(CameraShakeType type, float strength, float attenuation, float minStrength, float duration)
    {
        if (!isCameraCanTrembling)
        {
            return;
        }
        if (shakeCoroutine != null)
        {
            StopCoroutine(shakeCoroutine);
        }
        shakeCoroutine = StartCoroutine(Shake(strength, attenuation, minStrength, duration));
    }

    // VerticalShark, the only type: up and down.
    IEnumerator Shake(float strength, float attenuation, float minStrength, float duration)
    {
        float sign = 1;
        do
        {
            tremblingTf.localPosition = Vector3.up * strength * sign;
            sign = -sign;
            yield return new WaitForSeconds(duration);
            strength -= attenuation;
        } while (strength >= minStrength);
        tremblingTf.localPosition = Vector3.zero;
        shakeCoroutine = null;
    }

    void LookAt(Vector3 pos)
    {
        Vector3 dir = pos - curTransform.position;
        if (dir.magnitude > 0.01f)
        {
            curTransform.rotation = Quaternion.LookRotation(dir);
        }
    }

    /// <summary>
    /// Finds the nearest living enemy out of view on each side and shows the side tips.
    /// </summary>
    void CheckSideEnemy()
    {
        if (GamePanel.instance == null || LevelManager.instance == null)
        {
            return;
        }
        leftEnemy = rightEnemy = null;
        float leftDis = float.MaxValue, rightDis = float.MaxValue;
        List<Enemy> enemys = LevelManager.instance.LevelEnemys;
        for (int i = 0; i < enemys.Count; i++)
        {
            if (enemys[i] == null || enemys[i].isWillDead)
            {
                continue;
            }
            Vector3 pos = enemys[i].curTransform.position;
            Vector3 view = mainCameraTf.WorldToViewportPoint(pos);
            if (view.z > 0 && view.x >= 0 && view.x <= 1)
            {
                continue;
            }
            float dis = Vector3.Distance(pos, curTransform.position);
            if (curTransform.InverseTransformPoint(pos).x < 0)
            {
                if (dis < leftDis)
                {
                    leftDis = dis;
                    leftEnemy = enemys[i];
                }
            }
            else if (dis < rightDis)
            {
                rightDis = dis;
                rightEnemy = enemys[i];
            }
        }
        GamePanel.instance.CheckEnemyleftOrRight(leftEnemy != null, rightEnemy != null, leftDis, rightDis);
    }
}

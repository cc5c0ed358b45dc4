/*
 * Spawns a skill's effects when enabled, each group either at once or after its own delay counted
 * down in Update. A group is placed relative to the owning role or its target, optionally dropped
 * to the ground, then offset in the role's local axes. Its effects are either pooled prefabs
 * spawned at that point or existing child objects that are switched on and registered with the
 * role through SetObjInRole. A spawned FlyBullet gets its damage from the owning enemy's config
 * entry.
 */
using UnityEngine;

/// <summary>
/// 技能特效显示
/// </summary>
public class ShowSkillEffect : MonoBehaviour
{
    #region 变量

    public enum CreatPoint { Self, Target };

    [System.Serializable]
    public class EffectNeedShow
    {
        /// <summary>
        /// True means effectTF, an existing object, is switched on; false means Obj is spawned from
        /// the pool.
        /// </summary>
        public bool isAlreadCreatWithRoleBase;
        [VisibilityWithBool("isAlreadCreatWithRoleBase", false)]
        public GameObject Obj;
        [VisibilityWithBool("isAlreadCreatWithRoleBase", true)]
        public Transform effectTF;
    }
    [System.Serializable]
    public class Spawn
    {
        public EffectNeedShow[] EffectNeedShows;
        public float delayTime; // 延迟时间
        [System.NonSerialized]
        public float curDelayTime;

        public bool isOnGround;
        public Vector3 addPointLocalV3;

        public bool isChangeRotate;
        /// <summary>
        /// 起始位置的参考坐标
        /// </summary>
        public CreatPoint startPoint;
    }

    // 技能实例化配置数组
    public Spawn[] spawns;
    
    protected RoleBase roleBase;

    // 技能剩余时间
    private float curFireTime;

    /// <summary>
    /// 目標
    /// </summary>
    private RoleBase target;

    /// <summary>
    /// 角色位置
    /// </summary>
    private Transform thisTF;

    #endregion

    #region 技能管理部分
    private void Awake()
    {
        thisTF = transform;
        // The role is looked up on this object or its parents; Awake runs before OnEnable, so it
        // is ready there.
        roleBase = GetComponentInParent<RoleBase>();
    }

    private void OnEnable()
    {
        // An enemy's skill aims at the player.
        target = Player.instance;
        // 创建特效
        for (int i = 0; i < spawns.Length; i++)
        {
            // With delays 0 and 0.5, the first group spawns now and the second about 0.5 s later
            // through Update.
            if (spawns[i].delayTime > 0)
            {
                spawns[i].curDelayTime = spawns[i].delayTime;
            }
            else
                SetSpawn(spawns, i);
        }
        // The skill object itself is registered with the role after the immediate spawns.
        roleBase.SetObjInRole(gameObject);
    }

    /// <summary>
    /// 检测延迟生成
    /// </summary>
    private void SetCheckDelaySpawn()
    {
        for (int i = 0; i < spawns.Length; i++)
        {
            // Only positive countdowns are stepped; once one reaches zero its group spawns and
            // stays at or below zero, so it spawns once per enable.
            if (spawns[i].curDelayTime > 0)
            {
                spawns[i].curDelayTime -= Time.deltaTime;
                if (spawns[i].curDelayTime <= 0)
                {
                    SetSpawn(spawns, i);
                }
            }
        }
    }

    /// <summary>
    /// 检测技能有效时间
    /// </summary>
    private void SetCheckSkilled()
    {
        curFireTime -= Time.deltaTime;
        if (curFireTime <= 0)
            gameObject.SetActive(false);
    }


    /// <summary>
    /// 创建特效
    /// </summary>
    /// <param name="spawns"></param>
    /// <param name="index"></param>
    private void SetSpawn(Spawn[] spawns, int index)
    {
        Vector3 initPoint;
        //参考Self
        if (spawns[index].startPoint == CreatPoint.Self)
        {
            initPoint = roleBase.transform.position;
        }
        else
        {
            initPoint = getTargetPosition();
        }

        // 是否贴地
        if (spawns[index].isOnGround)
        {
            RaycastHit hit;
            // Ground snap casts 100 units down from the start point, and keeps the start point when
            // nothing is hit.
            if (Physics.Raycast(initPoint, -Vector3.up, out hit, 100, ConstData.GroundLayerMask))
            {
                initPoint = hit.point;
            }
        }
        // The offset uses the role's axes scaled by this object's x scale: an offset of (0,0,2) at
        // scale 0.5 places the effect 1 unit in front of the role.
        initPoint += roleBase.transform.TransformDirection(spawns[index].addPointLocalV3 * thisTF.lossyScale.x);
        // 生成特效列表
        for (int i = 0; i < spawns[index].EffectNeedShows.Length; i++)
        {
            if (spawns[index].EffectNeedShows[i].isAlreadCreatWithRoleBase == false)
            {
                // The effect copies the role's rotation only when isChangeRotate is set.
                GameObject effectInstance = ResourcePool.Instance.Spawn(spawns[index].EffectNeedShows[i].Obj, initPoint, spawns[index].isChangeRotate ? Quaternion.Euler(roleBase.transform.eulerAngles) : Quaternion.identity).gameObject;
                if (effectInstance.GetComponent<FlyBullet>() != null)
                {
                    Enemy e = roleBase as Enemy;
                    // Damage is read from enemyConfigdata by the owning Enemy's monster id and
                    // then its level.
                    effectInstance.GetComponent<FlyBullet>().damage = ConfigData.Instance().enemyConfigdata[(int)e.curMonsterId][e.level].atk;
                }
            }
            else
            {
                spawns[index].EffectNeedShows[i].effectTF.gameObject.SetActive(true);
                roleBase.SetObjInRole(spawns[index].EffectNeedShows[i].effectTF.gameObject);
            }

        }
    }

    /// <summary>
    /// 獲取目標坐標
    /// </summary>
    /// <returns></returns>
    private Vector3 getTargetPosition()
    {
        Vector3 pos = Vector3.zero;
        // For a player this returns the world origin; for others the player, set in OnEnable.
        if (roleBase.GetComponent<Player>() == null)
        {
            pos = target.curTransform.position;
        }
        return pos;
    }
    #endregion

    #region UNITY部分

    private void Update()
    {
        SetCheckDelaySpawn();
    }

  
    #endregion
}

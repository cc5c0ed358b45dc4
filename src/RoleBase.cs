/*
 * A base component shared by game roles, holding hp, shields, animation indices, hurt and death
 * flags, and movement and path state. Its damage, attack and path hooks are virtual, with empty or
 * constant defaults that subclasses such as RemoteEnemy override. Movement goes through DOTween
 * tweens on curTransform, which SetRoleStopMove pauses and resumes, and SetMoveToNext hands the
 * next step to the attached Spring. AddHp raises hp up to the maximum and refreshes the blood bar
 * in the game panel.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 角色行为/状态基类
/// </summary>
public class RoleBase : MonoBehaviour
{
    /// <summary>
    /// 角色本身坐标缓存
    /// </summary>
    [System.NonSerialized]
    public Transform curTransform;

    /// <summary>
    /// 角色类型
    /// </summary>
    public RoleType curRoleType; // 角色類型

    /// <summary>
    /// 角色的头部坐标
    /// </summary>
    [Header("头部坐标")]
    public Transform headPoint;

    [Header("进攻技能")]
    public NormalSkill[] Attacks;
    [Header("释放技能")]
    public NormalSkill[] Skills;

    [Header("最大Hp")]
    public float HP;
    [Tooltip("Hp")]
    public float curHp;

    public float enemyDistance;

    [Header("护盾数量"), VisibilityWithEnum("curRoleType", true, (int)RoleType.Player)]
    public float ShieldNum;

    [Header("当前护盾数量"), VisibilityWithEnum("curRoleType", true, (int)RoleType.Player)]
    public float curShieldNum;

    #region 随机数

    [System.NonSerialized]
    public bool isDead; // 已死亡
    [System.NonSerialized]
    public bool isWillDead; // 即将死亡，无穷尽状态下触发下一次死亡的判断

    [System.NonSerialized]
    public int curAttackI; // 攻击动画下标
    [System.NonSerialized]
    public int curSkillI; // 技能动画下标
    [System.NonSerialized]
    public int curHurtI;  // 受伤动画下标
    [System.NonSerialized]
    public int curDeadI;  // 死亡动画下标
    [System.NonSerialized]
    public int curComeStateI;  // 出现动画下标

    #endregion

    #region 状态变量

    [System.NonSerialized]
    public Vector3 characterControllerCenter; // 角色中心点
    [System.NonSerialized]
    public float characterControllerRadius; // 角色中心点半径
    [System.NonSerialized]
    public float characterControllerHeight; // 角色中心点高度

    [System.NonSerialized]
    public AnimatorStateInfo animaInfo;

    [System.NonSerialized]
    public Spring curSpring;

    [System.NonSerialized]
    public Tween moveTween;  //缓动对象

    [System.NonSerialized]
    public bool isStopDoEvent; // 不允许做dotween事情，因为这个时候想要做的事情会被取消掉

    public RoleMoveState curRoleMoveState;

    [Header("到达目的地暂停时间"), Tooltip("0为无限暂停")]
    public int curStayPathPoint;

    public bool isAttackPlay; // 是否开启攻击

    [System.NonSerialized]
    public float AnimSpeed; // 动画速度，越大速度越快

    /// <summary>
    /// 是否到达目的地
    /// </summary>
    public bool isArriveGoal;

    [System.NonSerialized]
    public bool isInHurt; // 在受伤状态

    /// <summary>
    /// 当前移動的路線點
    /// </summary>
    [System.NonSerialized]
    public int curPathPoint;
    /// <summary>
    /// 当前角色行动线路
    /// </summary>
    [System.NonSerialized]
    public CoordinateLine curCoordinateLine;
    /// <summary>
    /// 当前角色行动线路上的位置下标
    /// </summary>
    [System.NonSerialized ]
    public int CoordinateLinePointI;

    [System.NonSerialized]
    public int level = -1;

    public bool isInvincible;

    [Header("阴影")]
    public Transform shadowTf;
    #endregion

    /// <summary>
    /// 计算伤害
    /// </summary>
    /// <param name="AttackArgument">加算伤害补正值</param>
    /// <param name="Value">贯通倍率</param>
    /// <param name="isCritical">是否暴击</param>
    /// <returns></returns>
    public virtual float GetDamage(float AttackArgument, float Value, bool isCritical)
    {
        // The base role deals no damage and never makes a critical hit; subclasses supply the real
        // values.
        return 0;
    }

    public virtual bool GetDamageIsCritical()
    {
        return false;
    }

    public virtual bool isNameWithCurStateStype()
    {
        return true;
    }

    public virtual void SetObjInRole(GameObject objInRoles)
    {
        
    }

    public virtual void ReceiveAttack(AttackParam ap)
    {
        
    }

    public virtual void PathPoints(Vector3[] pathPoints)
    {
        
    }

    public virtual void ChangeSpeed(float addSpeed, float tm)
    {
        
    }

    public virtual void SetMoveToNext()
    {
        
        // The next path step is left to the Spring; with no Spring nothing happens.
        if (curSpring != null)
        {
            curSpring.SetRoleMove(this);
        }
    }

    public virtual void SetRoleStopMove(RoleMoveState state)
    {
        // Stop pauses every DOTween tween that targets curTransform; any other value counts as
        // Move and resumes them.
        if(state == RoleMoveState.Stop)
        {
            curRoleMoveState = RoleMoveState.Stop;
            curTransform.DOPause();
        }
        else
        {
            curRoleMoveState = RoleMoveState.Move;
            curTransform.DOPlay();
        }
    }

    public virtual void AddHp(int amount)
    {
        // Hp is capped at HP: with HP 100 and curHp 90, adding 25 gives 115, which is set to 100.
        curHp += amount;
        if (curHp > HP)
        {
            curHp = HP;
        }
        // The game panel's blood bar is refreshed after every change.
        Singleton<UIManager>.mInstance.panelGame.ShowRoleBlood(HP, curHp);
    }
}

/*
 * Shows a skill's effect steps in time with an animation. Each frame it reads AnimatorStateInfo,
 * from curGun when isPlayerGun is set or from roleBase otherwise. It turns on each SkillStep once
 * normalizedTime reaches that step's StartWithAnim, hides the current step when it auto-hides, and
 * finally deactivates this whole object. OnEnable restarts the steps from the first one. OnDisable
 * hides every step and restores isAutoMove.
 */
using UnityEngine;
using System;
using GameDataEditor;
/// <summary>
/// 常规技能方法
/// </summary>
public class NormalSkill : MonoBehaviour
{
    public RoleBase roleBase;
    public ShowEffect[] showEffects;
    public float skillCd;
    public float skillRadius;
    public int CostMp;
    public int CostMpUpWithLevel;
    [NonSerialized]
    public float FireTime;
    //技能多个步骤
    public SkillStep[] SkillSteps;
    SkillStep CurSkillStep;
    protected float curFireTime;
    [NonSerialized]
    public float moveSpeed;
    [Tooltip("攻击中断点")]
    public float interruptAnima;
    public float interruptTime;
    [Tooltip("受重力时间")]
    public float gravityAnimatime;
    public bool isAutoMove;
    public bool isPlayerGun;
    [VisibilityWithBool("isPlayerGun", true)]
    public PlayerGun curGun;
    bool oriAutoMoveValue;
    public AnimationCurve SkillAnimSpeed;
    int CurSkillStepI = 0;
    private RoleBase[] rolebases;
    AnimatorStateInfo curAnimatorStateInfo;
    bool isAllSonHide;
    [Serializable]
    public class RangeLoopAnimClass
    {
        public bool isRangeLoop;
        [Range(0, 1f)]
        public float start;
        [Range(0, 1)]
        public float end;
    }
    [Serializable]
    public class SkillStep
    {
        [Range(0f,1f)]
        public float StartWithAnim;
        [Range(0f,5f)]
        public float HideWithAnim;
        public bool isAutoHide;
        public Transform skillStepTF;
        public RangeLoopAnimClass _rangeLoopAnim;
    }

    [Serializable]
    public class ShowEffect
    {
        //目标
        public Transform targetTF;
        //跟随点
        public Transform followTF;
        //位置偏移
        public Vector3 localOffsetV3;
    }

    void Awake()
    {
        // Uses the first RoleBase in the array that is active and enabled. If none is, roleBase
        // keeps the value set in the Inspector.
        rolebases = GetComponentsInParent<RoleBase>();
        for (int i = 0; i < rolebases.Length; i++)
        {
            if (rolebases[i].isActiveAndEnabled)
            {
                roleBase = rolebases[i];
                break;
            }
        }
        // Stored so that OnDisable can undo any change made to isAutoMove while the skill ran.
        oriAutoMoveValue = isAutoMove;
    }

    void OnEnable()
    {
        CurSkillStep = null;
        CurSkillStepI = 0;

    }

    void Update()
    {
        if (isPlayerGun)
        {
            curAnimatorStateInfo= curGun.animaInfo;
        }
        else
        {
            // Frames where the role's current animation state does not pass this check are
            // skipped, so steps never advance on another state's timing.
            if (!roleBase.isNameWithCurStateStype())
                return;
            curAnimatorStateInfo = roleBase.animaInfo;
        }
        SetCheckAnimState();
        HideSelf();
    }

    /// <summary>
    /// 设置检查检查动画状态来控制技能消失
    /// </summary>
    void SetCheckAnimState()
    {
        // Only the most recently started step is checked. Once a later step starts, an earlier one
        // is no longer auto-hidden here. HideWithAnim can go up to 5, which allows hiding after
        // several loops of the state.
        if (CurSkillStep!=null&&CurSkillStep.isAutoHide&&curAnimatorStateInfo.normalizedTime >= CurSkillStep.HideWithAnim)
        {
            CurSkillStep.skillStepTF.gameObject.SetActive(false);
        }
        // At most one step starts per frame. For example, with StartWithAnim values 0 and 0.3, a
        // first frame at time 0.5 turns on step 0 and the next frame turns on step 1.
        if (CurSkillStepI<SkillSteps.Length&&curAnimatorStateInfo.normalizedTime >= SkillSteps[CurSkillStepI].StartWithAnim)
		{
           
				CurSkillStep = SkillSteps[CurSkillStepI];
			CurSkillStep.skillStepTF.gameObject.SetActive(true);
				CurSkillStepI++;
		}

    }
    /// <summary>
    /// 设置跟随特效目标
    /// </summary>
    public void SetEffectsFollow()
    {
        for (int i = 0; i < showEffects.Length; i++)
        {
            if (showEffects[i].followTF != null)
            {
                showEffects[i].targetTF.position = showEffects[i].followTF.position;
                // The offset is added to localPosition after the world position is set, so it is
                // measured in the target's parent space.
                showEffects[i].targetTF.localPosition += showEffects[i].localOffsetV3;
            }
        }
    }

    /// <summary>
    /// 隐藏自身
    /// </summary>
    void HideSelf()
    {
        // isAllSonHide is true only when no step object is active. With no steps, the loop does
        // not run and the flag keeps its old value.
        for (int i = 0; i < SkillSteps.Length; i++)
        {
            if (SkillSteps[i].skillStepTF.gameObject.activeSelf)
            {
                isAllSonHide = false;
                break;
            }
            else
                isAllSonHide = true;

        }
        // After the last step starts, the object waits until every step is hidden and the time
        // passes that step's HideWithAnim. This can run past the end of one animation cycle.
        if (SkillSteps.Length > 0 && CurSkillStep == SkillSteps[SkillSteps.Length - 1] )
        {
            if(isAllSonHide&& curAnimatorStateInfo.normalizedTime >= CurSkillStep.HideWithAnim)
            gameObject.SetActive(false);
        }
        else if (curAnimatorStateInfo.normalizedTime >= 1)
        {
            gameObject.SetActive(false);
        }

    }

    #region 通用方法
    void OnDisable()
    {
        for (int i = 0; i < SkillSteps.Length; i++)
        {
            SkillSteps[i].skillStepTF.gameObject.SetActive(false);
        }
        isAutoMove = oriAutoMoveValue;
    }
    #endregion
}

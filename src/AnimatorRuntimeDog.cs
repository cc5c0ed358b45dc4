/*
 * Animator state behaviours that keep a GoodDog in step with its animation states. On entering its
 * state, each one finds the GoodDog among the Animator's parents, caches it and writes the
 * matching DogState into curDogState. Its update then watches normalizedTime: Come starts
 * targeting and movement at the clip's end, Attack asks for the Dead animation, Dead calls
 * SetDead, and Provaction calls SetDamageToEnemy from halfway on. The cache is set only in
 * OnStateEnter, which Unity runs before a state's first OnStateUpdate.
 */
using UnityEngine;

//进攻
public class AnimatorDogAttack : StateMachineBehaviour
{
    private GoodDog curGoodDog;
    /// <summary>
    /// 进AniState
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        curGoodDog = animator.GetComponentInParent<GoodDog>();
        curGoodDog.curDogState = GoodDog.DogState.Attack;
        // The first entry of Attacks is switched on as soon as the attack state starts.
        curGoodDog.Attacks[0].gameObject.SetActive(true);
    }
    /// <summary>
    /// 执行AniState
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        // normalizedTime counts whole passes of the clip, so 1 marks the end of the first pass.
        // The check stays true on every later update until the Animator changes state.
        if(stateInfo.normalizedTime >= 1)
        {
            curGoodDog.SetAnimation(GoodDog.DogState.Dead);
        }
    }
}

//出现
public class AnimatorDogCome : StateMachineBehaviour
{
    private GoodDog curGoodDog;
    /// <summary>
    /// 进AniState
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        curGoodDog = animator.GetComponentInParent<GoodDog>();
        curGoodDog.curDogState = GoodDog.DogState.Come;
    }
    /// <summary>
    /// 执行AniState
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        if (stateInfo.normalizedTime >= 1)
        {
            // Once the entrance clip ends, a target is looked up before movement toward it is
            // allowed.
            curGoodDog.GetTarget();
            curGoodDog.isCanMoveToTarget = true;
        }
    }
}

//死亡
public class AnimatorDogDead : StateMachineBehaviour
{
    private GoodDog curGoodDog;
    /// <summary>
    /// 进AniState
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        curGoodDog = animator.GetComponentInParent<GoodDog>();
        curGoodDog.curDogState = GoodDog.DogState.Dead;
    }
    /// <summary>
    /// 执行AniState
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        if (stateInfo.normalizedTime >= 1)
        {
            curGoodDog.SetDead();
        }
    }
}

/// <summary>
/// 挑衅
/// </summary>
public class AnimatorDogProvaction : StateMachineBehaviour
{
    private GoodDog curGoodDog;
    /// <summary>
    /// 进AniState
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        curGoodDog = animator.GetComponentInParent<GoodDog>();
        curGoodDog.curDogState = GoodDog.DogState.Provaction;
    }
    /// <summary>
    /// 执行AniState
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        // At .5, halfway through the first pass, SetDamageToEnemy starts running and repeats on
        // each update while the state lasts.
        if (stateInfo.normalizedTime >= .5f)
        {
            curGoodDog.SetDamageToEnemy();
        }
    }
}

/*
 * Animator state behaviours that drive a PlayerGun through showing, idling, reloading, shooting
 * and putting away. On entering its state, each finds the PlayerGun among the Animator's parents
 * and plays the matching clip from curGunProperty when one is set. On update it waits for
 * normalizedTime to reach a point, then picks the next GunState with SetAnimation. Pre goes on to
 * ShootReady or Idle, ShootReady and Shoot return to Idle, and RefreshBullet replays itself until
 * the reload count is met. ShowOver hides the gun and calls SwitchGun(true), and bullet counts go
 * through CameraManager.instance.playerGun.
 */
using UnityEngine;

//展示Idle
public class AnimatorGunShowIdle : StateMachineBehaviour
{
    private PlayerGun curGun;
    /// <summary>
    /// automaticChargeTm is the time of the last automatic add, and startChargeTm is when adding
    /// may begin, addInterValTm after Idle is entered.
    /// </summary>
    private float automaticChargeTm, startChargeTm;
    /// <summary>
    /// 进AniState
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        curGun = animator.GetComponentInParent<PlayerGun>();
        automaticChargeTm = Time.time;
        startChargeTm = Time.time + curGun.curGunProperty.addInterValTm;
        curGun.CheckIsRefreshBullet();
    }
    /// <summary>
    /// 执行AniState
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        // Example: entering at Time.time 10 with addInterValTm 2 and addSpeedTm 0.5 gives
        // startChargeTm 12. The first add comes on the first update after 12, then one every 0.5
        // seconds, each passing automaticAdd, while Idle lasts and isAutomaticCharge is set.
        if (curGun.curGunProperty.isAutomaticCharge &&
            Time.time > startChargeTm &&
            Time.time - automaticChargeTm >= curGun.curGunProperty.addSpeedTm)
        {
            CameraManager.instance.playerGun.SetBulletNum(false, curGun.curGunProperty.automaticAdd);
            automaticChargeTm = Time.time;
        }
    }
}

//展示结束
public class AnimatorGunShowOver : StateMachineBehaviour
{
    private PlayerGun curGun;
    /// <summary>
    /// 进AniState
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        curGun = animator.GetComponentInParent<PlayerGun>();

        // The hide sound plays only when a clip is assigned; every sound call in these states has
        // the same null check.
        if (curGun.curGunProperty.hideGunAudioClip != null)
        {
            SoundManager.self.SetEffectAC(curGun.curGunProperty.hideGunAudioClip);
        }
    }
    /// <summary>
    /// 执行AniState
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // After the hide clip's first pass, curTransform is deactivated and SwitchGun(true) is
        // called; both repeat on later updates until the state changes.
        if (stateInfo.normalizedTime >= 1)
        {
            curGun.curGunProperty.curTransform.gameObject.SetActive(false);
            curGun.SwitchGun(true);
        }
    }
    /// <summary>
    /// 推出AniState状态
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}

//展示启动
public class AnimatorGunShowPre : StateMachineBehaviour
{
    private PlayerGun curGun;
    /// <summary>
    /// 进AniState
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        curGun = animator.GetComponentInParent<PlayerGun>();
        if (curGun.curGunProperty.pullGunAudioClip != null)
        {
            SoundManager.self.SetEffectAC(curGun.curGunProperty.pullGunAudioClip);
        }
        // gunTf is activated on entry so the gun is visible while the pull clip plays.
        curGun.curGunProperty.gunTf.gameObject.SetActive(true);
    }
    /// <summary>
    /// 执行AniState
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.normalizedTime >= 1)
        {
            // isHaveShowReady decides whether the gun passes through ShootReady before reaching
            // Idle.
            if (curGun.curGunProperty.isHaveShowReady)
            {
                curGun.SetAnimation(GunState.ShootReady, false);
            }
            else
            {
                curGun.SetAnimation(GunState.Idle, false);
            }
        }
    }
    /// <summary>
    /// 推出AniState状态
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }
}

//填入子弹
public class AnimatorGunShowRefreshBullet : StateMachineBehaviour
{
    private PlayerGun curGun;
    /// <summary>
    /// 进AniState
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        curGun = animator.GetComponentInParent<PlayerGun>();
        if (curGun.curGunProperty.refreshBulletAudioClip != null)
        {
            SoundManager.self.SetEffectAC(curGun.curGunProperty.refreshBulletAudioClip);
        }
    }
    /// <summary>
    /// 执行AniState
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.normalizedTime >= 1)
        {
            // Each finished pass of the reload clip adds one to curBulletReloadNum, counting from
            // whatever value it holds on entry.
            curGun.curBulletReloadNum ++;
            // Example: with bulletReloadNum 3 and a count of 0 on entry, passes one and two each
            // call SetBulletNum(false, 1) and replay. The third pass reaches 3, calls
            // SetBulletNum(true, 0) and leaves for ShootReady or Idle, chosen by isHaveShootReady.
            if (curGun.curBulletReloadNum >= curGun.curGunProperty.bulletReloadNum)
            {
                CameraManager.instance.playerGun.SetBulletNum(true, 0);
                if (curGun.curGunProperty.isHaveShootReady)
                {
                    curGun.SetAnimation(GunState.ShootReady, false);
                }
                else
                {
                    curGun.SetAnimation(GunState.Idle, false);
                }
            }
            else
            {
                CameraManager.instance.playerGun.SetBulletNum(false, 1);
                // Restarting this state at time 0 drops normalizedTime below 1, so the next
                // increment waits for a full new pass.
                animator.Play("RefreshBullet", -1, 0);
            } 
        }
    }
    /// <summary>
    /// 推出AniState状态
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }
}

//射击
public class AnimatorGunShowShoot : StateMachineBehaviour
{
    private PlayerGun curGun;
    /// <summary>
    /// curSkill keeps the last shootSkill seen; when the gun has none, it keeps its old value and
    /// SetInit is not called.
    /// </summary>
    private BulletCreat curSkill;
    private bool isAimPointChanged;
    /// <summary>
    /// 进AniState
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        curGun = animator.GetComponentInParent<PlayerGun>();
        if (curGun.curGunProperty.shootSkill != null)
        {
            curSkill = curGun.curGunProperty.shootSkill;
            curSkill.SetInit();   
        }
        // curFireIntervalTm is reset to the gun's fireInterValTm on every shot.
        curGun.curFireIntervalTm = curGun.curGunProperty.fireInterValTm;
        if (curGun.curGunProperty.shootAudioClip != null)
        {
            SoundManager.self.SetPlaySpeakAC(curGun.curGunProperty.shootAudioClip);
        }

        // Only the 步枪 and 散弹枪 types restart the main camera's GunShoot clip from its start, once
        // per shot.
        if (curGun.curGunProperty.curGuntype == GameGunType.步枪 ||
            curGun.curGunProperty.curGuntype == GameGunType.散弹枪)
        {
            CameraManager.instance.mainCameraTf.GetComponent<Animator>().Play("GunShoot",-1,0);
        }

    }
    /// <summary>
    /// 执行AniState
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // From 40% of the clip on, a 步枪 with no bullets left calls ChangeView while the camera's
        // isViewNear is set.
        if (stateInfo.normalizedTime >= .4 && curGun.curBulletNum<=0 &&
            curGun.curGunProperty.curGuntype == GameGunType.步枪 &&
            CameraManager.instance.isViewNear)
        {
            CameraManager.instance.ChangeView();
        }
        if (stateInfo.normalizedTime >= 1)
        {
            // At the clip's end the gun is sent back to Idle and GamePanel.instance.isClick is set
            // to true.
            curGun.SetAnimation(GunState.Idle, false);
            // isAimPointChanged is set only while the gun is in Shoot. The aim point goes back to
            // Pullgun only when this shot changed it and no new shot is running.
            GamePanel.instance.isClick = true;
            if (CameraManager.instance.playerGun.curGunStateType != GunState.Shoot && isAimPointChanged)
            {
                isAimPointChanged = false;
                GamePanel.instance.ShowAimPoint(PlayerGun.PointStyle.Pullgun);
            }
        }
        else if (CameraManager.instance.playerGun.curGunStateType == GunState.Shoot)
        {
            // The saved per-gun setting at gunI chooses Aim or Larger. isAimPointChanged records
            // that the style must be restored when the clip ends.
            if (DataManager.Instance._savePlayers.haveGuns[GamePanel.instance.gunI].isShowAimpoint)
            {
                isAimPointChanged = true;
                GamePanel.instance.ShowAimPoint(PlayerGun.PointStyle.Aim);
            }
            else
            {
                isAimPointChanged = true;
                GamePanel.instance.ShowAimPoint(PlayerGun.PointStyle.Larger);
            }
        }
    }
    /// <summary>
    /// 推出AniState状态
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}

//射击准备
public class AnimatorGunShowShootReady : StateMachineBehaviour
{
    private PlayerGun curGun;
    /// <summary>
    /// 进AniState
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        curGun = animator.GetComponentInParent<PlayerGun>();
        if (curGun.curGunProperty.shootReadyAudioClip != null)
        {
            SoundManager.self.SetEffectAC(curGun.curGunProperty.shootReadyAudioClip);
        }
    }
    /// <summary>
    /// 执行AniState
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // ShootReady always ends in Idle after one pass of its clip.
        if (stateInfo.normalizedTime >= 1)
        {
            curGun.SetAnimation(GunState.Idle, false);
        }
    }
    /// <summary>
    /// 推出AniState状态
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }
}

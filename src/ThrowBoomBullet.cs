/*
 * Plays a one-shot skill animation, IceCreat or ThrowBullet as chosen by isIceCreat, and keeps the
 * player invincible while it runs. Update polls the animator's normalized time. The throw plays a
 * sound at 0.5, then hides boomBulletTf and fires the fireball skill at 0.81. The ice version
 * triggers the freeze at 0.7. At 1.0 SetOver clears invincibility, hides this object and switches
 * back to PlayerGun.oldGunI.
 */
using UnityEngine;

public class ThrowBoomBullet : MonoBehaviour {

    public bool isIceCreat;
    [VisibilityWithBool("isIceCreat",false)]
	public Transform boomBulletTf;

    private Animator curAnimator;
	/// <summary>
	/// 当前动作信息
	/// </summary>
	private AnimatorStateInfo curAnimatorStateInfo;
	private bool isCreatbullet;

	/// <summary>
	/// 开启音效
	/// </summary>
	private bool isPlayBtnAudioClip = false;
	void Awake () {

        curAnimator = GetComponent<Animator> ();
	
	}

	void OnEnable()
	{
		Player.instance.isInvincible = true;
		// The flags are reset on every enable, so each activation triggers its skill and sound
		// once.
		isCreatbullet = false;
		isPlayBtnAudioClip = false;
		boomBulletTf.gameObject.SetActive (true);
        if (isIceCreat)
        {
            curAnimator.Play("IceCreat", -1, 0);
        }else
        {
            curAnimator.Play("ThrowBullet", -1, 0);
        }
		
	}

    public void SetCreatBoomBullet(){
        GamePanel.instance.SetfireBallSkill();
    }
    public void SetFrozenEnemy(){
        GamePanel.instance.SetIceSkill();
    }

    void Update () {
		curAnimatorStateInfo = curAnimator.GetCurrentAnimatorStateInfo (0);
        
        if (isIceCreat)
        {
            if (curAnimatorStateInfo.IsName("IceCreat"))
            {
                if (curAnimatorStateInfo.normalizedTime >= 0.7f && !isCreatbullet)
                {
                    SetFrozenEnemy();
                    isCreatbullet = true;
                }
                if (curAnimatorStateInfo.normalizedTime >= 1)
                {
                    SetOver();
                }
            }
            
        }else
        {
            if (curAnimatorStateInfo.IsName("ThrowBullet"))
            {
                if (curAnimatorStateInfo.normalizedTime >= 0.5f && !isPlayBtnAudioClip)
                {
                    isPlayBtnAudioClip = true;
                    SoundManager.self.SetEffectAC(SoundManager.self.boomSkillButtonAudiClip);
                }

                if (curAnimatorStateInfo.normalizedTime >= 0.81f && !isCreatbullet)
                {
                    boomBulletTf.gameObject.SetActive(false);
                    SetCreatBoomBullet();
					isCreatbullet = true;
                }

                if (curAnimatorStateInfo.normalizedTime >= 1)
                {
                    SetOver();
                    // boomBulletTf is shown again after the throw, ready for the next activation.
                    boomBulletTf.gameObject.SetActive(true);
                }
            }
        }
	}

	private void SetOver()
	{
			Player.instance.isInvincible = false;
			gameObject.SetActive (false);
			// oldGunI never holds 100 to 103, so the switch back does not re-enable this effect.
			// Because SwitchGun left curGunProperty null, StartSwitch builds the old gun at once.
			CameraManager.instance.playerGun.StartSwitch (CameraManager.instance.playerGun.oldGunI);
	}
}

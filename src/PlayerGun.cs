/*
 * Keeps the active gun: it instantiates the gun prefab under this transform, tracks the bullet
 * count and the fire cooldown, and drives the gun animator through a small state machine.
 * SetAnimation drops transitions that CheckCanChageState refuses, unless the call is forced.
 * StartSwitch either stores the new index and plays ShowOver on the current gun, or, when no gun
 * exists, builds the new one at once through SwitchGun. Indices below 100 select playerGunPre, 100
 * and 101 activate skill effects instead of a gun, and 102 upward select playerGunSkill. The gun
 * follows the camera rotation every frame.
 */
using UnityEngine;

/// <summary>
/// 管理枪，换弹，开火调用触发
/// </summary>
public class PlayerGun : MonoBehaviour {

	// The aim point styles that GamePanel.ShowAimPoint switches on.
	public static class PointStyle { public const int Pullgun = 1, Aim = 2, Larger = 3; }

	[System.NonSerialized]
	public Transform curTransform;
	/// <summary>
	/// 当前枪属性
	/// </summary>
	[System.NonSerialized]
	public GunProperty curGunProperty;
	/// <summary>
	/// 当前播放动作信息
	/// </summary>
	public AnimatorStateInfo animaInfo;
	/// <summary>
	/// 当前枪状态类型
	/// </summary>
	public GunState curGunStateType;
	/// <summary>
	/// 当前枪编号
	/// </summary>
	[System.NonSerialized]
	public int curGunI;
	/// <summary>
	/// 当前开火间隔时间
	/// </summary>
	public float curFireIntervalTm;
	/// <summary>
	/// 当前装填子弹数量
	/// </summary>
	[System.NonSerialized]
	public int curBulletReloadNum;
	/// <summary>
	/// 当前子弹数量
	/// </summary>
	[System.NonSerialized]
	public int curBulletNum;

	public float offsetX = 1f;
	public float offsetY = 1f;
	public float followSpeed = 5f;
	public float smoothTime=5f;

	private Vector2 crossPos;

	public ThrowBoomBullet throwBullet;

	public ThrowBoomBullet iceCreatBullet;

	/// <summary>
	/// Last gun index outside 100 to 103, kept by StartSwitch so a skill can return to it; -1 until
	/// the first switch.
	/// </summary>
	public int oldGunI;

	void Awake(){
		curTransform = transform;
		oldGunI = -1;
	}

	/// <summary>
	/// 每次启用界面去初始化部分物体参数
	/// </summary>
	void OnEnable(){
		// Each enable hides the throw effect and resets the state machine to Idle.
		throwBullet.gameObject.SetActive (false);
		curGunStateType = GunState.Idle;
	}

	void Update () {
		// For indices 100 and 101 no GunProperty exists, so animaInfo keeps its last value.
		if (curGunProperty != null) {
			//动画属性可以在手雷投出来后可以执行动作
			animaInfo = curGunProperty.gunAnimator.GetCurrentAnimatorStateInfo (0);
		}
		CheckFireIntervalTm ();
		UpdateGunPosition ();
	}

	/// <summary>
	/// 更新枪支方向
	/// </summary>
	private void UpdateGunPosition()
	{
        // The target keeps the camera's pitch and yaw but drops roll.
        Quaternion rotation = Quaternion.Euler(CameraManager.instance.curTransform.eulerAngles.x, CameraManager.instance.curTransform.eulerAngles.y, 0);
		if (LevelManager.instance.isLockEnemy) {
			// When locked on an enemy, the gun copies the camera rotation at once, roll included.
			curTransform.rotation = CameraManager.instance.curTransform.rotation;
		} else {
			// With smoothTime 5 and a 0.02 s frame, t is 0.1, so the gun closes about a tenth of
			// the remaining angle each frame.
			curTransform.rotation = Quaternion.Slerp (curTransform.rotation, rotation, smoothTime * Time.deltaTime);
		}
	}

    /// <summary>
    /// 后续方法
    /// </summary>
    private void LateUpdate()
    {
    }
    /// <summary>
    /// 设置开火发射子弹
    /// </summary>
    public void SetFireBullet(){
		// A running cooldown or a dead player blocks firing, and an empty magazine starts a reload
		// instead of a shot.
		if (curFireIntervalTm > 0||Player.instance.isDead){
			return;
		}

		if (curBulletNum <= 0){
			RefreshBullet();
			return;
		}
		// The Shoot request can still be refused by CheckCanChageState.
		SetAnimation (GunState.Shoot);
	}

	/// <summary>
	/// 开始换枪切换
	/// </summary>
	/// <param name="gunI">枪名称</param>
	/// <param name="isForcibly">强制切枪</param>
	/// <param name="isrecet">重置子弹</param>
	public void StartSwitch(int gunI,bool isForcibly = false,bool isrecet=true){
		if (curGunProperty != null) {
			// With a gun present, switching waits for Idle or RefreshBullet unless forced; the
			// early return leaves oldGunI and the cooldown untouched.
			if (curGunStateType != GunState.Idle && curGunStateType != GunState.RefreshBullet&&!isForcibly) {
				return;
			}
			curGunI = gunI;
			// isrecet is not used on this path.
			SetAnimation (GunState.ShowOver, isForcibly);
		} else {
			curGunI = gunI;
			SwitchGun (isrecet);
		}
		if (gunI != 100 && gunI != 101 && gunI != 102 && gunI != 103) {
			oldGunI = gunI;
		}

	    curFireIntervalTm = 0; //force reset fireIntervalTm
	}

    /// <summary>
    /// 初始化换枪
    /// </summary>
    /// <param name="isreset">是否重置弹药数量</param>
    public void SwitchGun(bool isreset=true){
		if (curGunProperty != null) {
			// The old gun object is destroyed before the new gun or the skill effect appears.
			Destroy (curGunProperty.gameObject);
		}

		// 101 shows throwBullet and 100 shows iceCreatBullet; curGunProperty becomes null for
		// both.
		if (curGunI == 100 || curGunI == 101) {
			if (curGunI == 101){
				throwBullet.gameObject.SetActive (true);
			}
			if(curGunI == 100){
				iceCreatBullet.gameObject.SetActive (true);
			}
			curGunProperty = null;
		} else {	
			GameObject curGun;
			if (curGunI < 100) {
				curGun = Instantiate (GameManager.instance.playerGunPre [curGunI], curTransform.position, Quaternion.identity);
			} else {
				// Indices from 102 map to playerGunSkill starting at 0, so 103 selects
				// playerGunSkill[1].
				curGun = Instantiate (GameManager.instance.playerGunSkill [curGunI - 102], curTransform.position, Quaternion.identity);
			}
			curGun.transform.SetParent (curTransform);
			
			//reset gun transform
			curGun.transform.localPosition=Vector3.zero;
			// The zeroed local transform puts the prefab exactly on this object.
			curGun.transform.localRotation = Quaternion.Euler(Vector3.zero);
			curGun.transform.localScale = Vector3.one;

			curGunProperty = curGun.GetComponent<GunProperty> ();
			if (curGunI < 100) {
				curGunProperty.gunData = ConfigData.Instance ().gunConfigData [curGunI] [DataManager.Instance._savePlayers.haveGuns [curGunI].gunLevel];
			} else {
				// Skill guns take their level from haveGuns[curGunI - 102] but still read
				// gunConfigData at curGunI.
				curGunProperty.gunData = ConfigData.Instance ().gunConfigData [curGunI] [DataManager.Instance._savePlayers.haveGuns [curGunI - 102].gunLevel];
			}
			// bulletReloadNum is the full bulletMaxNum for guns that may shoot while reloading,
			// and 1 for all others.
			curGunProperty.bulletReloadNum = curGunProperty.isCanShootWhenRefreshBullet ? curGunProperty.gunData.bulletMaxNum : 1;

			SetAnimation (GunState.ShowPre);
			if (isreset) {
				SetBulletNum (true, 0);
			} else {
				// Without a reset, the old count is clamped to the new gun's range, e.g. 40 left
				// on a gun with maximum 30 becomes 30.
				SetBulletNum (false, 0);
			}
			Singleton<UIManager>.mInstance.panelGame.ShwoCrossType ();
		}
	}


	/// <summary>
	/// 刷新子弹
	/// </summary>
	public void RefreshBullet(){
		// No reload happens without a gun or with a full magazine.
		if (curGunProperty==null||curBulletNum >= curGunProperty.gunData.bulletMaxNum)return;
		SetAnimation(GunState.RefreshBullet);
	}

	/// <summary>
	/// 设置当前枪动画
	/// </summary>
	/// <param name="type">状态类型.</param>
	public void SetAnimation(GunState type,bool isForcibly = false){
		// Forced calls skip the transition rules; unforced ones may be dropped without notice.
		if (!CheckCanChageState(type)&&!isForcibly) {
			return;
		}
		curGunStateType = type;

	    switch (curGunStateType)
	    {
	        case GunState.Idle:
	            // Layer -1 with time 0 restarts the named state from its beginning, even if it is
	            // already playing.
	            curGunProperty.gunAnimator.Play("Idle",-1,0);
                    break;
	        case GunState.Shoot:
	                curGunProperty.gunAnimator.Play("Shoot", -1, 0);
                    break;
	        case GunState.ShowPre:
	                curGunProperty.gunAnimator.Play("ShowPre", -1, 0);
                    break;
	        case GunState.ShowOver:
	                curGunProperty.gunAnimator.Play("ShowOver", -1, 0);
                    break;
	        case GunState.RefreshBullet:
	                curGunProperty.gunAnimator.Play("RefreshBullet", -1, 0);
                    break;
            case GunState.ShootReady:
	                curGunProperty.gunAnimator.Play("ShootReady", -1, 0);
                    break;
	    }

	}

	/// <summary>
	/// 检测能否改变状态.
	/// </summary>
	/// <returns><c>true</c>, if can chage state was checked, <c>false</c> otherwise.</returns>
	/// <param name="type">状态类型.</param>
	private bool CheckCanChageState(GunState type){
		switch (type) {
		case GunState.Shoot:
			// Shooting is refused during ShootReady, ShowPre and ShowOver, and during a reload
			// unless the gun allows firing while reloading.
			if (curGunStateType == GunState.ShootReady ||curGunStateType == GunState.ShowOver || curGunStateType == GunState.ShowPre || (curGunStateType == GunState.RefreshBullet&&!curGunProperty.isCanShootWhenRefreshBullet))return false;
			break;
		case GunState.RefreshBullet:
			// A reload may start only from Idle.
			if(curGunStateType != GunState.Idle)return false;
			break;
		case GunState.ShowOver:
			// StartSwitch lets a reload be broken off by a new gun.
			if(curGunStateType != GunState.Idle && curGunStateType != GunState.RefreshBullet)return false;
			break;
		}
		// States without a rule, such as Idle and ShowPre, are always accepted.
		return true;
	}

	/// <summary>
	/// 检测开火间隔时间
	/// </summary>
	private void CheckFireIntervalTm(){
		// Counts down while non-negative and snaps to 0 once below, so an idle timer alternates
		// between 0 and a small negative value; both pass SetFireBullet's check.
		if (curFireIntervalTm >= 0){
			curFireIntervalTm -= Time.deltaTime;
		}else{
			curFireIntervalTm =0;
		}
	}

	/// <summary>
	/// 设置子弹数量
	/// </summary>
	/// <param name="isReset">是否重置子弹.</param>
	/// <param name="num">增减子弹数量.</param>
	public void SetBulletNum(bool isReset,int num){
		if (isReset) {
			// A reset fills the magazine to the gun's bulletMaxNum.
			curBulletNum = curGunProperty.gunData.bulletMaxNum;
			curBulletReloadNum = curGunProperty.bulletReloadNum;
		} else {
			// Otherwise num is added and the sum is clamped to 0..bulletMaxNum, e.g. 3 plus -5
			// gives 0.
			curBulletNum += num;
			if (curBulletNum < 0) {
				curBulletNum = 0;
			}
			if (curBulletNum >= curGunProperty.gunData.bulletMaxNum) {
				curBulletNum = curGunProperty.gunData.bulletMaxNum;
			}
		}
		// Whichever branch ran, curBulletReloadNum ends equal to curBulletNum, and that value goes
		// to the game panel.
		curBulletReloadNum = curBulletNum;
		if (curBulletReloadNum <= 0) {
			curBulletReloadNum = 0;
		}

		Singleton<UIManager>.mInstance.panelGame.SetBulletNum (curBulletReloadNum);
	}

	public void CheckIsRefreshBullet(){
		// Starts a reload only for an empty magazine; RefreshBullet adds its own null and full
		// checks.
		if (curBulletNum <= 0) {
			RefreshBullet ();
		}
	}
	/// <summary>
	/// 转成瞄准视角模式
	/// </summary>
	public void ChangeView(bool isViewNear)
	{
		if (isViewNear) {
			// Needs a gun object; swaps its local pose between the change and original values of
			// gunCreatPos.
			curGunProperty.transform.localPosition = curGunProperty.gunCreatPos.changePos;
			curGunProperty.transform.localEulerAngles = curGunProperty.gunCreatPos.changeRotate;
		} else {
			curGunProperty.transform.localPosition = curGunProperty.gunCreatPos.oriPos;
			curGunProperty.transform.localEulerAngles = curGunProperty.gunCreatPos.oriRotate;

		}

	}
}

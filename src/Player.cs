/*
 * Drives the player character each frame: it plays a timed list of events, holds the player while
 * a wave is unfinished, while a hurt pause runs or while too far ahead of the boss, and otherwise
 * moves it toward targetTf. Each hold has its own flag (isStopDoEvent, isInHurt,
 * isStopWaitForBoss, isDead), set by its own check or by outside calls. CheckPlayerMove folds
 * these flags into curRoleMoveState. The class also handles damage, death, revive, HP gain and
 * one-time gun creation. Init reads the LevelManager, DataManager, CameraManager and SoundManager
 * singletons, so those must exist before Start.
 */
using UnityEngine;

/// <summary>
/// 管理掩体，移动，移动障碍物判断,子弹创建管理,动画管理
/// </summary>
public class Player : RoleBase {
	/// <summary>
	/// 当前是否要等待boss(是否让怪追过自己)
	/// </summary>
	public bool isStopWaitForBoss;

	/// <summary>
	/// 当前受击停止时间
	/// </summary>
	private float curHurtStayTm;

	/// <summary>
	/// Set in Awake, so a second Player would replace the reference other classes read.
	/// </summary>
	public static Player instance;
	/// <summary>
	/// 要判断解锁的出怪器
	/// </summary>
	public EnemyCreat[] unlockEnemyCreats;

	/// <summary>
	/// The event list being played; curEventI indexes into it, and CreatEvents advances it by one
	/// entry per elapsed interval.
	/// </summary>
	public EventPlayerProperty[] eventPropertys;

	/// <summary>
	/// 当前所限制boss
	/// </summary>
	public BossEnemy curBoss;
	/// <summary>
	/// 当前怪离boss最大距离
	/// </summary>
	public int maxDisWithBoss;
	/// <summary>
	/// 当前如果达道相应位置自动贴附方向
	/// </summary>
	public Transform targetTf;

	private CharacterController curCharacter;
	
	public float normalChapterHigh;

	public GameObject planeObj;

	/// <summary>
	/// Units per second for the MoveTowards step in Update.
	/// </summary>
	public float curMoveSpeed;

	/// <summary>
	/// Makes CreatGun run its body once per Player instance.
	/// </summary>
	private bool isAlreadCreatGun = false;

	/// <summary>
	/// When true, a Relive event keeps the current facing instead of turning to targetTf.
	/// </summary>
	public bool isUnnecessaryLookTarget = false;

	/// <summary>
	/// 已经死亡的敌怪数量
	/// </summary>
	private int unlockNum;

	/// <summary>
	/// 事件是否开始
	/// </summary>
	private bool isEventStart;

	/// <summary>
	/// 触发事件间隔时间
	/// </summary>
	private float intervalTm;

	/// <summary>
	/// 事件当前长度
	/// </summary>
	private int eventLength;
	/// <summary>
	/// 当前执行事件节点
	/// </summary>
	private int curEventI;
    //振动参数
    public float shakeNowStrength;
    /// <summary>
    /// These shake values go unchanged to CameraManager.CameraShake on every hit that ReceiveAttack
    /// lets through.
    /// </summary>
    public float nowAttenuation;
    public float nowMinStrehgth;
    public float durtion;

    /// <summary>
    /// 初始化当前类属性
    /// </summary>
    private void Awake() {
	    instance = this;
	    curTransform = transform;

	    curStayPathPoint = -1;
        curPathPoint = 0;

        CoordinateLinePointI = -1;
	}
	
	// Use this for initialization
	void Start () 
	{
	    Init ();
	}
	/// <summary>
	/// 初始化数据
	/// </summary>
	public void Init(){
	    gameObject.SetActive (true);
        if (LevelManager.instance.curChapterType == ChapterType.飞机关卡)
        {
            // In 飞机关卡 chapters the camera anchor headPoint is raised to the level's flyChapterHigh
            // and planeObj is spawned at the player; other chapters use normalChapterHigh.
            headPoint.localPosition = new Vector3(0, LevelManager.instance.levelInfors[DataManager.Instance.curSelectChapterI].flyChapterHigh, 0);
            Instantiate(planeObj, curTransform.position, Quaternion.identity);
        }else
        {
            headPoint.localPosition = new Vector3(0, normalChapterHigh, 0);
        }

        CameraManager.instance.SetFollowTarget (headPoint);

	    curRoleMoveState = RoleMoveState.Move;
	    // Maximum HP is looked up in roleConfigData by selected player and then by that player's
	    // saved level; curHp starts full.
	    HP=ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers.level].life;
	    curHp = HP;
        //开始节节播放问话语音
        SoundManager.self.SetPlayPlayerSpeak(SoundManager.self.gameStartAc[UnityEngine.Random.Range(0, SoundManager.self.gameStartAc.Length)]);
        if(DataManager.Instance.curSelectChapterI == 0)
        {
            //开始播放飞机音效
            SoundManager.self.SetEffectAC(SoundManager.self.planeflyAudioClip);
        }
	}
	// Update is called once per frame
	void Update () {
	    // The event, wave, hurt and boss checks set the stop flags first, so CheckPlayerMove turns
	    // them into this frame's state before the MoveTowards step.
	    CheckEventIntervalTm ();
	    CheckUnlockEnemy ();
	    CheckHurtStayTm ();
	    CheckDisWithBoss ();
	    
	    CheckPlayerMove ();
        //让人物无障碍贴到对应需贴附位置
	    if(curRoleMoveState==RoleMoveState.Move&&targetTf!=null){
	        // MoveTowards never overshoots: with curMoveSpeed 4 and a 0.02 s frame the player
	        // closes at most 0.08 units on targetTf.
	        curTransform.position = Vector3.MoveTowards(curTransform.position,targetTf.position,curMoveSpeed*Time.deltaTime);
	    }


	}
    /// <summary>
    /// 创建枪
    /// </summary>
    public void CreatGun()
    {
        if (!isAlreadCreatGun)
        {
            // In 飞机关卡 chapters the last playerGunPre entry is used, e.g. index 4 of 5 prefabs;
            // elsewhere the saved selected gun is used.
            if (LevelManager.instance.curChapterType == ChapterType.飞机关卡)
            {
                CameraManager.instance.playerGun.StartSwitch(GameManager.instance.playerGunPre.Length - 1, false);
            } else
            { 
                CameraManager.instance.playerGun.StartSwitch(DataManager.Instance._savePlayers.selectGunIs, false);
            }
            isAlreadCreatGun = true;
        }
    }
    /// <summary>
    /// 设置解锁的怪
    /// </summary>
    /// <param name="ec">解锁怪</param>
    public void SetUnlockenemyCreats(EnemyCreat[] ec){
		unlockEnemyCreats = ec;
	}

	/// <summary>
	/// 检测是否解锁了敌怪并且清理解锁怪组
	/// </summary>
	private void CheckUnlockEnemy(){
		// Runs only while a wave is registered; a null or empty array means no wave is pending.
		if (unlockEnemyCreats != null && unlockEnemyCreats.Length > 0){
			//检测是否怪物生成都已经完成
			unlockNum = 0;
			// unlockNum is recounted from zero each frame: with three creators of which two report
			// isAllOver it is 2, so the hold stays.
			for (int i = 0; i < unlockEnemyCreats.Length; i++){
				if (unlockEnemyCreats[i].isAllOver){
					unlockNum++;
				}
			}

			//如果生成的怪都已经死亡，则进入下一个阶段解锁怪存储量清空
			if (unlockNum >= unlockEnemyCreats.Length&&isStopDoEvent){
				// Release needs the Stop hold to still be set; nulling the array keeps this block
				// from firing again next frame.
				unlockEnemyCreats = null;
				isStopDoEvent = false;
                //在消灭完一波怪之后随机播放节节语音(避免连续点击消灭全屏怪然后语音被覆盖)
                SoundManager.self.SetPlayPlayerSpeak(SoundManager.self.enemyWaveUnlockAc[UnityEngine.Random.Range(0, SoundManager.self.enemyWaveUnlockAc.Length)]);
                //每清完一波，在本章的奖励箱点刷出奖励箱
                PlayerManager.Instance.CreatWaveAwardBox();
            }
        }
	}

	/// <summary>
	/// 设置玩家事件组
	/// </summary>
	/// <param name="Propertys">事件组</param>
	public void SetPlayerEvent(EventPlayerProperty[] Propertys)
	{
		// Interval 0 makes the first event run on the next Update; events keep advancing even
		// while isStopDoEvent holds the player.
		isEventStart = true;
		curEventI = 0;
		intervalTm =0;
		eventPropertys = Propertys;
	}

	/// <summary>
	/// 创建事件
	/// </summary>
	private void CreatEvents(){
		EventPlayerProperty curEvent = eventPropertys [curEventI];
		switch (curEvent.eventType) {
		case EventPlayerType.CreatEnemy:
			//执行一次此事件出一批怪
            curEvent.enemyCreatTf.gameObject.SetActive(true);
			break;
		case EventPlayerType.Relive:
				// Relive lifts the Stop hold so the player moves again.
				isStopDoEvent = false;
			if (!isUnnecessaryLookTarget) {
				curTransform.LookAt (instance.targetTf);
			}
			CameraManager.instance.SetRoleRotate ();
			break;
		case EventPlayerType.Stop:
			// Stop holds the player; with an unlock group, CheckUnlockEnemy releases it once all
			// creators finish, and a later Relive event can also clear it.
			isStopDoEvent = true;
			//如果存在解锁怪组，则说明适合波怪性质事件，则开始存储解锁怪组
			if (curEvent.unlockEnemyCreats != null && curEvent.unlockEnemyCreats.Length > 0){
				SetUnlockenemyCreats (curEvent.unlockEnemyCreats);
                    
			}
			//如果不存在解锁怪组，则是场景表现类事件，则开始场景表现类事件
			else if (curEvent.curCameraEvent != null){
			
					curEvent.curCameraEvent.gameObject.SetActive (true);
			}
			break;
		}

		// The index advances and the wait restarts from this event's nextTm, e.g. nextTm 2 delays
		// the next event by about two seconds.
		curEventI++;
		intervalTm = curEvent.nextTm;
	}

	/// <summary>
	/// 检测事件间隔时间
	/// </summary>
	private void CheckEventIntervalTm(){
		if (!isEventStart)
			return;

		if (intervalTm > 0){
			intervalTm -= Time.deltaTime;
		}
		else{
			// Once curEventI passes the last entry the sequence ends until SetPlayerEvent starts
			// another.
			if (curEventI <= eventPropertys.Length - 1){
				CreatEvents();
			}
			else{
				isEventStart = false;
			}
		}
	}

	/// <summary>
	/// 检测玩家是否移动
	/// </summary>
	private void CheckPlayerMove(){
		// Any of hurt, boss wait, event hold or death stops the player; all four must be clear to
		// move.
		if (!isInHurt && !isStopWaitForBoss && !isStopDoEvent && !isDead){
			curRoleMoveState = RoleMoveState.Move;
		}else{
			curRoleMoveState = RoleMoveState.Stop;
		}
	}

	/// <summary>
	/// 检测与Boss距离
	/// </summary>
	private void CheckDisWithBoss(){
		// Without a boss or a line, or after death, isStopWaitForBoss keeps its last value.
		if (curBoss!= null&&curCoordinateLine!=null&&!isDead){

			// With maxDisWithBoss 5, a distance of 5 points stops the player and 4 lets it move.
			int dis=curCoordinateLine.GetDistance(CoordinateLinePointI,curBoss.CoordinateLinePointI);
			if(dis>= maxDisWithBoss){
				if (!isStopWaitForBoss)
					isStopWaitForBoss = true;
			}else{
				if (isStopWaitForBoss) {
					isStopWaitForBoss = false;
				}
			}
		}
	}







	/// <summary>
	/// 检测伤害停止时间
	/// </summary>
	private void CheckHurtStayTm(){
		// The pause ends only when the timer has run out and the previous frame's state was Stop,
		// since CheckPlayerMove runs later; e.g. SetPlayerHurtStop(0.5) clears isInHurt about half
		// a second later.
		if (curHurtStayTm <= 0 &&curRoleMoveState==RoleMoveState.Stop){
			curHurtStayTm = 0;
			isInHurt = false;
		}else{
			// While moving, the timer keeps counting below zero; SetPlayerHurtStop overwrites it,
			// so the leftover never shortens a later pause.
			curHurtStayTm -= Time.deltaTime;
		}
	}
	/// <summary>
	/// 玩家受击
	/// </summary>
	/// <param name="ap">伤害参数</param>
	public override void ReceiveAttack(AttackParam ap)
	{
	    // Hits are ignored entirely while invincible or after a win.
	    if (isInvincible||GameManager.instance.gamestate==GameState.Win)
        {
          
            return;
        }
	    if (isDead){
			// Later hits on a dead player only empty the skill slider.
			SkillSlider.instance.skillSliderImg.fillAmount=0f;
			return;
		}
	    curHp -= ap.damage;
	    // The killing hit clamps HP to 0, marks death, switches camera and game state and opens
	    // the failure panel; the hurt feedback below still runs for that hit.
	    if (curHp <= 0)
        {
	        curHp = 0;
	        isDead = true;
	        CameraManager.instance.SetPlayerDeadCamera(true);
	        GameManager.instance.gamestate = GameState.Failed;
	        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelFailed);
        }
        //鲁莽狂尼受击节节语音
        if (UnityEngine.Random.Range(0, 100) < 40)
        {
            
            // Random.Range(0, 100) returns 0 to 99, so the voice plays on 40 of the 100 values and
            // the plain hurt sound on the rest.
            SoundManager.self.SetPlayPlayerSpeak(SoundManager.self.playerHurtAc);
        }
        else
        {
            SoundManager.self.SetEffectAC(SoundManager.self.playerHurtAudioClip);
        }
        //人物受击屏幕振动
        CameraManager.instance.CameraShake(CameraShakeType.VerticalShark, shakeNowStrength, nowAttenuation, nowMinStrehgth, durtion);
        Singleton<UIManager>.mInstance.panelGame.ShowRoleHurt(true);
        // The bar receives maximum and current HP, e.g. 100 and 70.
        Singleton<UIManager>.mInstance.panelGame.ShowRoleBlood(HP, curHp);
    }

	/// <summary>
	/// 设置玩家复活
	/// </summary>
	public void SetPlayerRevive(){
	    AttackParam ap = new AttackParam();
	    // int.MaxValue is the largest damage an int can carry; isSpecialDead goes with it to each
	    // enemy's ReceiveAttack.
	    ap.damage = int.MaxValue;
	    ap.enemySite = EnemySite.Body;
	    ap.hitPoint = Vector3.zero;
	    ap.isSpecialDead = true;
	    // In hostage mode the hostage is revived and the 10-unit clear centres on it; the hero's
	    // HP and state are left alone. Both loops walk backwards, as a killed enemy leaves LevelEnemys
	    // at once.
	    if (LevelManager.instance.curCombatMode == CombatMode.人质模式)
	    {
	        Hostage.Instance.SetRelive();
            for (int i = LevelManager.instance.LevelEnemys.Count - 1; i >= 0; i--)
            {
                if (LevelManager.instance.LevelEnemys[i].monsterType != EnemyType.小丑怪J && LevelManager.instance.LevelEnemys[i].monsterType != EnemyType.小丑怪K  && Vector3.Distance(LevelManager.instance.LevelEnemys[i].curTransform.position, Hostage.Instance.curTransform.position) <= 10)
                {
                    LevelManager.instance.LevelEnemys[i].ReceiveAttack(ap);
                }

            }
        }
        else
	    {
	        // Outside 人质模式 the player gets full HP back, leaves the dead state and the game runs
	        // again before the enemies around the player are cleared.
	        curHp = HP;
	        isDead = false;
	        CameraManager.instance.SetPlayerDeadCamera(false);
	        GameManager.instance.gamestate = GameState.GameRun;
	        for (int i = LevelManager.instance.LevelEnemys.Count - 1; i >= 0; i--)
	        {
	            if (LevelManager.instance.LevelEnemys[i].monsterType != EnemyType.小丑怪J && LevelManager.instance.LevelEnemys[i].monsterType != EnemyType.小丑怪K && Vector3.Distance(LevelManager.instance.LevelEnemys[i].curTransform.position, curTransform.position) <= 10)
	            {
                    LevelManager.instance.LevelEnemys[i].ReceiveAttack(ap);
	            }
	            
	        }

	    }
	}

    /// <summary>
    /// 设置玩家受击停顿
    /// </summary>
    /// <param name="hurtTm">受击停顿时间</param>
    public void SetPlayerHurtStop(float hurtTm)
	{
		// Replaces any remaining pause rather than adding to it.
		curHurtStayTm = hurtTm;
		isInHurt = true;
	}
	/// <summary>
	/// 人物加血效果
	/// </summary>
	/// <param name="amount">加血量</param>
	public override void AddHp(int amount)
	{
	    base.AddHp(amount);
		// The base class applies the HP change; this line only adds the effect from ResourcePool
		// at the player's position.
		ResourcePool.Instance.Spawn (GameManager.instance.hpAddEffect,curTransform.position,Quaternion.identity);
	}
}

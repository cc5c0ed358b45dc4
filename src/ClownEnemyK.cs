/*
 * Drives a boss enemy that runs between random path points and, when its attack cooldown runs out,
 * rolls one of three moves: a plain attack, a teleport-and-strike sequence (skill 0), or a decoy
 * trick (skill 1). Update skips all movement and attack logic for frozen or fake instances; for
 * the real body it runs, in order, the attack roll, the skill 0 pacing timer, and the arrival
 * check that picks a new goal. Decoys are instances of this same class with isFake set. When hit,
 * a decoy drops a damage box that uses the real body's attack value and then destroys itself. The
 * real body keeps its decoys in fakeEnemyList, removes them when it is hit during skill 1, and
 * passes freezing on to them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClownEnemyK : Enemy
{
	public Transform FirstHead;

	public Transform SecondHead;

	public Transform[] pathPoints;

	public Transform[] bodyTfs;

	public GameObject clownEnemyHideEffectObj;

	public GameObject fakeClownEnemyK;

	public GameObject clownEnemyBoxObj;

	public bool isArriveTarget;

	public int skill0AttackCnt;

	public bool isInSkill0;

	public bool isinSkill1;

	public bool isFake;

	public Enemy fakeEnemyRealBody;

	private float skill0AttackInterval;

	private List<Transform> tempGoalList = new List<Transform>();

	private List<Transform> skill1PointList = new List<Transform>();

	private List<ClownEnemyK> fakeEnemyList = new List<ClownEnemyK>();

	private void Update()
	{
		if (GameManager.instance.gamestate != GameState.GameRun || isLocked)
		{
			return;
		}
		animaInfo = animator.GetCurrentAnimatorStateInfo(0);
		UpdateInterruptTM();
		// Fakes and frozen enemies still refresh their animator info and interrupt timer, but they
		// never move or attack.
		if (isBeForzen || isFake)
		{
			return;
		}
		CheckEnemyAttack();
		CheckSkill0AttackInterval();
		CheckIsArriveTarget();
		if (curState == EnemyState.跑步 && targetTf != null && !isArriveTarget)
		{
			// Arrival is tested against one frame's step, so the enemy stops instead of
			// overshooting. For example, at speed 4 and a 0.02 s frame, it counts as arrived
			// within 0.08 units.
			if (Vector3.Distance(curTransform.position, targetTf.position) <= curMoveSpeed * Time.deltaTime)
			{
				isArriveTarget = true;
				return;
			}
			Vector3 moveDir = (targetTf.position - curTransform.position).normalized;
			curTransform.Translate(moveDir * curMoveSpeed * Time.deltaTime, Space.World);
			// Only the yaw is kept, so the body eases toward its heading without tilting.
			curTransform.rotation = Quaternion.Slerp(curTransform.rotation, Quaternion.Euler(new Vector3(0f, Quaternion.LookRotation(moveDir).eulerAngles.y, 0f)), 5f * Time.deltaTime);
		}
	}

	public override void SpawnInit(EnemyClass enemyClass)
	{
		// Decoys arrive here from SetSkill(1) with a null enemyClass, so this branch must not read
		// it and skips the base initialisation.
		if (isFake)
		{
			ResourcePool.Instance.Spawn(clownEnemyHideEffectObj, curTransform.position, Quaternion.identity);
			gameObject.SetActive(true);
			ChangerEnemyState(EnemyState.挑衅);
			curTransform.rotation = Quaternion.LookRotation(Player.instance.curTransform.position - curTransform.position);
			curTransform.eulerAngles = new Vector3(0f, curTransform.eulerAngles.y, 0f);
			return;
		}
		// pathPoints must be set before the GetNextGoal call below, because that call reads them.
		pathPoints = enemyClass.clownEnemyPathPoints;
		base.SpawnInit(enemyClass);
		curAttackCd = attackCd;
		SecondHead.gameObject.SetActive(false);
		isInit = true;
		isInSkill0 = false;
		isinSkill1 = false;
		// GetNextGoal leaves out the current targetTf, so starting from the spawn position keeps
		// the first goal from being that same point when it is one of the path points.
		targetTf = enemyClass.CreatPos;
		skill0AttackCnt = 0;
		GetNextGoal();
		ChangerEnemyState(EnemyState.跑步);
		SoundManager.self.SetEffectAC(SoundManager.self.xiaochouCome);
	}

	public override void ReceiveAttack(AttackParam ap)
	{
		if (isFake)
		{
			if (isBeForzen)
			{
				ForzenEnemy(false, 0f);
			}
			Transform boxTf = ResourcePool.Instance.Spawn(clownEnemyBoxObj, curTransform.position, Quaternion.identity);
			boxTf.GetComponent<ClownEnemyBox>().damage = ConfigData.Instance().enemyConfigdata[(int)fakeEnemyRealBody.curMonsterId][fakeEnemyRealBody.level].atk;
			Destroy(gameObject);
		}
		else
		{
			if (isDead || (isInvincible && !ap.isSpecialDead))
			{
				return;
			}
			// While this enemy is the locked one, every hit deals at least 20% of HP. For example,
			// with HP 1000 a 50-damage hit becomes 200.
			if (LevelManager.instance.curLockedEnemy != null && LevelManager.instance.curLockedEnemy == this && ap.damage < HP * 0.2f)
			{
				ap.damage = HP * 0.2f;
			}
			if (!isWillDead)
			{
				ReduceHp(ap);
				// While this enemy is locked, any hit that reaches this point kills it, whatever
				// HP it has left.
				if (curHp <= 0f || LevelManager.instance.curLockedEnemy != null && LevelManager.instance.curLockedEnemy == this)
				{
					curHp = 0f;
					isWillDead = true;
					if (isBeForzen || curState == EnemyState.接头)
					{
						if (isBeForzen)
						{
							ResourcePool.Instance.Spawn(GameManager.instance.iceEnemyDeadEffect, ap.hitPoint, Quaternion.identity);
						}
						ChangerEnemyState(EnemyState.销毁);
					}
					else
					{
						curDeadI = 0;
						ChangerEnemyState(EnemyState.死亡);
					}
					if (isinSkill1)
					{
						isinSkill1 = false;
						SetFakeEnemyDestroy();
					}
					isInSkill0 = false;
				}
				else if (isinSkill1)
				{
					curHurtI = 1;
					ChangerEnemyState(EnemyState.受伤);
					SetFakeEnemyDestroy();
					isinSkill1 = false;
				}
				else if (curState != EnemyState.接头 && !isInSkill0 && ap.enemySite == EnemySite.Head && Random.Range(0, 100) < 50)
				{
					ChangerEnemyState(EnemyState.接头);
					SoundManager.self.SetEffectAC(SoundManager.self.xiaochouHeadHit);
				}
				GamePanel.instance.SetBossBlood(HP, curHp);
				Singleton<UIManager>.mInstance.panelGame.SetCrossPointActive(true);
			}
			base.ReceiveAttack(ap);
		}
	}

	private void CheckIsArriveTarget()
	{
		if (curState == EnemyState.跑步 && isArriveTarget)
		{
			GetNextGoal();
		}
	}

	public void GetNextGoal()
	{
		// The new goal is drawn at random from every path point except the current target. If no
		// other point exists, Random.Range(0, 0) returns 0 and the list index throws.
		isArriveTarget = false;
		tempGoalList.Clear();
		for (int i = 0; i < pathPoints.Length; i++)
		{
			if (pathPoints[i] != targetTf)
			{
				tempGoalList.Add(pathPoints[i]);
			}
		}
		targetTf = tempGoalList[Random.Range(0, tempGoalList.Count)];
	}

	private void CheckEnemyAttack()
	{
		if (curState != EnemyState.跑步 || !isInit)
		{
			return;
		}
		if (curAttackCd <= 0f)
		{
			// A roll of 0–49 gives a plain attack (50%), 50–79 gives skill 0 (30%), and 80–99
			// gives skill 1 (20%).
			int roll = Random.Range(0, 100);
			if (roll < 50)
			{
				curAttackI = 0;
				ChangerEnemyState(EnemyState.攻击);
			}
			else if (roll < 80)
			{
				isInSkill0 = true;
				skill0AttackCnt = 0;
				SetSkill(0);
				skill0AttackInterval = 1f;
			}
			else
			{
				SetSkill(1);
			}
			curAttackCd = attackCd;
			// The cooldown is reset, but it only ticks down again once isCanReduceAttackCd becomes
			// true.
			isCanReduceAttackCd = false;
		}
		else if (isCanReduceAttackCd)
		{
			curAttackCd -= Time.deltaTime;
		}
	}

	private void CheckSkill0AttackInterval()
	{
		// In skill 0, the body reappears and attacks after 1 s, and then every 0.3 s after that,
		// for four strikes in total. The timer only counts down while the state is 待机.
		if (!isInSkill0 || skill0AttackCnt >= 4)
		{
			return;
		}
		if (skill0AttackInterval <= 0f)
		{
			for (int i = 0; i < bodyTfs.Length; i++)
			{
				bodyTfs[i].gameObject.SetActive(true);
			}
			ResourcePool.Instance.Spawn(clownEnemyHideEffectObj, curTransform.position, Quaternion.identity);
			curAttackI = 0;
			ChangerEnemyState(EnemyState.攻击);
			skill0AttackCnt++;
			skill0AttackInterval = 0.3f;
		}
		else if (curState == EnemyState.待机)
		{
			skill0AttackInterval -= Time.deltaTime;
		}
	}

	public void SetSkill(int index)
	{
		if (index == 0)
		{
			// Skill 0 hides the body parts and teleports to the next goal, where it waits in 待机
			// for the strike timer.
			GetNextGoal();
			for (int i = 0; i < bodyTfs.Length; i++)
			{
				bodyTfs[i].gameObject.SetActive(false);
			}
			ResourcePool.Instance.Spawn(clownEnemyHideEffectObj, curTransform.position, Quaternion.identity);
			curTransform.position = targetTf.position;
			ChangerEnemyState(EnemyState.待机);
			return;
		}
		isinSkill1 = true;
		skill1PointList.Clear();
		fakeEnemyList.Clear();
		for (int i = 0; i < pathPoints.Length; i++)
		{
			skill1PointList.Add(pathPoints[i]);
		}
		// Each of the four decoys takes a different random point, which is removed from the list.
		// The real body then needs one point left, so this needs at least five path points or the
		// indexing throws.
		for (int i = 0; i < 4; i++)
		{
			int pointI = Random.Range(0, skill1PointList.Count);
			ClownEnemyK fake = Instantiate(fakeClownEnemyK, skill1PointList[pointI].position, Quaternion.identity).GetComponent<ClownEnemyK>();
			fake.isFake = true;
			fake.fakeEnemyRealBody = this;
			fake.SpawnInit(null);
			fakeEnemyList.Add(fake);
			skill1PointList.RemoveAt(pointI);
		}
		targetTf = skill1PointList[Random.Range(0, skill1PointList.Count)];
		curTransform.position = targetTf.position;
		ResourcePool.Instance.Spawn(clownEnemyHideEffectObj, curTransform.position, Quaternion.identity);
		ChangerEnemyState(EnemyState.挑衅);
		curTransform.rotation = Quaternion.LookRotation(Player.instance.curTransform.position - curTransform.position);
		curTransform.eulerAngles = new Vector3(0f, curTransform.eulerAngles.y, 0f);
		// After 2 s the real body attacks with attack index 1.
		MyTool.SetCoroutine(this, delegate
		{
			curAttackI = 1;
			ChangerEnemyState(EnemyState.攻击);
		}, 2f, enable: false);
	}

	public void SetFakeEnemyDestroy()
	{
		for (int i = 0; i < fakeEnemyList.Count; i++)
		{
			if (fakeEnemyList[i] != null)
			{
				ResourcePool.Instance.Spawn(clownEnemyHideEffectObj, fakeEnemyList[i].curTransform.position, Quaternion.identity);
				Destroy(fakeEnemyList[i].gameObject);
			}
		}
		fakeEnemyList.Clear();
	}

	public override void ForzenEnemy(bool isForzen, float forzeTm, float hpReducePer = 0f)
	{
		base.ForzenEnemy(isForzen, forzeTm, hpReducePer);
		if (!isinSkill1)
		{
			return;
		}
		// Freezing is passed on to the decoys only while skill 1 is active.
		for (int i = 0; i < fakeEnemyList.Count; i++)
		{
			if (fakeEnemyList[i] != null)
			{
				fakeEnemyList[i].ForzenEnemy(isForzen, forzeTm, hpReducePer);
			}
		}
	}
}

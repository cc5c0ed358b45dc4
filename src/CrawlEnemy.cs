/*
 * Moves a crawling enemy toward targetTf and attacks repeatedly once it has arrived. A timed event
 * list can script its state and stop or resume its movement. SetEnemyEvent loads that list, and
 * CheckEventIntervalTm then runs one event each time the previous event's nextTm runs out.
 * CheckEnemyMove turns the stop flag and the pending-death flag into a move or stop state, which
 * Update uses to step the enemy forward. A killing hit picks between an ice-shatter removal and an
 * ordinary death animation.
 */
using UnityEngine;

public class CrawlEnemy : Enemy
{
	public EventEnemyProperty[] eventPropertys;

	private CharacterController curCharacter;

	private bool isEventStart;

	private float intervalTm;

	private int eventLength;

	private int curEventI;

	public override void SpawnInit(EnemyClass enemyClass)
	{
		base.SpawnInit(enemyClass);
		curRoleMoveState = RoleMoveState.Move;
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (GameManager.instance.gamestate != GameState.GameRun || isLocked)
		{
			return;
		}
		animaInfo = animator.GetCurrentAnimatorStateInfo(0);
		UpdateInterruptTM();
		CheckEventIntervalTm();
		CheckEnemyMove();
		CheckAttack();
		if (curRoleMoveState == RoleMoveState.Move && targetTf != null && !isArriveGoal && !isBeForzen)
		{
			// MoveTowards stops at the target, so the enemy never overshoots. Facing eases toward
			// crawlForward rather than toward the direction of movement.
			curTransform.position = Vector3.MoveTowards(curTransform.position, targetTf.position, curMoveSpeed * Time.deltaTime);
			curTransform.rotation = Quaternion.Slerp(curTransform.rotation, crawlForward, 5f * Time.deltaTime);
		}
		if (isArriveGoal)
		{
			curTransform.rotation = Quaternion.Slerp(curTransform.rotation, crawlForward, 5f * Time.deltaTime);
		}
	}

	private void CheckEnemyMove()
	{
		if (!isStopDoEvent && !isWillDead)
		{
			curRoleMoveState = RoleMoveState.Move;
		}
		else
		{
			curRoleMoveState = RoleMoveState.Stop;
		}
	}

	public override void SetEnemyEvent(EventEnemyProperty[] Propertys)
	{
		isEventStart = true;
		curEventI = 0;
		intervalTm = 0f;
		eventPropertys = Propertys;
	}

	private void CheckEventIntervalTm()
	{
		if (!isEventStart)
		{
			return;
		}
		// Only one event runs each time the timer expires, so an event with a nextTm of 0 lets the
		// next one run on the following frame, not the same one.
		if (intervalTm > 0f)
		{
			intervalTm -= Time.deltaTime;
		}
		else if (curEventI <= eventPropertys.Length - 1)
		{
			CreatEvents();
		}
		else
		{
			isEventStart = false;
		}
	}

	private void CreatEvents()
	{
		EventEnemyProperty eventEnemyProperty = eventPropertys[curEventI];
		switch (eventEnemyProperty.eventType)
		{
		case EventEnemyType.ChangeState:
			ChangerEnemyState(eventEnemyProperty.state);
			break;
		case EventEnemyType.Relive:
			isStopDoEvent = false;
			break;
		case EventEnemyType.Stop:
			isStopDoEvent = true;
			break;
		}
		curEventI++;
		intervalTm = eventEnemyProperty.nextTm;
	}

	private void CheckAttack()
	{
		if (!isArriveGoal || isLocked || isBeForzen)
		{
			return;
		}
		if (curAttackCd <= 0f)
		{
			// Once the cooldown has run out, the attack still waits until the enemy is in 待机;
			// until then the cooldown stays at zero or below.
			if (curState == EnemyState.待机)
			{
				ChangerEnemyState(EnemyState.攻击);
				curAttackCd = attackCd;
				isCanReduceAttackCd = false;
			}
		}
		else if (isCanReduceAttackCd)
		{
			curAttackCd -= Time.deltaTime;
		}
	}

	public override void ReceiveAttack(AttackParam ap)
	{
		if (isDead || (isInvincible && !ap.isSpecialDead))
		{
			return;
		}
		if (!isWillDead)
		{
			ReduceHp(ap);
			// While this enemy is locked, any hit kills it, whatever HP it has left.
			if (curHp <= 0f || LevelManager.instance.curLockedEnemy != null && LevelManager.instance.curLockedEnemy == this)
			{
				curHp = 0f;
				isWillDead = true;
				SetDeadType(ap);
			}
			Singleton<UIManager>.mInstance.panelGame.SetCrossPointActive(true);
		}
		base.ReceiveAttack(ap);
	}

	private void SetDeadType(AttackParam ap)
	{
		if (isBeForzen)
		{
			ResourcePool.Instance.Spawn(GameManager.instance.iceEnemyDeadEffect, ap.hitPoint, Quaternion.identity);
			ChangerEnemyState(EnemyState.销毁);
		}
		else
		{
			// The integer Random.Range excludes its upper bound, so curDeadI is 0 or 1.
			curDeadI = Random.Range(0, 2);
			ChangerEnemyState(EnemyState.死亡);
		}
	}
}

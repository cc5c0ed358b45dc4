/*
 * When enabled, applies one attack from the RoleBase above it. An Enemy hits the hostage if one
 * exists, or otherwise the player. A GoodDog hits its target enemy with int.MaxValue damage.
 * Enabling the object is what triggers the attack, so each enable deals damage once.
 */
using UnityEngine;
using System;

/// <summary>
/// 带有攻击距离的攻击
/// </summary>
public class DistanceAttack : MonoBehaviour
{
    //攻击对象类型
    public SelfType selfType;
    [Tooltip("是否是技能，需要读取技能表")]
    public bool IsSkill;
    [VisibilityWithBool("IsSkill", true)]
    public int CurSkillId;

    protected RoleBase roleBase;
    //是否循环伤害 
    [Serializable]
    public class LoopAtt
    {
        public bool isLoopHurt;
        [VisibilityWithBool("isLoopHurt", true)]
        public float AttackCD = 0.25f;
    }
    float CurAttackCD;
    float AttackBase;
    float CritRate;
    float CritDamage;
    [NonSerialized]
    public bool isStopAtt;
    float delayTime;
    bool isCanPlayAudio = true;

    void Awake()
    {
        // Looked up once and then used by every later enable.
        roleBase = GetComponentInParent<RoleBase>();
    }

    void OnEnable()
    {
        isCanPlayAudio = true;
        if (IsSkill)
        {
            ReadSkillData();
        }
        // Runs after ReadSkillData so that the skill data is read before the hit is applied.
        setRoleHurt();
    }

    void OnDisable ()
    {
        isStopAtt = false;
    }

    void setRoleHurt ()
    {
        if (selfType == SelfType.Enemy)
        {
            Enemy enemy = roleBase as Enemy;
            AttackParam ap=new AttackParam();
            // Base damage is the atk from the enemy config, looked up by monster id and then by
            // level.
            ap.damage = ConfigData.Instance().enemyConfigdata[(int)enemy.curMonsterId][enemy.level].atk;
            if (enemy is BossEnemy bossEnemy)
            {
                if (bossEnemy.isVoilent)
                {
                    // A violent boss multiplies its damage. For example, atk 10 with
                    // violentDamageAdd 1.5 gives 15.
                    ap.damage *= bossEnemy.violentDamageAdd;
                }
                bossEnemy.PlayerSetEnemyStop();
            }
            // While a hostage exists, only the hostage can be hit here and the player is never
            // hit. The player check adds 1 to attackRadius and is skipped in chapters of type
            // 飞机关卡.
            if (Hostage.Instance != null)
            {
                if (Vector3.Distance(enemy.curTransform.position, Hostage.Instance.curTransform.position) <= enemy.attackRadius)
                {
                    Hostage.Instance.ReceiveAttack(ap);
                }
            }
            else if (Vector3.Distance(enemy.curTransform.position, Player.instance.curTransform.position) <= enemy.attackRadius + 1 && LevelManager.instance.levelInfors[DataManager.Instance.curSelectChapterI].curType != ChapterType.飞机关卡)
            {
                //是否在攻击范围内
                Player.instance.ReceiveAttack(ap);
            }
            if(isCanPlayAudio)
            {
                isCanPlayAudio = false;
                // The flag stays false until a delayed callback sets it back after delayTime × 0.7
                // seconds.
                MyTool.SetCoroutine(this, () => { isCanPlayAudio = true; }, delayTime * 0.7f);
            }
        }
        else if (selfType == SelfType.GoodDog)
        {
            GoodDog goodDog = roleBase as GoodDog;
            // Attacks only a living Enemy found on or above the dog's target.
            if (goodDog.target != null && goodDog.target.GetComponentInParent<Enemy>() != null && !goodDog.target.GetComponentInParent<Enemy>().isDead)
            {
                AttackParam ap = new AttackParam();
                ap.damage =int.MaxValue;
                ap.enemySite = EnemySite.Body;
                ap.hitPoint = Vector3.zero;
                goodDog.target.GetComponentInParent<Enemy>().ReceiveAttack(ap);
            }
        }
    }
    private void ReadSkillData()
    {



    }
}

namespace configData
{
    /// <summary>
    /// One gun at one level (Resources/ConfigData.txt, "gun" rows).
    /// </summary>
    public class GunConfigRow
    {
        public int damage;
        public int bulletMaxNum;
        public float headDamage;    // 爆头伤害倍数
        public float shieldDamage;  // 对护盾伤害
        public float damageRadius;  // 散布半径(百分之一单位)
        public int shrapnelNum;     // 每发射线数
        public int throughNum;      // 穿透敌人数
        public int costCoin;        // 升到下一级的金币, -1 不用金币
        public int costDiamond;     // 升到下一级的钻石, -1 不用钻石
    }

    /// <summary>
    /// One role at one level ("role" rows).
    /// </summary>
    public class RoleConfigRow
    {
        public int life;
        public float ep;                    // 升级所需经验
        public float iceSkillReducePercent; // 冰冻技能扣除敌人血量的比例(0.05 = 5%)
    }

    /// <summary>
    /// One monster (MonsterId) at one level ("enemy" rows).
    /// </summary>
    public class EnemyConfigRow
    {
        public float atk;
        public float hp;
    }
}

/// <summary>
/// 敌人状态; the name (plus the clip index for indexed states) is the animator state played.
/// </summary>
public enum EnemyState
{
    Normal = 0,
    待机 = 1,   // 停顿; an idle clip that goes back to walking/running when it ends
    行走 = 2,
    跑步 = 3,
    攻击 = 4,   // 攻击{curAttackI}
    受伤 = 5,   // 受伤{curHurtI}
    死亡 = 6,   // 死亡{curDeadI}
    出场 = 7,   // 出场{curComeStateI}, held until code moves on
    起身 = 8,   // 起身{curComeStateI}
    挑衅 = 9,
    技能 = 10,  // 技能{curSkillI}
    接头 = 11,  // 小丑接头
    销毁 = 12,  // 立即移除(冰冻/断腿)
}

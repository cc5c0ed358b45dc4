using UnityEngine;

/// <summary>
/// 一次攻击的参数
/// </summary>
public class AttackParam
{
    public float damage;
    public float shieldDamage;      // 对头盔的伤害
    public EnemySite enemySite;
    public GameGunType gunType;
    public Vector3 hitPoint;
    public bool isSpecialDead;      // 炸弹/复活等必杀, 无视无敌
}

using UnityEngine;

/// <summary>
/// 小丑的惊吓盒: burst from a hit decoy (damage from the real clown's config row), it flies at the
/// player and strikes on arrival unless shot first (SetDead).
/// </summary>
public class ClownEnemyBox : FlyBullet
{
    public ClownEnemyBox()
    {
        moveSpeed = 4;
    }

    protected override RoleBase GetTarget()
    {
        return Player.instance;
    }

    protected override void OnHit()
    {
        if (SoundManager.self.xiaochouBoxHit != null)
        {
            SoundManager.self.SetEffectAC(SoundManager.self.xiaochouBoxHit);
        }
    }
}

using UnityEngine;

/// <summary>
/// 人质. Its appearance switches the level to hostage mode: enemies go for it (DistanceAttack hits
/// only the hostage), and its death fails the level like the player's (PanelFailed opens).
/// </summary>
public class Hostage : RoleBase
{
    public static Hostage Instance;

    void Awake()
    {
        Instance = this;
        curTransform = transform;
        curHp = HP;
    }

    void Start()
    {
        LevelManager.instance.SetCombatMode(CombatMode.人质模式);
    }

    public override void ReceiveAttack(AttackParam ap)
    {
        if (isDead || GameManager.instance.gamestate != GameState.GameRun)
        {
            return;
        }
        curHp -= ap.damage;
        if (curHp <= 0)
        {
            curHp = 0;
            isDead = true;
            GameManager.instance.gamestate = GameState.Failed;
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelFailed);
        }
    }

    /// <summary>
    /// Revive (Player.SetPlayerRevive in hostage mode): full HP and the game runs again.
    /// </summary>
    public void SetRelive()
    {
        curHp = HP;
        isDead = false;
        GameManager.instance.gamestate = GameState.GameRun;
    }
}

using UnityEngine;

/// <summary>
/// 玩家事件: run in order by Player, each waiting the previous one's nextTm.
/// </summary>
[System.Serializable]
public class EventPlayerProperty
{
    public EventPlayerType eventType;
    public float nextTm;
    [VisibilityWithEnum("eventType", true, (int)EventPlayerType.CreatEnemy)]
    public Transform enemyCreatTf;
    [VisibilityWithEnum("eventType", true, (int)EventPlayerType.Stop)]
    public EnemyCreat[] unlockEnemyCreats;
    [VisibilityWithEnum("eventType", true, (int)EventPlayerType.Stop)]
    public GameCameraEvent curCameraEvent;
}

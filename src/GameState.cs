/// <summary>
/// 关卡进行状态，GameManager.gamestate
/// </summary>
public enum GameState
{
    GameRun,
    Win,
    Failed
}

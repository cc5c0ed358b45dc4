using UnityEngine;

/// <summary>
/// A level button of a level-select page: the level and its rewards (scene data).
/// </summary>
public class LevelBtnInfo : MonoBehaviour
{
    public int levelID;
    public int pageID;
    /// <summary>
    /// 1-based place on its page.
    /// </summary>
    public int levelIndex;
    public string levelMessage;
    public string levelDifficute;
    public int gunNeedLv;
    public int goldCount;
    public int diamondCount;
    public int expCount;
}

using UnityEngine;
using Xunit;

public class BootTests : World
{
    [Fact]
    public void BootOpensTheMainMenu()
    {
        Boot();

        DataManager data = DataManager.Instance;
        Assert.True(data._savePlayers.haveGuns[0].isHave);
        Assert.True(data._savePlayers.haveGuns[0].isUse);
        Assert.False(data._savePlayers.haveGuns[1].isHave);
        Assert.Equal(1, data._savePlayers.level);
        Assert.Equal(0, data.goldNum);
        Assert.Equal(0, data.diamondNum);
        // The fresh profile is written back at once.
        Assert.Equal(1, PlayerPrefs.GetInt("SaveGunI0IsHave"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerLevel"));

        Assert.True(Panel(EnumUIType.PanelMain).activeSelf);
        Assert.Equal(EnumUIType.PanelMain, Assert.Single(data.uiPanels));
        Assert.Same(SoundManager.self.ef_UI, SoundManager.self.bgAS.clip);
        Assert.True(SoundManager.self.bgAS.isPlaying);
    }

    [Fact]
    public void SaveAndLoadProgress()
    {
        Boot();
        DataManager.Instance.goldNum = 500;
        DataManager.Instance.diamondNum = 7;
        DataManager.Instance._savePlayers.level = 3;
        DataManager.Instance._savePlayers.haveGuns[2].isHave = true;
        DataManager.Instance._savePlayers.haveGuns[2].gunLevel = 4;
        DataManager.Instance.SetSaveData();
        TaskManager.instence.cerHeadKillNum = 5;
        TaskManager.instence.SetSaveTaskDate();
        ItemManager.Instance.AddItem(ItemIdEnum.JinBi, 3);
        PlayerPrefs.Save();

        // A new start: the scene is built again and reads the saved profile.
        NewStart();
        Boot();

        DataManager data = DataManager.Instance;
        Assert.Equal(500, data.goldNum);
        Assert.Equal(7, data.diamondNum);
        Assert.Equal(3, data._savePlayers.level);
        Assert.True(data._savePlayers.haveGuns[2].isHave);
        Assert.Equal(4, data._savePlayers.haveGuns[2].gunLevel);
        Assert.Equal(5, TaskManager.instence.cerHeadKillNum);

        // Clearing zeroes the stored counters, which the next load reads.
        TaskManager.instence.SetClearTaskDate();
        TaskManager.instence.SetLoadTaskDate();
        Assert.Equal(0, TaskManager.instence.cerHeadKillNum);

        // Items: a use that the stock covers goes through; one below zero is refused and changes nothing.
        Assert.True(ItemManager.Instance.UseItem(ItemIdEnum.JinBi, 3));
        Assert.False(ItemManager.Instance.UseItem(ItemIdEnum.JinBi, 1));
        Assert.Equal(0, ItemManager.Instance.GetItem(ItemIdEnum.JinBi));
    }
}

using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Level extras: scene items, hostage, boss, story and dialogue, tutorial (jobs 33-35, 37, 38).
public class LevelExtrasTests : World
{
    static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    [Fact]
    public void Job38_MenuTutorialStep()
    {
        Boot();
        // Scene content of the level-select prefab: the guide step on the play button, hidden.
        GameObject prefab = Resources.Load<GameObject>("UIPrefab/ChoiceLevelPanel");
        prefab.GetComponent<ChoiceLevelPanel>().step1 = Child<TeachStep>(prefab, "step1", false);
        // Back from the task page after a level, the tutorial moves on.
        DataManager.Instance.isNext = true;

        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.ChoiceLevelPanel);
        Frames(1);

        ChoiceLevelPanel panel = Panel(EnumUIType.ChoiceLevelPanel).GetComponent<ChoiceLevelPanel>();
        Assert.True(Panel(EnumUIType.PanelTutorial).activeSelf);
        Assert.True(panel.step1.gameObject.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("guireStep"));
        Assert.False(DataManager.Instance.isNext);

        // Choosing a gun ends the shown step.
        panel.ChoiceGun();
        Assert.False(panel.step1.gameObject.activeSelf);
        Assert.False(Panel(EnumUIType.PanelTutorial).activeSelf);
    }
}

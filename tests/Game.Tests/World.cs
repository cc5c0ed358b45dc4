using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty world and a fresh profile, then boots the start scene as the host does.
public abstract class World
{
    protected World()
    {
        foreach (Transform t in Resources.FindObjectsOfTypeAll<Transform>().Where(t => t.parent == null))
            Object.Destroy(t.gameObject);
        Singleton<UIManager>.mInstance.PanelAction.Clear();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
    }

    protected static void Boot()
    {
        StartScene.Build();
        Frames(2);
    }

    protected static void Frames(int count, float seconds = 1f / 30f)
    {
        for (int i = 0; i < count; i++)
            Frame.Step(seconds);
    }

    protected static GameObject Panel(EnumUIType type)
    {
        return Singleton<UIManager>.mInstance.GetUIObject(type);
    }
}

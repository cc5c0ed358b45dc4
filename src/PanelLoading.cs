using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loading screen: the caller opens it, then runs StartLoadScene as a coroutine.
/// </summary>
public class PanelLoading : MonoBehaviour
{
    /// <summary>
    /// Loads the scene while this panel covers the screen and hides the panel once the load is done.
    /// </summary>
    public IEnumerator StartLoadScene(string sceneName)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
        while (!operation.isDone)
        {
            yield return null;
        }
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelLoading);
    }
}

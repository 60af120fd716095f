using UnityEngine;

/// <summary>
/// On the root: shows one child scene at a time.
/// </summary>
public class AppManager : MonoBehaviour
{
    public MainSceneManager mainSceneManage;
    /// <summary>
    /// scene shown now; the title at load
    /// </summary>
    private string curScene = "TitleScene";

    public void ChangeScene(string sceneName)
    {
        // Hidden first, so the title's OnDisable and the main scene's OnEnable leave the UI camera off.
        transform.FindChild(curScene).gameObject.SetActive(false);
        curScene = sceneName;
        transform.FindChild(sceneName).gameObject.SetActive(true);
    }
}

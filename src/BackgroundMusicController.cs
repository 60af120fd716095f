using UnityEngine;

/// <summary>
/// Background music source; plays or pauses as the saved music state says.
/// </summary>
public class BackgroundMusicController : MonoBehaviour
{
    public static BackgroundMusicController Instance;

    void Awake()
    {
        Instance = this;
    }

    public void CheckBGMusicState()
    {
        if (PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn)
        {
            GetComponent<AudioSource>().Play();
        }
        else
        {
            GetComponent<AudioSource>().Pause();
        }
    }
}

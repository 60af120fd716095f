using UnityEngine;

/// <summary>
/// Sound effect source; GameControllor plays effects only while the saved effect state is on.
/// </summary>
public class EffectMusicController : MonoBehaviour
{
    public static EffectMusicController Instance;

    void Awake()
    {
        Instance = this;
    }

    public void CheckSoundEffectState()
    {
        if (PlayerPrefsController.Instance.soundEffectState == AudioState.turnOff)
        {
            GetComponent<AudioSource>().Stop();
        }
    }
}

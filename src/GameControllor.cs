using UnityEngine;

/// <summary>
/// On the root: music and sound effects, camera shake, the best score, and the start state that each
/// run begins from.
/// </summary>
public class GameControllor : MonoBehaviour
{
    public static GameControllor instance;
    /// <summary>
    /// live grounds made by GroundManager
    /// </summary>
    public int groundNum;
    public tk2dSpriteCollectionData mainScenePart1;
    /// <summary>
    /// music and effect clips, found by name
    /// </summary>
    public AudioClip[] clips;
    /// <summary>
    /// StartState prefab: hero and first ground
    /// </summary>
    public Transform startState;
    public GroundManager groundManager;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        GameEventManager.GameOver += GameOver;
    }

    void OnDisable()
    {
        GameEventManager.GameOver -= GameOver;
    }

    //keep the best score for the title's rank panel
    void GameOver()
    {
        SSWPrefs.Init("YOUR_PREFS_KEY");
        if (!SSWPrefs.HasKey("BestScore") || GameUtils.SCORE > SSWPrefs.GetInt("BestScore"))
        {
            SSWPrefs.SetInt("BestScore", GameUtils.SCORE);
            SSWPrefs.Save();
        }
    }

    public void PlayBgMusic(string name)
    {
        BackgroundMusicController.Instance.GetComponent<AudioSource>().clip = GetClip(name);
        BackgroundMusicController.Instance.CheckBGMusicState();
    }

    public void PlayMusicEffec(string name)
    {
        if (PlayerPrefsController.Instance.soundEffectState == AudioState.turnOn)
        {
            AudioSource source = EffectMusicController.Instance.GetComponent<AudioSource>();
            source.clip = GetClip(name);
            source.Play();
        }
    }

    public void PlayStep1Music()
    {
        PlayMusicEffec("step1");
    }

    public void PlayStep2Music()
    {
        PlayMusicEffec("step2");
    }

    public void PlayPainMusic()
    {
        PlayMusicEffec("pain");
    }

    public void PlayBtMusic()
    {
        PlayMusicEffec("button");
    }

    //end the effect sounding
    public void StopMusic()
    {
        EffectMusicController.Instance.GetComponent<AudioSource>().Stop();
    }

    public void SoundSwitch()
    {
        PlayerPrefsController.Instance.ChangeBgMusicState();
        PlayerPrefsController.Instance.ChangeSoundEffectState();
    }

    public void ShakeCamera()
    {
        iTween.ShakePosition(GetComponent<AppManager>().mainSceneManage.camera.gameObject,
                             iTween.Hash("amount", new Vector3(0.1f, 0.1f, 0), "time", 0.3f));
    }

    /// <summary>
    /// The next run starts like the first: a new start state, score and ground count 0, camera back.
    /// </summary>
    public void InitStartState()
    {
        MainSceneManager msm = GetComponent<AppManager>().mainSceneManage;
        Transform old = msm.transform.FindChild("StartState");
        if (old == null)
        {
            old = msm.transform.FindChild("StartState(Clone)");
        }
        Destroy(old.gameObject);
        Transform state = (Transform)Instantiate(startState);
        state.parent = msm.transform;
        GameUtils.SCORE = 0;
        groundNum = 0;
        groundManager.preGround = null;
        //a shake still running would take the camera back to where the run ended
        iTween.Stop(msm.camera.gameObject);
        msm.camera.transform.position = msm.cameraPos;
    }

    AudioClip GetClip(string name)
    {
        foreach (AudioClip clip in clips)
        {
            if (clip.name == name)
            {
                return clip;
            }
        }
        return null;
    }
}

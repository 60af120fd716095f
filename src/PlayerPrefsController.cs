/*
 * Lazily created singleton that caches the background-music, sound-effect and review settings kept
 * in PlayerPrefs. The first Instance access loads each stored int, or writes a default when its
 * key is missing, so all three keys exist afterwards. Each Change method updates its cached field
 * and writes it back, and the two audio ones then tell the matching controller to re-check its
 * state.
 */
using UnityEngine;

public class PlayerPrefsController
{
    private const string Game_BGMusicState = "Game_BGMusicState";

    private const string Game_SoundEffectState = "Game_SoundEffectState";

    private const string Game_ReviewState = "Game_ReviewState";

    public AudioState bgMusicState;

    public AudioState soundEffectState;

    public ReviewState reviewState;

    private static PlayerPrefsController instance;

    public static PlayerPrefsController Instance
    {
        get{
            // Creation and loading happen together, so no caller sees an instance whose fields
            // GetAllPrefs has not yet filled.
            if (instance == null)
            {
                instance = new PlayerPrefsController();

                instance.GetAllPrefs();
            }

            return instance;
        }
    }

    void GetAllPrefs()
    {
        if (PlayerPrefs.HasKey(Game_BGMusicState))
        {
            this.bgMusicState = (AudioState)PlayerPrefs.GetInt(Game_BGMusicState);
        }
        else
        {
            // Missing keys default to turnOn for both audio settings and Off for review, and the
            // default is stored at once.
            this.bgMusicState = AudioState.turnOn;

            PlayerPrefs.SetInt(Game_BGMusicState,(int)bgMusicState);
        }

        if (PlayerPrefs.HasKey(Game_SoundEffectState))
        {
            soundEffectState = (AudioState)PlayerPrefs.GetInt(Game_SoundEffectState);
        }
        else
        {
            soundEffectState = AudioState.turnOn;

            PlayerPrefs.SetInt(Game_SoundEffectState, (int)soundEffectState);
        }

        if (PlayerPrefs.HasKey(Game_ReviewState))
        {
            reviewState = (ReviewState)PlayerPrefs.GetInt(Game_ReviewState);
        }
        else
        {
            reviewState = ReviewState.Off;

            PlayerPrefs.SetInt(Game_ReviewState,(int)reviewState);
        }
    }

    public void ChangeBgMusicState()
    {
        if (bgMusicState == AudioState.turnOn)
        {
            bgMusicState = AudioState.turnOff;
        }
        else
        {
            bgMusicState = AudioState.turnOn;
        }

        // The new value is written before the controller is notified, so the stored setting
        // already matches when CheckBGMusicState runs.
        PlayerPrefs.SetInt(Game_BGMusicState, (int)bgMusicState);

        BackgroundMusicController.Instance.CheckBGMusicState();
    }

    public void ChangeSoundEffectState()
    {
        if (soundEffectState == AudioState.turnOn)
        {
            soundEffectState = AudioState.turnOff;
        }
        else
        {
            soundEffectState = AudioState.turnOn;
        }

        Debug.Log(soundEffectState);

        PlayerPrefs.SetInt(Game_SoundEffectState, (int)soundEffectState);

        EffectMusicController.Instance.CheckSoundEffectState();
    }

    public void ChangeReviewState()
    {
        // Review state only moves from Off to On; when it is already On this call changes and
        // writes nothing.
        if(reviewState == ReviewState.Off)
        {
            reviewState = ReviewState.On;

            PlayerPrefs.SetInt(Game_ReviewState, (int)reviewState);
        }
    }
}

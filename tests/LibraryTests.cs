/*
 * Checks the game's storage and pool helpers without playing a run. SSWPrefs stores each key under
 * its id and refuses use before Init. PlayerPrefsController writes its states at start and flips
 * them. ReadTxt keeps a history file under persistentDataPath, and the object pool hands back what
 * it spawned. The first two tests start from new Play(), which resets the engine and the static
 * flags of the prefs classes, so no value leaks in from an earlier test.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

public class LibraryTests
{
    [Fact]
    public void SSWPrefsKeepsValuesUnderItsIdAndRefusesBeforeInit()
    {
        // After this SSWPrefs counts as not initialized, because Play clears its hasInited flag.
        new Play();
        StringWriter errors = new StringWriter();
        TextWriter console = Console.Error;
        // Console.Error is swapped for a StringWriter so that the complaint about the missing Init
        // can be searched afterwards. The finally puts the real writer back even when an assertion
        // fails.
        Console.SetError(errors);
        try
        {
            // Before Init nothing is stored, and the getters ignore the default they are given:
            // GetInt gives 0 rather than 7, and GetString gives "" rather than "x".
            SSWPrefs.SetInt("key", 5);
            Assert.False(SSWPrefs.HasKey("key"));
            Assert.Equal(0, SSWPrefs.GetInt("key", 7));
            Assert.Equal("", SSWPrefs.GetString("name", "x"));
        }
        finally
        {
            Console.SetError(console);
        }
        Assert.Contains("SSWPrefs.Init", errors.ToString());

        SSWPrefs.Init("id");
        SSWPrefs.SetInt("key", 5);
        SSWPrefs.SetString("name", "hero");
        // With id "id", key "key" lands in PlayerPrefs as "id_key".
        Assert.Equal(5, PlayerPrefs.GetInt("id_key"));
        Assert.Equal("hero", SSWPrefs.getString("name"));
        Assert.Equal(3, SSWPrefs.GetInt("missing", 3));
        SSWPrefs.DeleteKey("key");
        Assert.False(SSWPrefs.HasKey("key"));
        // "other_key" is written straight to PlayerPrefs, so it has another prefix. Its surviving
        // DeleteAll shows that only keys under this id are removed.
        PlayerPrefs.SetInt("other_key", 6);
        SSWPrefs.DeleteAll();
        Assert.False(SSWPrefs.HasKey("name"));
        Assert.Equal(6, PlayerPrefs.GetInt("other_key"));
    }

    [Fact]
    public void PlayerPrefsControllerWritesDefaultsAndFlipsTheStatesForTheMusic()
    {
        new Play();
        // The fallback of -1 proves that each state was really written as 0 when the game started.
        Assert.Equal(0, PlayerPrefs.GetInt("Game_BGMusicState", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("Game_SoundEffectState", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("Game_ReviewState", -1));
        PlayerPrefsController prefs = PlayerPrefsController.Instance;
        prefs.ChangeBgMusicState();
        prefs.ChangeSoundEffectState();
        Assert.Equal(1, PlayerPrefs.GetInt("Game_BGMusicState"));
        Assert.Equal(1, PlayerPrefs.GetInt("Game_SoundEffectState"));
        // A music state of 1 keeps the music silent, and with an effect state of 1 the button
        // sound plays nothing. Flipping the music state back to 0 reads as turnOn and starts the
        // music.
        Assert.False(Music.isPlaying);
        GameControllor.instance.PlayBtMusic();
        Assert.Empty(Effects.played);
        prefs.ChangeBgMusicState();
        Assert.Equal(AudioState.turnOn, prefs.bgMusicState);
        Assert.True(Music.isPlaying);
        prefs.ChangeReviewState();
        // After two calls the stored value is still 1, so the second call does not switch the
        // review state back to 0.
        prefs.ChangeReviewState();
        Assert.Equal(ReviewState.On, prefs.reviewState);
        Assert.Equal(1, PlayerPrefs.GetInt("Game_ReviewState"));
    }

    [Fact]
    public void ReadTxtWritesTheFlagFirstThenAppendsAndGivesTheLastLine()
    {
        // Each test gets a temporary folder of its own as persistentDataPath, so the files start
        // absent.
        string dir = Directory.CreateTempSubdirectory().FullName;
        Application.persistentDataPath = dir;
        ReadTxt txt = new ReadTxt();
        Assert.Equal("", txt.GetHistory());
        txt.SaveHistory("5/1/2");
        txt.SaveHistory("9/9/9");
        // After two saves, GetHistory still gives the first value, "5/1/2".
        Assert.Equal("5/1/2", txt.GetHistory());
        txt.DeleteFile();
        Assert.Equal("", txt.GetHistory());
        // The first CreatFile creates the Flag file and leaves the history at "0/0/0". Only a call
        // made while Flag exists stores the value it is given.
        txt.CreatFile("1/2/3");
        Assert.True(File.Exists(Path.Combine(dir, "Flag")));
        Assert.Equal("0/0/0", txt.GetHistory());
        txt.CreatFile("1/2/3");
        Assert.Equal("1/2/3", txt.GetHistory());
    }

    [Fact]
    public void ObjectPoolReusesWhatItSpawnedAndDestroysWhatItDidNot()
    {
        // Only an empty engine is needed here, not a whole game, so Engine.Reset stands in for new
        // Play().
        Engine.Reset();
        GameObject holder = new GameObject("Prefabs");
        holder.SetActive(false);
        Transform prefab = new GameObject("Thing").transform;
        prefab.gameObject.AddComponent<tk2dSprite>();
        prefab.parent = holder.transform;
        // The prefab sits under an inactive holder, yet the copy it spawns is active in the
        // hierarchy.
        prefab.CreatePool();
        Transform thing = prefab.Spawn(new Vector3(1, 2, 0));
        Assert.True(thing.gameObject.activeInHierarchy);
        Assert.Equal(new Vector3(1, 2, 0), thing.position);
        // Recycle is called through a component of the copy, and it still returns the copy's
        // transform to the prefab's pool, inactive.
        thing.GetComponent<tk2dSprite>().Recycle();
        Assert.False(thing.gameObject.activeSelf);
        Assert.Equal(1, ObjectPoolExtensions.Count(prefab));
        // The next Spawn hands back the same instance, moves it to the new position and empties
        // the pool again.
        Assert.Same(thing, prefab.Spawn(new Vector3(3, 0, 0)));
        Assert.Equal(3, thing.position.x);
        Assert.Equal(0, ObjectPoolExtensions.Count(prefab));

        // This object never came from a pool, so recycling it destroys it.
        new GameObject("Stranger").transform.Recycle();
        Assert.Null(GameObject.Find("Stranger"));
    }
}

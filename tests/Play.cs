/*
 * A test harness that starts each game from a fresh engine, a temporary save folder, a fixed
 * random seed and cleared static singletons. It then drives the game through a Host with typed
 * commands. Static shortcuts find the scene objects that the tests inspect. Parallel test runs are
 * turned off because every Play resets shared static state.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as a new process would, with its saves in a folder of its own, and plays it with
// the commands that a user types.
public class Play
{
    public readonly string dir;
    readonly Host host;

    public Play(int seed = 59, string dir = null)
    {
        Engine.Reset();
        this.dir = dir ?? Directory.CreateTempSubdirectory().FullName;
        Application.persistentDataPath = this.dir;
        // With the same seed, UnityEngine.Random gives the same sequence, so a test sees the same
        // grounds and enemies each time.
        UnityEngine.Random.seed = seed;
        // These fields are private static, so reflection clears them. PlayerPrefsController then
        // builds a new instance, and SSWPrefs needs Init again.
        typeof(PlayerPrefsController).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(SSWPrefs).GetField("hasInited", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        GameUtils.SCORE = 0;
        host = new Host();
    }

    public string Do(params string[] commands)
    {
        string output = "";
        // The output of every command is joined in order into one string.
        foreach (string c in commands) output += host.Run(c);
        return output;
    }

    // Frames run until done holds, for at most the given seconds.
    public void Until(Func<bool> done, float seconds)
    {
        // Each frame advances time by Time.deltaTime. The closing assert fails the test if done
        // still does not hold once the time is up.
        for (float t = 0; t < seconds && !done(); t += Time.deltaTime) Engine.Step();
        Assert.True(done());
    }

    public static T Get<T>(string word) where T : Component { return Host.Shown<T>(word, false); }
    public static bool Shown(string name) { return GameObject.Find(name) != null; }
    public static Transform HeroAt { get { return GameObject.Find("Hero").transform; } }
    public static Transform MainCamera { get { return GameObject.Find("MainCamera").transform; } }
    public static tk2dSpriteAnimator Body { get { return HeroAt.Find("Body").GetComponent<tk2dSpriteAnimator>(); } }
    public static AudioSource Music { get { return BackgroundMusicController.Instance.GetComponent<AudioSource>(); } }
    public static AudioSource Effects { get { return EffectMusicController.Instance.GetComponent<AudioSource>(); } }
    public static GroundManager Grounds { get { return Get<GroundManager>("GroundManager"); } }
    /// <summary>
    /// The end of a run is recognised by the "gameover" effect having been played.
    /// </summary>
    public static bool Over { get { return Effects.played.Contains("gameover"); } }
}

/*
 * Tests the title screen, sound toggles, rank panel, quitting and GameSwitch through a scripted
 * Play driver. Each test builds a Play and feeds it command strings through Do, such as clicks,
 * keys, taps and waits. It then checks shown objects, the Music source, the Effects log and
 * Application.quitRequested. Passing play.dir to a new Play starts it in the same directory.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

public class TitleTests
{
    [Fact]
    public void StartShowsTheTitleWithItsMusic()
    {
        new Play();
        Assert.True(Shown("TitleScene"));
        Assert.False(Shown("MainScene"));
        Assert.Equal("title", Music.clip.name);
        Assert.True(Music.isPlaying);
    }

    [Fact]
    public void StartButtonShowsTheGuideWithMainMusicAndHidesTheUICamera()
    {
        new Play().Do("click StartBt");
        Assert.True(Shown("Guide"));
        Assert.False(Shown("TitleScene"));
        Assert.False(Shown("UICamera"));
        Assert.Equal("main", Music.clip.name);
        Assert.True(Music.isPlaying);
    }

    [Fact]
    public void SoundButtonsTurnMusicAndEffectsOffAndOnAndTheChoiceIsKept()
    {
        Play play = new Play();
        play.Do("click VolumBt", "key Escape");
        Assert.False(Music.isPlaying);

        // A second Play on the same directory acts as a restart, so music still being off shows
        // that the choice outlived the first Play.
        play = new Play(dir: play.dir);
        Assert.False(Music.isPlaying);
        play.Do("click StartBt", "tap 600 200", "wait 0.5");
        Assert.False(Music.isPlaying);
        Assert.Empty(Effects.played);
        // Turning sound back on restores both music and effects, so step1 is now recorded.
        play.Do("click MainVolumeBt", "wait 0.5");
        Assert.True(Music.isPlaying);
        Assert.Contains("step1", Effects.played);
    }

    [Fact]
    public void RankPanelShowsTheBestScoreOnlyOnceARunHasEnded()
    {
        Play play = new Play();
        Transform panel = GameObject.Find("RankPanel").transform;
        // The panel stays at y 10 here because no run has ended yet.
        play.Do("click RankBt", "wait 1.2");
        Assert.Equal(10, panel.position.y);

        // After Hero touches ExameGround and play returns to the title, the panel comes to y 0 and
        // shows a best score of 0.
        play.Do("click StartBt", "tap 600 200", "touch Hero ExameGround", "click BacktoTitleBt", "click RankBt", "wait 1.2");
        Assert.Equal(0, panel.position.y);
        Assert.Equal("0", panel.GetComponent<tk2dTextMesh>().text);
        play.Do("tap 10 10");
        Assert.Equal(10, panel.position.y);
    }

    [Fact]
    public void EscapeOnTheTitleQuits()
    {
        new Play().Do("key Escape");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void EscapeInTheGameAsksBeforeQuitting()
    {
        Play play = new Play();
        play.Do("click StartBt", "key Escape");
        Assert.Contains("退出提示", play.Do("show"));
        // The tap at 350 200 closes the prompt without quitting, while the tap at 500 200 quits.
        play.Do("tap 350 200");
        Assert.DoesNotContain("退出提示", play.Do("show"));
        Assert.False(Application.quitRequested);
        play.Do("key Escape", "tap 500 200");
        Assert.True(Application.quitRequested);
        Assert.True(File.Exists(Path.Combine(play.dir, "PlayerPrefs.txt")));
    }

    [Fact]
    public void GameSwitchPausesAndResumesTheMusicAndShowsTheGame()
    {
        new Play();
        GameSwitch gameSwitch = GameObject.Find("AppManager").GetComponent<GameSwitch>();
        gameSwitch.TurnOffMusic();
        Assert.False(Music.isPlaying);
        gameSwitch.TurnOnMusic();
        Assert.True(Music.isPlaying);
        // UIManager is deactivated first so the check below shows that SwitchToGame turns it back
        // on.
        GameObject.Find("UIManager").SetActive(false);
        gameSwitch.SwitchToGame(1);
        Assert.True(Shown("MainScene"));
        Assert.True(Shown("UIManager"));
    }
}

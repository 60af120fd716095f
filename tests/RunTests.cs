/*
 * Plays whole runs through Play's commands and checks what the game does. These cover the speed
 * ramp and ground generation, jumping and attacking, both enemy kinds, the ways to die, the saved
 * best score, pausing, returning to the title and the drifting clouds. In these tests "click
 * StartBt" followed by "tap 600 200" starts a run. Taps at x 100 make the hero jump and taps at x
 * 700 make it attack. Tests that pass a seed to Play rely on the layout that seed produces.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class RunTests
{
    [Fact]
    public void TapStartsTheRunWithCameraAndHeroMovingTogetherFasterEveryThirtySeconds()
    {
        Play play = new Play();
        play.Do("click StartBt", "tap 600 200");
        MainSceneManager main = Get<MainSceneManager>("MainScene");
        Assert.False(Shown("Guide"));
        Assert.True(Shown("PauseBt"));
        float gap = MainCamera.position.x - HeroAt.position.x;
        play.Do("wait 29.9");
        // Just before thirty seconds the speed is 2.02. Two tenths later it reads 2.04, so
        // crossing thirty seconds adds 0.02.
        Assert.Equal(2.02f, main.speed, 4);
        Assert.True(MainCamera.position.x > 55);
        // The camera and the hero move by the same amount, so their gap holds to three decimals.
        Assert.Equal(gap, MainCamera.position.x - HeroAt.position.x, 3);
        Assert.True(GameUtils.SCORE > 0);
        Assert.Equal("" + GameUtils.SCORE, GameObject.Find("Score").GetComponent<tk2dTextMesh>().text);
        Assert.Contains("step2", Effects.played);
        play.Do("wait 0.2");
        Assert.Equal(2.04f, main.speed, 4);
    }

    [Fact]
    public void GroundsFollowEachOtherWithTheGapAClampedTurningStepAndTheirEnemies()
    {
        // Seed 7 gives a layout in which one of the first two groups of three steps turns.
        Play play = new Play(7);
        play.Do("click StartBt", "tap 600 200", "wait 5.5");
        Transform pre = GameObject.Find("StartState").transform.Find("Ground");
        List<float> steps = new List<float>();
        foreach (Transform ground in Grounds.transform)
        {
            // This is the gap between facing edges: the distance between centres minus both half
            // widths. For centres 10 and 4 with widths 4 and 4 it is 10 - 4 - 2 - 2 = 2, and each
            // gap must round to 1 or 2.
            float gap = ground.position.x - pre.position.x - ground.GetComponent<tk2dSprite>().size.x / 2 - pre.GetComponent<tk2dSprite>().size.x / 2;
            Assert.Contains(System.Math.Round(gap, 3), new[] { 1.0, 2.0 });
            Assert.InRange(ground.position.y, -3, 1);
            steps.Add(ground.position.y - pre.position.y);
            // Ground2 and Ground4 come with no child, while the other kinds carry one, such as an
            // enemy.
            bool bare = ground.name.StartsWith("Ground2") || ground.name.StartsWith("Ground4");
            Assert.Equal(bare, !ground.Cast<Transform>().Any());
            pre = ground;
        }
        Assert.Equal(6, GameControllor.instance.groundNum);
        bool turned = false;
        // The steps are taken in threes. When the first two are equal and not zero, for example +1
        // and +1, the third must be -1.
        for (int i = 0; i < 6; i += 3)
        {
            if (steps[i] == steps[i + 1] && steps[i] != 0)
            {
                Assert.Equal(-steps[i], steps[i + 2]);
                turned = true;
            }
        }
        Assert.True(turned);

        Transform first = Grounds.transform.Cast<Transform>().First();
        // Two touches on ExameGround return the first ground to its prefab's pool and leave
        // groundNum at 4. One second later another ground brings it to 5.
        play.Do("touch Ground ExameGround", "touch Ground ExameGround");
        Assert.False(first.gameObject.activeSelf);
        // first.name[6] - '0' is the digit after the six letters of "Ground", so "Ground3" picks
        // index 3 of Grounds.ground.
        Assert.Equal(1, ObjectPool.Count(Grounds.ground[first.name[6] - '0']));
        Assert.Equal(4, GameControllor.instance.groundNum);
        play.Do("wait 1");
        Assert.Equal(5, GameControllor.instance.groundNum);

        Ground last = Grounds.transform.Cast<Transform>().Last().GetComponent<Ground>();
        // An offset of 9 or -9 is clamped by InitPos to the range limits, y 1 and -3.
        foreach (int step in new[] { 9, -9 })
        {
            Grounds.offSety = step;
            last.transform.position = first.position;
            last.InitPos(first);
            Assert.Equal(step > 0 ? 1 : -3, last.transform.position.y);
        }
    }

    [Fact]
    public void TapOnTheLeftJumpsTwiceUntilTheHeroLandsAndAHigherGroundEndsTheRun()
    {
        Play play = new Play();
        // A tap at 100 450 leaves the vertical speed at 0, unlike the taps at 100 200 that follow.
        play.Do("click StartBt", "tap 600 200", "tap 100 450");
        Rigidbody2D rigidbody = HeroAt.rigidbody2D;
        Assert.Equal(0, rigidbody.velocity.y);
        play.Do("tap 100 200", "wait 0.1");
        Assert.Contains("jump", Effects.played);
        Assert.Equal(300, rigidbody.velocity.y);
        Assert.Equal("j14", HeroAt.Find("Body").GetComponent<tk2dSprite>().spriteName);
        Assert.True(HeroAt.Find("Body").rotation.eulerAngles.z < 0);
        // Two more taps in the air end at a speed of 540, and no further jump follows.
        play.Do("tap 100 200", "tap 100 200");
        Assert.Equal(540, rigidbody.velocity.y);
        // Landing on a ground restores the first jump, so the next tap gives 300 again.
        play.Do("hit Hero Ground", "tap 100 200");
        Assert.Equal(300, rigidbody.velocity.y);
        Assert.False(Over);

        Transform ground = Get<Ground>("Ground").transform;
        // The ground is moved to one unit above the hero, so hitting it counts as running into it
        // and kills the hero with a fall.
        ground.position = new Vector3(ground.position.x, HeroAt.position.y + 1, 0);
        play.Do("hit Hero Ground");
        Assert.Equal("HeroFallDie", Body.clip);
        Assert.True(Over);
    }

    [Fact]
    public void TapOnTheRightAttacksForAThirdOfASecondOnlyOnTheGround()
    {
        Play play = new Play();
        // The attack is still on at 0.32 s and off at 0.36 s.
        play.Do("click StartBt", "tap 600 200", "tap 700 200", "wait 0.32");
        Hero hero = HeroAt.GetComponent<Hero>();
        Assert.Equal("HeroAttack", Body.clip);
        Assert.Contains("attack", Effects.played);
        Assert.True(hero.isAttack);
        play.Do("wait 0.04");
        Assert.False(hero.isAttack);

        Effects.played.Clear();
        // In the air, a right-side tap neither attacks nor plays the attack sound.
        play.Do("tap 100 200", "tap 700 200");
        Assert.DoesNotContain("attack", Effects.played);
        Assert.False(hero.isAttack);
    }

    [Fact]
    public void BlueEnemyRunsAtTheHeroScoresEachTimeItIsPassedAndKillsWhenTouched()
    {
        Play play = new Play();
        play.Do("click StartBt", "tap 600 200");
        play.Until(() => Get<BlueEnermy>("Blue") != null, 2);
        BlueEnermy blue = Get<BlueEnermy>("Blue");
        float x = blue.transform.position.x;
        // The blue enemy starts to run once it is between 8 and 8.54 units ahead of the hero.
        play.Until(() => blue.transform.position.x < x, 6);
        Assert.InRange(blue.transform.position.x - HeroAt.position.x, 8, 8.54f);
        play.Until(() => GameUtils.SCORE == 1, 1);
        Assert.True(blue.transform.position.x < HeroAt.position.x);
        // After passing the hero the enemy goes back to its pool. Spawning from the pool reuses
        // it, and each pass scores again.
        play.Until(() => !blue.gameObject.activeSelf, 1);
        Assert.Equal(1, ObjectPool.Count(Grounds.enermy[0]));
        Grounds.transform.Cast<Transform>().First().GetComponent<Ground>().CreatEnermyOnGround(Grounds.enermy[0].Spawn());
        Assert.True(blue.gameObject.activeSelf);
        play.Until(() => GameUtils.SCORE == 2, 2);

        play = new Play();
        play.Do("click StartBt", "tap 600 200");
        play.Until(() => Get<BlueEnermy>("Blue") != null, 2);
        // While the hero is in the air, touching the blue enemy is harmless. On the ground the
        // same touch ends the run.
        play.Do("wait 0.1", "tap 100 200", "touch Hero Blue");
        Assert.False(Over);
        play.Do("hit Hero Ground", "touch Hero Blue");
        Assert.True(Over);
        Assert.Equal("Enermy1RunIntoDie", Get<BlueEnermy>("Blue").GetComponent<tk2dSpriteAnimator>().clip);
        Assert.Equal("HeroRunIntoDie", Body.clip);
    }

    [Fact]
    public void RedEnemyGetsReadyDiesToAnAttackEachTimeItComesAndOtherwiseStrikes()
    {
        Play play = new Play(9);
        play.Do("click StartBt", "tap 600 200");
        play.Until(() => Get<RedEnermy>("Red") != null, 2);
        RedEnermy red = Get<RedEnermy>("Red");
        tk2dSpriteAnimator clip = red.GetComponent<tk2dSpriteAnimator>();
        // With seed 9 the red enemy gets ready while 2.9 to 3 units ahead of the hero.
        play.Until(() => clip.clip == "Enermy2PreAttack", 10);
        Assert.InRange(red.transform.position.x - HeroAt.position.x, 2.9f, 3);
        // An attack followed by a touch kills the red enemy, scores 1 and plays "pain". Within
        // 0.72 s it is back in its pool.
        play.Do("tap 700 200", "touch Hero Red");
        Assert.Equal("Enermy2Bekilled", clip.clip);
        Assert.Equal(1, GameUtils.SCORE);
        Assert.Contains("pain", Effects.played);
        play.Do("wait 0.72");
        Assert.Equal(1, ObjectPool.Count(Grounds.enermy[1]));
        play.Do("tap 700 200");
        red.transform.parent.GetComponent<Ground>().CreatEnermyOnGround(Grounds.enermy[1].Spawn());
        play.Do("touch Hero Red");
        Assert.Equal(2, GameUtils.SCORE);
        // After returning to the title and starting again, the reused enemy gets ready at the same
        // distance once more.
        play.Do("wait 0.72", "click BacktoTitleBt", "click StartBt", "tap 600 200", "wait 1.1");
        Grounds.transform.Cast<Transform>().First(g => g.gameObject.activeSelf).GetComponent<Ground>().CreatEnermyOnGround(Grounds.enermy[1].Spawn());
        play.Until(() => clip.clip == "Enermy2PreAttack", 10);
        Assert.InRange(red.transform.position.x - HeroAt.position.x, 2.9f, 3);

        play = new Play(9);
        play.Do("click StartBt", "tap 600 200");
        play.Until(() => Get<RedEnermy>("Red") != null, 2);
        // The first touch without an attack does not end the run, but the next touch does.
        play.Do("wait 0.1", "touch Hero Red");
        Assert.False(Over);
        play.Do("touch Hero Red");
        Assert.Equal("Enermy2Attack", Get<RedEnermy>("Red").GetComponent<tk2dSpriteAnimator>().clip);
        Assert.Equal("HeroRunIntoDie", Body.clip);
        Assert.True(Over);

        play = new Play(9);
        play.Do("click StartBt", "tap 600 200");
        // Without any input, the red enemy strikes from behind the hero. Half a second later it
        // sits exactly at the hero's position.
        play.Until(() => Over, 10);
        red = Get<RedEnermy>("Red");
        Assert.Equal("Enermy2TurnToAttac", red.GetComponent<tk2dSpriteAnimator>().clip);
        Assert.Contains("hit", Effects.played);
        Assert.True(red.transform.position.x < HeroAt.position.x);
        play.Do("wait 0.5");
        Assert.Equal(HeroAt.position, red.transform.position);
    }

    [Fact]
    public void FallingOntoExameGroundOrBehindTheCameraEndsTheRunWithAShake()
    {
        Play play = new Play();
        // After the fall the camera is off its rest position at 0.1 s and back on it at 0.4 s.
        play.Do("click StartBt", "tap 600 200", "wait 0.5", "touch Hero ExameGround");
        Assert.Equal("HeroFallDie", Body.clip);
        Assert.True(Over);
        Vector3 rest = MainCamera.position;
        play.Do("wait 0.1");
        Assert.NotEqual(rest, MainCamera.position);
        play.Do("wait 0.3");
        Assert.Equal(rest, MainCamera.position);

        play = new Play();
        play.Do("click StartBt", "tap 600 200", "wait 0.5");
        // A hero placed 3.6 units behind the camera dies within 0.02 s, and its collider becomes a
        // trigger.
        HeroAt.position = new Vector3(MainCamera.position.x - 3.6f, 0, 0);
        play.Do("wait 0.02");
        Assert.Equal("HeroFallDie", Body.clip);
        Assert.True(HeroAt.GetComponent<Collider2D>().isTrigger);
        Assert.True(Over);
    }

    [Fact]
    public void GameOverKeepsTheHigherScoreSaved()
    {
        Play play = new Play();
        play.Do("click StartBt", "tap 600 200");
        play.Until(() => GameUtils.SCORE == 1, 6);
        play.Do("touch Hero ExameGround", "click BacktoTitleBt", "click StartBt", "tap 600 200", "touch Hero ExameGround");
        // The second run ends with score 0, yet the saved best stays at 1. Each line of
        // PlayerPrefs.txt holds a key, a tab and a value.
        Assert.Contains("YOUR_PREFS_KEY_BestScore\t1", File.ReadAllText(Path.Combine(play.dir, "PlayerPrefs.txt")));
    }

    [Fact]
    public void PauseStopsTheRunAndResumeGoesOn()
    {
        Play play = new Play();
        play.Do("click StartBt", "tap 600 200", "wait 0.5", "click PauseBt");
        Assert.True(Shown("PausePanel"));
        Assert.False(Shown("PauseBt"));
        Assert.True(Body.Paused);
        Assert.True(HeroAt.rigidbody2D.isKinematic);
        float x = MainCamera.position.x;
        int grounds = GameControllor.instance.groundNum;
        Vector3 cloud = GameObject.Find("Cloud0").transform.localPosition;
        Effects.played.Clear();
        // While paused, the camera, the clouds and the ground count hold still, and no effect
        // plays.
        play.Do("wait 2");
        Assert.Equal(x, MainCamera.position.x);
        Assert.Equal(grounds, GameControllor.instance.groundNum);
        Assert.Equal(cloud, GameObject.Find("Cloud0").transform.localPosition);
        Assert.Empty(Effects.played);

        // After resuming, 1.1 s is enough for the camera to pass two units and for two grounds to
        // be added.
        play.Do("click ResuemBt", "wait 1.1");
        Assert.False(Shown("PausePanel"));
        Assert.False(Body.Paused);
        Assert.True(MainCamera.position.x > x + 2);
        Assert.Equal(grounds + 2, GameControllor.instance.groundNum);
        Assert.Contains("step1", Effects.played);
    }

    [Fact]
    public void BackToTitlePoolsTheGroundsAndTheNextRunStartsLikeTheFirst()
    {
        Play play = new Play();
        play.Do("click StartBt");
        Vector3 start = HeroAt.position;
        play.Do("tap 600 200", "wait 2.5", "touch Hero ExameGround");
        GroundManager grounds = Grounds;
        List<Transform> spawned = grounds.transform.Cast<Transform>().ToList();
        play.Do("click BacktoTitleBt");
        Assert.True(Shown("TitleScene"));
        Assert.Equal(0, GameUtils.SCORE);
        Assert.All(spawned, g => Assert.False(g.gameObject.activeSelf));
        // Every ground spawned during the run is back in one of the pools, so the pool counts add
        // up to the number spawned.
        Assert.Equal(spawned.Count, grounds.ground.Sum(g => ObjectPool.Count(g)));

        play.Do("click StartBt");
        Assert.Null(GameObject.Find("StartState"));
        Assert.Equal(start, HeroAt.position);
        Assert.Equal(Get<MainSceneManager>("MainScene").cameraPos, MainCamera.position);
        Effects.played.Clear();
        play.Do("tap 600 200", "wait 1.1");
        // In a new run the hero keeps its start offset from the camera, and only two grounds exist
        // after 1.1 s.
        Assert.Equal(MainCamera.position.x + start.x, HeroAt.position.x, 3);
        Assert.Equal(2, GameControllor.instance.groundNum);
        Transform next = Grounds.transform.Cast<Transform>().Where(g => g.gameObject.activeSelf).OrderBy(g => g.position.x).First();
        // The nearest active ground begins 1 or 2 units after x 6.
        Assert.Contains(System.Math.Round(next.position.x - 6 - next.GetComponent<tk2dSprite>().size.x / 2, 3), new[] { 1.0, 2.0 });

        // Waiting on the title screen before tapping must not spoil the next run.
        play.Do("click BacktoTitleBt", "click StartBt", "wait 1", "tap 600 200", "wait 0.5");
        Assert.Equal(MainCamera.position.x + start.x, HeroAt.position.x, 3);
        Assert.False(Over);
    }

    [Fact]
    public void CloudsDriftFromSideToSide()
    {
        Play play = new Play();
        play.Do("click StartBt", "wait 1");
        Transform cloud = GameObject.Find("Cloud0").transform;
        // After one second Cloud0 is near local x 4.6. Eleven seconds later it has drifted to
        // between -3.6 and -3.35.
        Assert.InRange(cloud.localPosition.x, 4.5f, 4.7f);
        play.Do("wait 11");
        Assert.InRange(cloud.localPosition.x, -3.6f, -3.35f);
    }
}

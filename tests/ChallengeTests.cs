/*
 * Drives challenge mode through Play's text commands and checks both the returned screen text and
 * GameManager state. Level starts fresh, marks earlier levels complete directly on GameManager,
 * then walks the menus by clicks; Round goes on into play. Piece renames live Locked objects so
 * that collision and trigger commands can name them. The static counter named is never reset, so
 * piece names keep growing across tests and stay distinct.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ChallengeTests
{
    static GameManager Gm => GameManager.instance;

    // Home, then the challenge list with `done` levels complete, then a tap on level `n` (1-based).
    static string Level(int n, int done = 0)
    {
        Play.Start("wait 3");
        // Levels are completed by 0-based index while n is 1-based: Level(3, 2) completes indexes
        // 0 and 1 and taps LevelButton2.
        for (int i = 0; i < done; i++) Gm.CompleteLevel(i);
        // The sign-in panel that opens on start is closed first; the last command returns the
        // screen with the list and any panel the tap opened.
        return Play.Do("click Canvas/SignPanel/CloseBtn", "click Canvas/Challenge", "wait 0.2",
            "click Canvas/ChallengePanel/ScrollList/LevelButton" + (n - 1), "wait 0.1", "screen");
    }

    static void Round(int n, int done = 0)
    {
        Level(n, done);
        // Starts the round from the level's rules panel and closes the help panel that opens with
        // it, leaving play running.
        Play.Do("click Canvas/LevelDataPanel/StartBtn", "wait 0.1", "click Canvas/HelpPanel/CloseBtn");
    }

    // Names one active piece not named yet (a doughnut when asked) so that the host can address it.
    static int named;
    static string Piece(bool doughnut = false)
    {
        // Skipping names that start with Piece keeps an object from being picked twice; with
        // doughnut set, only ball3 or ball4 sprites match. First throws when nothing matches, so
        // callers wait for spawns beforehand.
        var p = Object.FindObjectsOfType<Locked>().First(l => !l.name.StartsWith("Piece")
            && (!doughnut || l.GetComponent<SpriteRenderer>().sprite.name is "ball3" or "ball4"));
        // Pre-increment makes the first name Piece1; the assignment renames the object and also
        // yields the new name.
        return p.name = "Piece" + ++named;
    }

    [Fact]
    public void ListShowsProgressRefusesLockedLevelsAndShowsTheRulesOfAnOpenOne()
    {
        // With no level complete, tapping level 2 is refused with a toast and only the list stays
        // open.
        var s = Level(2);
        Assert.Contains("text Canvas/ChallengePanel/LevelNum: 0/6", s);
        Assert.Contains("text Canvas/ChallengePanel/ScrollList/LevelButton5/Num: 6", s);
        Assert.Contains("text Canvas/Toast: 该关卡还未解锁！\\n请先通过前面的关卡", s);
        Assert.Contains("panels: ChallengePanel\n", s);
        // Opening level 1 shows its rules and loads them into lockedTypes; closing the panel
        // empties lockedTypes again.
        s = Play.Do("click Canvas/ChallengePanel/ScrollList/LevelButton0", "wait 0.1", "screen");
        Assert.Contains("text Canvas/LevelDataPanel/Title: 挑战1", s);
        Assert.Contains("text Canvas/LevelDataPanel/Detail: 小形状\\n高重力\\n分数5\\n", s);
        Assert.Equal(new[] { LockedType.Small, LockedType.HightGravity, LockedType.Score }, Gm.lockedTypes);
        s = Play.Do("click Canvas/LevelDataPanel/CloseBtn", "wait 0.3", "screen");
        Assert.Contains("panels: ChallengePanel\n", s);
        Assert.Empty(Gm.lockedTypes);
        s = Play.Do("click Canvas/ChallengePanel/BackBtn", "wait 0.3", "screen");
        Assert.Contains("scene: Home", s);
        Assert.Contains("panels: \n", s);
    }

    [Fact]
    public void LevelOneRoundHasSmallHeavyPiecesAndReachingItsScoreWinsAndOpensLevelTwo()
    {
        Round(1);
        Play.Do("wait 5");
        // Every live piece is expected at scale 0.25 with gravity 3, the small and heavy rules of
        // level 1.
        Assert.All(Object.FindObjectsOfType<Locked>(), p => { Assert.Equal(0.25f, p.transform.localScale.x); Assert.Equal(3, p.rb2D.gravityScale); });
        var hits = Enumerable.Range(0, 4).Select(_ => "collision enter Hand " + Piece()).ToList();
        // Four distinct pieces hit the hand, then the first one again; the repeat adds nothing, so
        // the score is 4, one short of the goal of 5.
        var s = Play.Do(hits.Append(hits[0]).Append("screen").ToArray());
        Assert.Contains("text Canvas/Score: 4", s);   // a piece scores once
        Assert.Contains("panels: \n", s);
        // The fifth distinct hit reaches 5: success opens, level index 0 is complete and two
        // levels are unlocked.
        s = Play.Do("collision enter Hand " + Piece(), "screen");
        Assert.Contains("panels: ChallengeSuccessPanel\n", s);
        Assert.Contains("text Canvas/ChallengeSuccessPanel/Text: 挑战成功！", s);
        Assert.True(Gm.LevelIsComplete(0));
        Assert.Equal(2, Gm.unlockedLevels);
        Assert.Equal(1, Gm.GetChallengeCount());
        // About three seconds later the list shows 1/6 with a tick on the first button, and level
        // 2's rules are already open.
        s = Play.Do("wait 3.1", "screen");
        Assert.Contains("text Canvas/ChallengePanel/LevelNum: 1/6", s);
        Assert.Contains("image Canvas/ChallengePanel/ScrollList/LevelButton0/Success: level_ok", s);
        Assert.Contains("text Canvas/LevelDataPanel/Title: 挑战2", s);
        Assert.Contains("text Canvas/LevelDataPanel/Detail: 大形状\\n低重力\\n分数10\\n", s);
        Assert.Contains("scene: Home", Play.Do("click Canvas/ChallengePanel/BackBtn", "wait 0.1", "screen"));
    }

    [Fact]
    public void AMissLosesAndReopensTheSameLevel()
    {
        Round(1);
        Play.Do("wait 1");
        // A piece reaching the cat loses at once; the attempt still counts, and the same level 1
        // rules reopen, still incomplete.
        var s = Play.Do("trigger " + Piece() + " Cat", "screen");
        Assert.Contains("panels: ChallengeFailPanel\n", s);
        Assert.Contains("sprite Cat: cat1_dead", s);
        Assert.Equal(1, Gm.GetChallengeCount());
        s = Play.Do("wait 3.1", "screen");
        Assert.Contains("text Canvas/ChallengePanel/LevelNum: 0/6", s);
        Assert.Contains("text Canvas/LevelDataPanel/Title: 挑战1", s);
        Assert.False(Gm.LevelIsComplete(0));
    }

    [Fact]
    public void AllFishLevelSpawnsOnlyFishFromTheRoundsSpawners()
    {
        // Levels 1 and 2 are completed first so that level 3 opens; only fish clones may be
        // falling after five seconds.
        Round(3, 2);
        var s = Play.Do("wait 5", "screen");
        Assert.Contains("sprite FishSpwan/Fish(Clone)", s);
        Assert.DoesNotContain("Cube(Clone)", s);
        Assert.DoesNotContain("Sphere(Clone)", s);
        Assert.DoesNotContain("Broder(Clone)", s);
        Assert.DoesNotContain("Locked(Clone)", s);
    }

    [Fact]
    public void DoughnutsReachingTheCatCountAndEveryGoalIsNeededToWin()
    {
        Round(4, 3);
        // The long wait leaves enough live pieces for two doughnuts and twelve other names.
        Play.Do("wait 20");
        string d1 = Piece(true), d2 = Piece(true);
        for (int i = 0; i < 10; i++) Play.Do("collision enter Hand " + Piece());
        // Eleven hits and one doughnut at the cat give 11 points but no win; the second doughnut
        // plus one more hit completes the round.
        var s = Play.Do("trigger " + d1 + " Cat", "collision enter Hand " + Piece(), "screen");
        Assert.Contains("text Canvas/Score: 11", s);
        Assert.Contains("panels: \n", s);
        s = Play.Do("trigger " + d2 + " Cat", "collision enter Hand " + Piece(), "screen");
        Assert.Contains("panels: ChallengeSuccessPanel\n", s);
    }

    [Fact]
    public void RotationLevelTurnsPiecesOnlyWhileInPlayAndAgainWhenReused()
    {
        Round(5, 4);
        Play.Do("wait 3");
        var cube = Object.FindObjectsOfType<Cube>()[0];
        // Turn returns how far the cube's z angle moved over a tenth of a second.
        float Turn() { var z = cube.transform.rotation.eulerAngles.z; Play.Do("wait 0.1"); return cube.transform.rotation.eulerAngles.z - z; }
        Assert.NotEqual(0, Turn());
        // At x = 6 the cube is out of play; the next step recycles it, and while inactive its
        // angle stays still.
        cube.transform.position = new Vector3(6, 0, 0);   // out of play: recycled
        Play.Do("wait 0.1");
        Assert.False(cube.gameObject.activeSelf);
        Assert.Equal(0, Turn());
        // Waits at most ten seconds, in half-second steps, for the cube to be reused before
        // checking that it turns again.
        for (int i = 0; i < 20 && !cube.gameObject.activeSelf; i++) Play.Do("wait 0.5");
        Assert.NotEqual(0, Turn());
    }
}

/*
 * Plays endless rounds through Play's text commands, reading hand positions, sprite counts and
 * labels off the returned screen text. toGame is the way from the home screen into a round, and
 * Round restarts, enters a round and runs the given commands. Hits, Stack and At build commands or
 * read positions, while Count and Falling count matches in a screen dump. A #n suffix on a clone
 * name picks one of several clones with the same name.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class EndlessRoundTests
{
    /// <summary>
    /// Entering a round is a drag on Start; the help panel shows in the first game, so it is closed
    /// last.
    /// </summary>
    static readonly string[] toGame = { "click Canvas/SignPanel/CloseBtn", "drag Canvas/Start", "wait 0.1", "click Canvas/HelpPanel/CloseBtn" };
    static string Round(params string[] commands) { Play.Start("wait 3"); Play.Do(toGame); return Play.Do(commands); }
    /// <summary>
    /// Escaping makes parentheses in clone names match literally.
    /// </summary>
    static int Count(string screen, string text) => Regex.Matches(screen, Regex.Escape(text)).Count;
    /// <summary>
    /// Ten hand hits on clones #1 to #10 of one piece kind, then a screen dump; each distinct hit
    /// scores one point.
    /// </summary>
    static string[] Hits(string piece) => Enumerable.Range(1, 10).Select(i => $"collision enter Hand {piece}(Clone)#{i}").Append("screen").ToArray();
    /// <summary>
    /// Stack(3) yields contacts #1-#2, #2-#3 and #3-#4, so n contacts chain n + 1 Locked pieces.
    /// </summary>
    static string[] Stack(int n) => Enumerable.Range(1, n).Select(i => $"collision stay Locked(Clone)#{i} Locked(Clone)#{i + 1}").ToArray();
    static Vector3 At(string path) => GameObject.Find(path).transform.position;
    /// <summary>
    /// Counts pieces under the five moving spawners; Born pieces are left out.
    /// </summary>
    static int Falling(string screen) => Regex.Matches(screen, "sprite (BroderSpwan|SphereSpwan|CubeSpwan|FishSpwan|Rotate)/").Count;
    static int SpawnedIn9Seconds()
    {
        int before = Falling(Play.Do("screen"));
        // A net change, so pieces that leave during the wait lower the result.
        return Falling(Play.Do("wait 9", "screen")) - before;
    }
    const string Coin = "sprite CoinSpawn/Coin(Clone): coin";

    [Fact]
    public void HelpOpensOnTheFirstGameOnlyAndEscapeGoesHome()
    {
        Assert.Contains("panels: HelpPanel", Play.Start("wait 3", "click Canvas/SignPanel/CloseBtn", "drag Canvas/Start", "wait 0.1", "screen"));
        Assert.Contains("scene: Home", Play.Do("click Canvas/HelpPanel/CloseBtn", "key Escape", "wait 0.1", "screen"));
        var again = Play.Do("drag Canvas/Start", "wait 0.1", "screen");
        Assert.Contains("scene: Game", again);
        Assert.DoesNotContain("HelpPanel", again);
    }

    [Fact]
    public void EverySpawnerDropsPiecesAndRollingOnesJoinAfter20Seconds()
    {
        // After 45 seconds every spawner, the late rolling ones included, is expected to have
        // dropped a piece, and gravityScale to read 1.2.
        var screen = Round("wait 45", "screen");
        foreach (var piece in new[] { "Born/Locked", "BroderSpwan/Broder", "SphereSpwan/Sphere", "CubeSpwan/Cube", "FishSpwan/Fish", "Rotate/DanJuan" })
            Assert.Contains("sprite " + piece + "(Clone)", screen);
        foreach (var art in new[] { "box1", "box6", "ball3", "ball4", "fish1" }) Assert.Contains(": " + art, screen);
        Assert.Equal(1.2f, GameController.instance.gravityScale, 3);
    }

    [Fact]
    public void TouchMovesTheHandAlongItsArcWithinBounds()
    {
        // Touching x = 2 puts the hand on its arc at y = -0.5 - 2²/9 ≈ -0.944.
        Round("touch 0 0", "touch 2 0");
        Assert.Equal(new Vector3(2, -0.5f - 4 / 9f), At("Hand"));
        Play.Do("release", "wait 0.1");
        // After release the hand is expected at x = 2.5 with y = -0.5 - 6.25/9, the same arc.
        Assert.Equal(new Vector3(2.5f, -0.5f - 6.25f / 9), At("Hand"));
        // The last touch at x = -3 leaves the hand at -2.5, the left edge.
        Play.Do("touch 3 0", "touch -3 0", "release", "wait 0.2");
        Assert.Equal(-2.5f, At("Hand").x);
    }

    [Fact]
    public void AHitScoresOnceWithAMarker()
    {
        var hit = Round("wait 2", "collision enter Hand Locked(Clone)", "screen");
        Assert.Contains("Score: 1 ", hit);
        Assert.Contains("sprite AddScoreSpawn/AddScore(Clone): add1", hit);
        // A second enter and a stay from the same piece keep the score at 1; the marker is gone
        // after 1.1 seconds.
        Assert.Contains("Score: 1 ", Play.Do("collision enter Hand Locked(Clone)", "collision stay Hand Locked(Clone)", "screen"));
        Assert.DoesNotContain("AddScore", Play.Do("wait 1.1", "screen"));
    }

    [Fact]
    public void ScoresDropCoinsAndAPillCoinsPayAndPillsBringHands()
    {
        Round("wait 2");
        // At score 0 nine pieces spawn in nine seconds; at score 40 the count is ten.
        Assert.Equal(9, SpawnedIn9Seconds());
        // The long wait lets clones #1 to #10 of each kind exist before Hits names them.
        Play.Do("wait 49");
        Play.Do(Hits("Locked"));
        var at20 = Play.Do(Hits("Broder"));
        // At 20 points five coins are falling and no pill yet; at 40 points there are fifteen
        // coins and a pill.
        Assert.Equal(5, Count(at20, Coin));
        Assert.DoesNotContain("Pill", at20);
        Play.Do(Hits("Sphere"));
        var at40 = Play.Do(Hits("Cube"));
        Assert.Contains("Score: 40 ", at40);
        Assert.Equal(15, Count(at40, Coin));
        Assert.Contains("sprite PillSpawn/Pill(Clone): pill", at40);
        Assert.Equal(10, SpawnedIn9Seconds());

        // Catching a coin raises Coins to 1, leaves the score at 40, removes that coin and shows a
        // bling.
        var coin = Play.Do("collision enter Hand Coin(Clone)", "screen");
        Assert.Equal(1, GameManager.instance.Coins);
        Assert.Contains("Score: 40 ", coin);
        Assert.Equal(14, Count(coin, Coin));
        Assert.Contains("sprite BlingSpawn/Bling(Clone)", coin);

        // A pill reaching the cat brings twelve hands under Handles, and all of them are gone five
        // seconds later.
        var hands = Play.Do("trigger Pill(Clone) Cat", "wait 0.5", "screen");
        Assert.Equal(12, Count(hands, "sprite Hand/Handles/Hand"));
        Assert.DoesNotContain("Pill(Clone)", hands);
        Assert.DoesNotContain("Handles", Play.Do("wait 5", "screen"));
    }

    [Fact]
    public void MoreThanNineStackedShowTheBonusAddedWhenAPieceLeavesTheHand()
    {
        // A cube lands and stays on the hand, and the first Locked piece sits on the cube to start
        // a stack.
        string[] onHand = { "wait 20", "collision enter Hand Cube(Clone)", "collision stay Hand Cube(Clone)", "collision stay Cube(Clone) Locked(Clone)#1" };
        Round(onHand);
        // Nine contacts give no bonus: after the cube leaves, the score stays at the cube's single
        // point.
        var nine = Play.Do(Stack(9).Concat(new[] { "collision exit Hand Cube(Clone)", "wait 1.5", "screen" }).ToArray());
        Assert.DoesNotContain("叠高高", nine);
        Assert.Contains("Score: 1 ", nine);

        Round(onHand);
        // Ten contacts show +10, but it is added only after the cube leaves: still 1 at 0.4
        // seconds, 11 one second later.
        Assert.Contains("text Canvas/Stacking: 叠高高 +10!", Play.Do(Stack(10).Append("screen").ToArray()));
        var left = Play.Do("collision exit Hand Cube(Clone)", "wait 0.4", "screen");
        Assert.Contains("text Canvas/Stacked: 叠高高 !+10!", left);
        Assert.Contains("Score: 1 ", left);
        Assert.Contains("Score: 11 ", Play.Do("wait 1", "screen"));
    }

    [Fact]
    public void AHatTakesTheFirstMiss()
    {
        Play.Start("wait 3");
        // The skin is set after start and before entering the round, so the cat wears the first
        // hat.
        GameManager.instance.CurrentAccessoriesSkin = 0;
        Assert.Contains("sprite Cat/Hat: hat1_01", Play.Do(toGame.Append("screen").ToArray()));
        // The first miss only knocks the hat away, down to y = -20, and the round goes on
        // unpaused; the second opens RevivePanel.
        var miss = Play.Do("trigger Locked(Clone) Cat", "wait 1", "screen");
        Assert.Contains("sound: Hat", miss);
        Assert.Equal(-20, At("Cat/Hat").y);
        Assert.Contains("sprite Cat: cat1 at", miss);
        Assert.Contains("sprite Hand: handle1", miss);
        Assert.False(GameController.instance.pause);
        var second = Play.Do("trigger Locked(Clone) Cat", "wait 1.1", "screen");
        Assert.Contains("panels: RevivePanel", second);
        Assert.Contains("sprite Cat: cat1_dead", second);
    }

    [Fact]
    public void LockedSpawnDropsOnlyWhileNotPaused()
    {
        const string locked = "sprite Born/Locked(Clone)";
        var before = Count(Round("wait 1", "screen"), locked);
        // Two more Born pieces drop in four seconds of play; after a miss pauses the round, the
        // count holds.
        Assert.Equal(before + 2, Count(Play.Do("wait 4", "screen"), locked));
        var paused = Count(Play.Do("trigger Locked(Clone) Cat", "wait 0.1", "screen"), locked);
        Assert.Equal(paused, Count(Play.Do("wait 4", "screen"), locked));
    }
}

/*
 * Checks the home scene: daily sign-in with its seven-day streak, the lucky wheel with a
 * thirty-minute free spin, the pulsing hints, the More menu and the animated background and paw.
 * Pulsing finds animated controls by comparing localScale before and after a tenth of a second.
 * Visit rewrites the saved sign-in date and streak in PlayerPrefs and reloads Home to make days
 * pass. GameManager is read and driven directly for coins, skins, wheel time and challenge
 * progress.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HomeTests
{
    const string Day = "Canvas/SignPanel/Days/Day", Wheel = "Canvas/LuckyRollerPanel/";
    static readonly string[] Days = Enumerable.Range(1, 7).Select(i => Day + i).ToArray();
    /// <summary>
    /// Coins per wheel slot, indexed by spineIndex; slots 0 and 4 pay nothing and spin again.
    /// </summary>
    static readonly int[] Prize = { 0, 500, 800, 150, 0, 80, 300, 20 };
    static GameManager GM => GameManager.instance;

    // The objects (of paths) whose scale changes over a tenth of a second: the pulsing ones.
    static string Pulsing(params string[] paths)
    {
        var before = paths.Select(p => GameObject.Find(p).transform.localScale).ToArray();
        Play.Do("wait 0.1");
        // The index i pairs each path with its own scale saved before the wait.
        return string.Join(" ", paths.Where((p, i) => GameObject.Find(p).transform.localScale != before[i]));
    }
    static string Hints() => Pulsing("Canvas/Challenge", "Canvas/Gift", "Canvas/Shop");

    // Comes Home again; the last sign-in moved `days` back (the days that passed), with that streak.
    static string Visit(int days = 0, int streak = -1)
    {
        // Days back from today as yyyy-MM-dd; days 0 keeps the saved date and a negative streak
        // keeps the saved count.
        if (days > 0) PlayerPrefs.SetString("SignDate", DateTime.Today.AddDays(-days).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        if (streak >= 0) PlayerPrefs.SetInt("SignCount", streak);
        SceneManager.LoadScene("Home");
        return Play.Do("wait 0.1", "screen");
    }

    [Fact]
    public void FirstStartSignsDayOneOnceAndNoOtherDay()
    {
        Assert.Contains("panels: SignPanel", Play.Start("wait 3", "screen"));
        // On first start only Day1 pulses; signing it gives 20 coins, and a repeat or Day2 gives
        // nothing.
        Assert.Equal(Day + "1", Pulsing(Days));
        var s = Play.Do("click " + Day + "1", "screen");
        Assert.Contains(Day + "1/SignSuccess: sign_ok", s);
        Assert.Equal(20, GM.Coins);
        s = Play.Do("click " + Day + "1", "click " + Day + "2", "screen");
        Assert.DoesNotContain("Day2/SignSuccess", s);
        Assert.Equal("", Pulsing(Days));
        Assert.Equal((20, 1), (GM.Coins, GM.continuousSignCount));
        // Coming back the same day opens no panel.
        Assert.Contains("panels: \n", Visit());
    }

    [Fact]
    public void StreakIsKeptNextDayBrokenByAMissedDayAndNewAfterAWeek()
    {
        Play.Start("wait 3", "click " + Day + "1");
        // One day later Day1 stays marked and Day2 pulses; signing it adds 30, so 50 coins and
        // streak 2.
        Assert.Contains(Day + "1/SignSuccess", Visit(1));
        Assert.Equal(Day + "2", Pulsing(Days));
        Play.Do("click " + Day + "2");
        Assert.Equal((50, 2), (GM.Coins, GM.continuousSignCount));
        // Two days later the streak is broken: no day is marked and Day1 pulses.
        Assert.DoesNotContain("SignSuccess", Visit(2));
        Assert.Equal(Day + "1", Pulsing(Days));
        Assert.Contains(Day + "6/SignSuccess", Visit(1, 6));
        Assert.Equal(Day + "7", Pulsing(Days));
        // After a full streak of 7, a new week starts at Day1, adding 20 again for 70 coins.
        Assert.DoesNotContain("SignSuccess", Visit(1, 7));
        Play.Do("click " + Day + "1");
        Assert.Equal((70, 1), (GM.Coins, GM.continuousSignCount));
    }

    [Fact]
    public void WheelFirstSpinPays300ThenVideoSpinsPayTheirSlotAndSlots0And4SpinAgain()
    {
        var s = Play.Start("wait 3", "click Canvas/SignPanel/CloseBtn", "click Canvas/Gift", "screen");
        Assert.Contains(Wheel + "CheatBtn: spin_free", s);
        Assert.DoesNotContain("TimeDown", s);
        // The free spin pays 300, and three seconds into the thirty-minute wait the countdown
        // reads 1800 - 3 = 1797.
        s = Play.Do("click " + Wheel + "CheatBtn", "wait 3", "screen");
        Assert.Equal(300, GM.Coins);
        Assert.Contains(Wheel + "TimeDown: 1797", s);
        Assert.Contains(Wheel + "CheatAgainBtn: spin_video", s);
        Assert.DoesNotContain("CheatBtn:", s);
        var wheel = GameObject.Find(Wheel + "Wheel").GetComponent<I2.MiniGames.PrizeWheel>();
        int coins = 300, again = 0;
        // Spins by video until at least one lands on slot 0 or 4; such a slot leaves Coins
        // unchanged and spins again three seconds later, then the final slot's prize is added.
        while (again == 0)
        {
            Play.Do("click " + Wheel + "CheatAgainBtn", "wait 3.5");
            while (wheel.spineIndex % 4 == 0) { again++; Assert.Equal(coins, GM.Coins); Play.Do("wait 3"); }
            Assert.Equal(coins += Prize[wheel.spineIndex], GM.Coins);
        }
        Assert.Contains("panels: \n", Play.Do("click " + Wheel + "CloseBtn", "wait 0.3", "screen"));
    }

    [Fact]
    public void FreeSpinComesBackAfterThirtyMinutesWithTheCountdown()
    {
        Play.Start("wait 3", "click Canvas/SignPanel/CloseBtn", "click Canvas/Gift", "click " + Wheel + "CheatBtn", "wait 3", "click " + Wheel + "CloseBtn");
        // A spin 1795 seconds ago leaves a 5-second countdown; moving it 5 seconds further back
        // brings the free spin back.
        GM.SetLuckTime(DateTime.Now.AddSeconds(-1795));
        var s = Play.Do("click Canvas/Gift", "screen");
        Assert.Contains(Wheel + "TimeDown: 5\n", s);
        Assert.DoesNotContain("CheatBtn:", s);
        GM.SetLuckTime(GM.GetLuckTime().AddSeconds(-5));
        s = Play.Do("wait 5", "screen");
        Assert.Contains(Wheel + "CheatBtn: spin_free", s);
        Assert.DoesNotContain("TimeDown", s);
    }

    [Fact]
    public void HintsFollowGiftThenShopThenChallenge()
    {
        Play.Start("wait 3", "click Canvas/SignPanel/CloseBtn");
        // One hint at a time: Gift until it is spun, then Shop until a skin is bought, then
        // Challenge.
        Assert.Equal("Canvas/Gift", Hints());
        Play.Do("click Canvas/Gift", "click " + Wheel + "CheatBtn", "wait 3");
        Assert.Equal("Canvas/Shop", Hints());
        GM.GainCoins(300, "test");
        Assert.True(GM.BuySkin(1));
        Visit();
        Assert.Equal("Canvas/Challenge", Hints());
        // Thirty minutes after the spin, Gift pulses again ahead of Challenge.
        GM.SetLuckTime(DateTime.Now.AddMinutes(-30));
        Visit();
        Assert.Equal("Canvas/Gift", Hints());
        Play.Do("click Canvas/Gift", "click " + Wheel + "CheatBtn", "wait 3");
        Assert.Equal("Canvas/Challenge", Hints());
        // Starting the first challenge clears the last hint.
        GM.FirstChallenge();
        Visit();
        Assert.Equal("", Hints());
    }

    [Fact]
    public void MoreShowsAndHidesShareHelpMusicAndEscapeQuits()
    {
        // More toggles the Share, Help and Music buttons; Escape at home quits.
        var s = Play.Start("wait 3", "click Canvas/More", "screen");
        Assert.Contains("image Canvas/Share: share", s);
        Assert.Contains("image Canvas/Help: help", s);
        Assert.Contains("image Canvas/Music: music", s);
        s = Play.Do("click Canvas/More", "screen");
        Assert.DoesNotContain("Canvas/Share", s);
        Assert.DoesNotContain("Canvas/Music", s);
        Assert.Contains("Application.Quit", Play.Do("key Escape"));
    }

    [Fact]
    public void BackgroundChangesAfterFiveSecondsThenEveryTen()
    {
        Play.Start("wait 2.1");
        // At 7.4 seconds the background is bg3, bg1 by 7.7, still bg1 at 17.3 and bg2 by 17.8.
        Assert.Contains("sprite Bg: bg3", Play.Do("wait 5.3", "screen"));
        Assert.Contains("sprite Bg: bg1", Play.Do("wait 0.3", "screen"));
        Assert.Contains("sprite Bg: bg1", Play.Do("wait 9.6", "screen"));
        Assert.Contains("sprite Bg: bg2", Play.Do("wait 0.5", "screen"));
    }

    [Fact]
    public void PawMovesUpAndStartsOver()
    {
        Play.Start("wait 2.1");
        var paw = GameObject.Find("Canvas/Paw").transform;
        float y = paw.localPosition.y;
        Play.Do("wait 1");
        // The paw rises about 2 units in one second, to one decimal place, and has started over
        // below y + 1 four seconds later.
        Assert.Equal(y + 2, paw.localPosition.y, 1);
        Play.Do("wait 4");
        Assert.True(paw.localPosition.y < y + 1);
    }
}

/*
 * Runs the end of an endless round and its panels through Play's commands, with timed waits as
 * part of what is checked. Round is the command path from start into play; Miss follows it, writes
 * the round's coins onto GameController, then lets a sphere reach the cat. Whether the round has
 * coins decides between SettlementPanel and GameOverPanel once the revive countdown runs out or is
 * given up. The promo is off unless three environment variables are set, and the last test clears
 * them again.
 */
using System;
using Xunit;

// A miss without a hat, RevivePanel, SettlementPanel, GameOverPanel and the promo video.
public class GameOverTests
{
    const string RevivePath = "Canvas/RevivePanel/", GameOverPath = "Canvas/GameOverPanel/", SettlementPath = "Canvas/SettlementPanel/";

    static readonly string[] Round = { "wait 3", "click Canvas/SignPanel/CloseBtn", "drag Canvas/Start", "wait 0.1", "click Canvas/HelpPanel/CloseBtn", "wait 1" };

    // A round reached as a player does, then a miss; coins as if caught in the round.
    static string Miss(int coins = 0)
    {
        Play.Start(Round);
        // Written after start and before the miss, so the panels read this coin count.
        GameController.instance.CurrentGameCoin = coins;
        return Play.Do("trigger Sphere(Clone) Cat", "screen");
    }

    [Fact]
    public void MissFadesAndOpensReviveThenReviveGoesOn()
    {
        Play.Start(Round);
        // One catch, so the miss is expected to save a best score of 1.
        Play.Do("collision enter Hand Sphere(Clone)");
        // The miss fades the screen and removes the hand, but RevivePanel opens only a second
        // later, counting down from 5.
        var dead = Play.Do("trigger Sphere(Clone) Cat", "screen");
        Assert.Contains("sprite Cat: cat1_dead", dead);
        Assert.Contains("image Canvas/Fade: fade", dead);
        Assert.DoesNotContain("sprite Hand:", dead);
        Assert.DoesNotContain("RevivePanel", dead);
        var panel = Play.Do("wait 1", "screen");
        Assert.Equal(1, GameManager.instance.bestScore);
        Assert.Contains("panels: RevivePanel", panel);
        Assert.Contains("text " + RevivePath + "Countdown: 5", panel);
        Assert.Contains("video: promo", panel);
        // With the promo off, the video plays yet its Video image stays hidden.
        Assert.DoesNotContain(RevivePath + "Video", panel);
        Assert.Contains("EzAds: rewarded video shown", Play.Do("click " + RevivePath + "ReviveBtn"));
        // After the ad the round goes on and no later panel opens.
        var on = Play.Do("wait 6", "screen");
        Assert.Contains("panels: \n", on);
        Assert.Contains("sprite Hand: handle1", on);
        Assert.Contains("sprite Cat: cat1 at", on);
        Assert.DoesNotContain("Canvas/Fade", on);
        Assert.Contains("panels: RevivePanel", Play.Do("trigger Sphere(Clone) Cat", "wait 1", "screen"));
    }

    [Fact]
    public void SettlementShowsCoinsGiveUpLaterAndDoublesOnce()
    {
        Miss(3);
        // One second brings RevivePanel; 5.2 more let its countdown of 5 run out, and with 3 coins
        // SettlementPanel opens.
        var s = Play.Do("wait 1", "wait 5.2", "screen");
        Assert.Contains("panels: SettlementPanel", s);
        Assert.Contains("text " + SettlementPath + "CoinNum: 3", s);
        Assert.DoesNotContain(SettlementPath + "GiveUpBtn", s);
        // The give-up button appears two seconds after the panel.
        Assert.Contains("image " + SettlementPath + "GiveUpBtn", Play.Do("wait 2", "screen"));
        Assert.Contains("EzAds: rewarded video shown", Play.Do("click " + SettlementPath + "DoubleBtn"));
        // Doubling shows an ad and leads to GameOverPanel; Coins reads 3 afterwards.
        Assert.Contains("GameOverPanel", Play.Do("wait 0.6", "screen"));
        Assert.Equal(3, GameManager.instance.Coins);
    }

    [Fact]
    public void GameOverPanelRestartsAndGoesHomeWithPromoHidden()
    {
        Miss();
        var over = Play.Do("wait 1", "wait 5.2", "screen");
        Assert.Contains("panels: GameOverPanel", over);
        Assert.DoesNotContain(GameOverPath + "Promo", over);
        var again = Play.Do("click " + GameOverPath + "Restart", "wait 0.1", "screen");
        Assert.Contains("scene: Game", again);
        Assert.Contains("sprite Cat: cat1 at", again);
        // Three seconds into the new round a cube misses; 1 + 5.2 seconds later GameOverPanel is
        // up and Home goes back.
        Assert.Contains("scene: Home", Play.Do("wait 3", "trigger Cube(Clone) Cat", "wait 6.2", "click " + GameOverPath + "Home", "wait 0.1", "screen"));
    }

    // Give-up picks the panel by the round's coins, and the countdown then opens nothing more.
    [Fact]
    public void GiveUpGoesToSettlementWithCoinsElseGameOver()
    {
        Miss(2);
        // Giving up with 2 coins opens SettlementPanel, and the panels line ending in a newline
        // shows the remaining countdown opened nothing else.
        var s = Play.Do("wait 1", "click " + RevivePath + "GiveUpBtn", "wait 6", "screen");
        Assert.Contains("panels: SettlementPanel\n", s);
        // Giving up on SettlementPanel leaves Coins at 0.
        var over = Play.Do("wait 2", "click " + SettlementPath + "GiveUpBtn", "screen");
        Assert.Contains("GameOverPanel", over);
        Assert.Equal(0, GameManager.instance.Coins);
        Miss();
        // With no coins, giving up goes straight to GameOverPanel.
        Assert.Contains("panels: GameOverPanel\n", Play.Do("wait 1", "click " + RevivePath + "GiveUpBtn", "wait 6", "screen"));
    }

    [Fact]
    public void RemoteConfigShowsPromoPlaysUrlAndOpensLink()
    {
        var vars = new[] { "GAMEOVER_PROMO_OPEN", "GAMEOVER_PROMO_VIDEO", "GAMEOVER_PROMO_URL" };
        var values = new[] { "1", "http://ads.test/v.mp4", "http://ads.test/go" };
        try
        {
            // Promo switched on, with its video and link URLs.
            for (int i = 0; i < 3; i++) Environment.SetEnvironmentVariable(vars[i], values[i]);
            Miss();
            var revive = Play.Do("wait 1", "screen");
            Assert.Contains("video: http://ads.test/v.mp4", revive);
            Assert.Contains("image " + RevivePath + "Video: promo", revive);
            Assert.Contains("Application.OpenURL http://ads.test/go", Play.Do("click " + RevivePath + "Video"));
            var over = Play.Do("wait 5.2", "screen");
            Assert.Contains("video: http://ads.test/v.mp4", over);
            Assert.Contains("image " + GameOverPath + "Promo", over);
            var promo = UnityEngine.GameObject.Find(GameOverPath + "Promo").GetComponent<UnityEngine.UI.Image>();
            var sprite = promo.sprite;
            Play.Do("wait 0.1");
            // The same Sprite object after another frame.
            Assert.Same(sprite, promo.sprite);   // one sprite for the video, not one a frame
            var click = Play.Do("click " + GameOverPath + "Promo");
            Assert.Contains("EzAnalytics: Video_Ad, Click", click);
            Assert.Contains("Application.OpenURL http://ads.test/go", click);
        }
        finally { foreach (var v in vars) Environment.SetEnvironmentVariable(v, null); }
    }
}

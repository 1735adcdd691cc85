/*
 * Drives the shop, its locked targets and the unlock check through the host's commands, reading
 * coins and ownership back from GameManager. Coin rows sell only when the purse covers the full
 * price; target rows open a panel with the goal, progress and a go button instead, and are granted
 * once their count is met.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
    static GameManager gm => GameManager.instance;

    [Fact]
    public void ShopTriesOnBuysUsesAndPutsTheEquippedLookBack()
    {
        var s = Play.Start("wait 3", "click Canvas/SignPanel/Days/Day1", "click Canvas/SignPanel/CloseBtn", "click Canvas/Shop", "wait 1", "screen");
        Assert.Contains("Skin1/TryOn: 试穿中", s);   // first visit: skin tab, skin 1 tried on
        Assert.Contains("Skin1/Price/Text: 300", s);
        Assert.Contains("anim Canvas/Cat: eat2_01", s);
        s = Play.Do("click Skin1/Price", "screen");
        Assert.Contains("text Canvas/Toast: 钱不够！去抽奖试试手气吧！", s);
        Assert.Equal(20, gm.Coins);
        Assert.False(gm.HasSkin(1));
        // 20 + 280 = 300, exactly Skin1's price, so buying empties the purse.
        gm.GainCoins(280, "wheel");
        s = Play.Do("click Skin1/Price", "screen");
        Assert.Equal(0, gm.Coins);
        Assert.True(gm.HasSkin(1));
        Assert.True(GameObject.Find("CaidaiObj/Ribbons1").GetComponent<ParticleSystem>().isPlaying);
        Assert.Contains("Skin1/Use: 使用", s);
        s = Play.Do("click Skin1/Use", "screen");
        Assert.Contains("Skin1/Useing: 使用中", s);
        Assert.Equal(1, gm.CurrentSkin);
        // Equipping Skin1 turns Skin0's button back from in-use to use.
        Assert.Contains("Skin0/Use: 使用", Play.Do("scroll SkinShop/View/List 0", "screen"));
        // Scrolling a list tries on the item at that index, whose sprite names count from one:
        // handle index 1 shows handle2, hat index 1 shows hat2_01, and skin 0 from the earlier
        // scroll shows eat1_01.
        s = Play.Do("click ShopToggle/HandleToggle", "wait 0.5", "scroll HandleShop/View/List 1", "click ShopToggle/HatToggle", "wait 0.5", "scroll HatShop/View/List 1", "screen");
        Assert.Contains("image Canvas/Handle: handle2", s);
        Assert.Contains("anim Canvas/Cat/Hat: hat2_01", s);
        Assert.Contains("anim Canvas/Cat: eat1_01", s);
        // Closing the shop drops every try-on and restores what is equipped: handle1, no hat, and
        // Skin1's eat2 frames.
        s = Play.Do("click ShopPanel/CloseBtn", "screen");
        Assert.DoesNotContain("ShopPanel", s);
        Assert.Contains("image Canvas/Handle: handle1", s);
        Assert.DoesNotContain("image Canvas/Cat/Hat", s);
        Assert.Contains("anim Canvas/Cat: eat2_01", s);
        // In game the equipped Skin1 draws as cat2.
        Assert.Contains("sprite Cat: cat2", Play.Do("drag Canvas/Start", "wait 0.1", "screen"));
    }

    [Fact]
    public void TargetRowsShowProgressAndEndlessGamesUnlockTheHandle()
    {
        // 20 coins would pay a target taken as coins (3 challenges, 5 games): target rows must not sell
        var s = Play.Start("wait 3", "click Canvas/SignPanel/Days/Day1", "click Canvas/Shop", "wait 1", "click Skin2/Price", "screen");
        // Skin2 is a target row, so its price opens a panel with the goal and progress rather than
        // buying.
        Assert.Contains("UnLockSkinPanel/Title: 进行3次挑战", s);
        Assert.Contains("UnLockSkinPanel/Detail: 0/3", s);
        s = Play.Do("click UnLockSkinPanel/Go", "wait 0.3", "screen");   // a skin's go button opens the challenge list
        Assert.Contains("LevelNum: 0/6", s);
        Assert.DoesNotContain("UnLockSkinPanel", s);
        s = Play.Do("click Canvas/ChallengePanel/BackBtn", "wait 0.3", "click ShopToggle/HatToggle", "wait 0.5", "click Hat1/Price", "screen");
        Assert.Contains("UnLockSkinPanel/Title: 达到50分", s);
        Assert.Contains("UnLockSkinPanel/Detail: 0/50", s);
        s = Play.Do("click UnLockSkinPanel/CloseBtn", "wait 0.3", "click ShopToggle/HandleToggle", "wait 0.5", "click Handle2/Price", "screen");
        Assert.Contains("UnLockSkinPanel/Title: 进行5次无尽模式", s);
        Assert.Contains("UnLockSkinPanel/Detail: 0/5", s);
        Assert.Equal(20, gm.Coins);
        Assert.False(gm.HasSkin(2) || gm.HasHandleSkin(2));
        Assert.Contains("scene: Game", Play.Do("click UnLockSkinPanel/Go", "wait 0.1", "screen"));
        // Go started the first game; these four rounds leave and start again, and the handle is
        // still locked afterwards.
        for (int i = 0; i < 4; i++) Play.Do("key Escape", "drag Canvas/Start", "wait 0.1");
        Assert.False(gm.HasHandleSkin(2));
        // After the trigger and leaving the fifth game, the handle row shows Use and no price, so
        // it was granted without coins.
        s = Play.Do("wait 2", "trigger Locked Cat", "key Escape", "click Canvas/Shop", "wait 1", "click ShopToggle/HandleToggle", "wait 0.5", "scroll HandleShop/View/List 2", "screen");
        Assert.Contains("Handle2/Use: 使用", s);
        Assert.DoesNotContain("Handle2/Price", s);
    }

    [Fact]
    public void CoinsShortByOneBuyNothingAndTheWholePriceBuys()
    {
        Play.Start("wait 3", "click Canvas/Shop", "wait 1", "click ShopToggle/HatToggle", "wait 0.5");
        gm.GainCoins(799, "wheel");
        // 799 is one short of Hat0's price, so the toast appears and nothing is granted.
        Assert.Contains("Toast: 钱不够", Play.Do("click Hat0/Price", "screen"));
        Assert.False(gm.HasAccessoriesSkin(0));
        // The coin source does not matter: one more from sign-in reaches 800 and the buy goes
        // through.
        gm.GainCoins(1, "sign");
        Assert.Contains("Hat0/Use: 使用", Play.Do("click Hat0/Price", "screen"));
        Assert.Equal(0, gm.Coins);
        Assert.Contains("sprite Cat/Hat: hat1_01", Play.Do("click Hat0/Use", "click ShopPanel/CloseBtn", "drag Canvas/Start", "wait 0.1", "screen"));
    }

    [Fact]
    public void CheckLockSkinGrantsOnlyTargetsReached()
    {
        Play.Start("wait 3");
        gm.AddChallengeCount();
        gm.AddChallengeCount();
        gm.UpdateScore(49);
        gm.CheckLockSkin();
        // Two of three challenges and 49 of 50 points are each one short, so neither target is
        // granted.
        Assert.False(gm.HasSkin(2) || gm.HasAccessoriesSkin(1));
        gm.AddChallengeCount();
        gm.UpdateScore(800);   // a best score of 800 is no coin price paid
        gm.CheckLockSkin();
        Assert.True(gm.HasSkin(2) && gm.HasAccessoriesSkin(1));
        Assert.False(gm.HasAccessoriesSkin(0));
    }
}

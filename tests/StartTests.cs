/*
 * Checks a first launch: Splash still shows after one second, and two seconds later Home shows a
 * zero best score, the first handle and cat frames, and the sign-in panel.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashLeadsHomeWithBestScoreHandleCatAndSignIn()
    {
        Assert.Contains("scene: Splash", Play.Start("wait 1", "screen"));
        var home = Play.Do("wait 2", "screen");
        Assert.Contains("scene: Home", home);
        Assert.Contains("text Canvas/Best: 0", home);
        Assert.Contains("image Canvas/Handle: handle1", home);
        Assert.Contains("anim Canvas/Cat: eat1_01 eat1_02 eat1_03", home);
        Assert.Contains("panels: SignPanel", home);
        Assert.Contains("text Canvas/SignPanel/Days/Day7/AddCoinNum: +300", home);
    }
}

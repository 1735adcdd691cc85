/*
 * Lucky-wheel panel. The free-spin button is shown when CheckCanCheat finds no spin in the last 30
 * minutes; otherwise the ad button and a countdown are shown. A free spin records the time, the
 * first one ever is aimed at slot 6, and OnFinishSpin turns the stopped slot into a coin reward or
 * another spin. CheatAgain spins only from the rewarded-video callback, and spins refresh the Home
 * buttons through HomeController.ChangeBtnScal.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.MiniGames;
using System;

public class LuckyRollerPanel : Panel 
{
    public PrizeWheel prizwWhell;
    public GainCoins gainCoin;

    public GameObject cheatBtn;
    public GameObject cheatAgainBtn;

    public GameObject CloseBtn;

    public GameObject TimeDown;
    public GameObject TimeText;

    private void Start()
    {
        gainCoin.gameObject.SetActive(false);
        cheatBtn.SetActive(CheckCanCheat());
        cheatAgainBtn.SetActive(!CheckCanCheat());
        // gainCoin targets the scene object named Coin.
        gainCoin.target = GameObject.Find("Coin").transform;
    }

    public void BtnShow()
    {
        cheatBtn.SetActive(CheckCanCheat());
        cheatAgainBtn.SetActive(!CheckCanCheat());
    }

    private bool CheckCanCheat()
    {
        TimeSpan elapsed = DateTime.Now - GameManager.instance.GetLuckTime();
        // Seconds left of the 30-minute wait; a spin 10 minutes ago gives 1800 - 600 = 1200.
        TimeDown.GetComponent<Countdown>().count = 30 * 60 - (int) elapsed.TotalSeconds;

        if (GameManager.instance.GetLuckTime() == DateTime.MinValue)
        {
            TimeDown.SetActive(false);
            TimeText.SetActive(false);
            GameManager.instance.SetSecondCheatNone();
            return true;
        }
        else if (elapsed.TotalMinutes >= 30)
        {
            TimeDown.SetActive(false);
            TimeText.SetActive(false);
            GameManager.instance.SetSecondCheatNone();
            return true;
        }
        
        TimeDown.SetActive(true);
        TimeText.SetActive(true);
        return false;
    }

    private void Update()
    {
        
    }

    public void CheatBtnClick()
    {
        cheatBtn.SetActive(false);
        cheatAgainBtn.SetActive(true);
        // The time is stored before CheckCanCheat runs, so the countdown shows the full wait right
        // away.
        GameManager.instance.SetLuckTime(DateTime.Now);
        CheckCanCheat();

        if (GameManager.instance.IsFirstCheat())
        {
            FirstCheat();
        }
        else
        {
            prizwWhell.StartSpinning(-1);
        }

        GameManager.instance.SecondCheat();
        HomeController.instance.ChangeBtnScal();
    }

    public void CheatAgain()
    {
        if (EzAds.IsRewardedVideoLoaded())
        {
            // Nothing happens when no video is loaded; the spin and the close button come only
            // from the video callback.
            EzAds.ShowRewardedVideo(delegate(int coin)
            {
                prizwWhell.StartSpinning(-1);
                CloseBtn.SetActive(true);
            });
        }

    }

    public void FirstCheat()
    {
        GameManager.instance.FirstCheat();
        // Aimed at slot 6, which OnFinishSpin pays as 300 coins if the wheel stops there.
        prizwWhell.StartSpinning(6);
        HomeController.instance.ChangeBtnScal();
    }
    

    public void OnFinishSpin()
    {
        int spinIndex = prizwWhell.spineIndex;
        Debug.LogError(spinIndex + "spinIndex");

        gainCoin.gameObject.SetActive(true);
        // Slots 0 and 4 spin again. Slots 1, 2, 3, 5, 6 and 7 give 500, 800, 150, 80, 300 and 20
        // coins. Any other index gives nothing, though gainCoin is already active.
        switch (spinIndex)
        {
            case 0:
                prizwWhell.StartSpinning(-1);
                break;
            case 1:
                gainCoin.Gain(500,20, "RewardedVideo");
                break;
            case 2:
                gainCoin.Gain(800,20, "RewardedVideo");
                break;
            case 3:
                gainCoin.Gain(150,20, "RewardedVideo");
                break;
            case 4:
                prizwWhell.StartSpinning(-1);
                break;
            case 5:
                gainCoin.Gain(80,20, "RewardedVideo");
                break;
            case 6:
                gainCoin.Gain(300,20, "RewardedVideo");
                break;
            case 7:
                gainCoin.Gain(20,20, "RewardedVideo");
                break;
        }
    }

    public void Cheat()
    {
        prizwWhell.StartSpinning(-1);
    }

    public void ClickCloseBtn()
    {
        Close("LuckyRollerPanel");
    }



}

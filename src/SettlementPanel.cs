/*
 * The end-of-round panel. It shows the coins from this round and reveals the give-up button after
 * 2 s. Watching a rewarded video adds the round's coins once more before the game ends.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettlementPanel : Panel
{

    public Text CoinNum;//本局金币
    public GameObject GiveUpBtn;//放弃双倍奖励按钮

    // Use this for initialization
    void Start()
    {
        Panel.isFade = false;
        CoinNum.text = GameController.instance.CurrentGameCoin.ToString();
        GiveUpBtn.SetActive(false);
        EzTiming.CallDelayed(2f, () =>
        {
            GiveUpBtn.SetActive(true);
        });
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GiveUp()
    {
        GameManager.instance.GameOver();
    }

    public void DoubleCoin()
    {
        ///检查视频广告是否已完全加载。
        if (EzAds.IsRewardedVideoLoaded())
        {
            //用委托参数传递激励视频的参数
            EzAds.ShowRewardedVideo(coin =>
            {
                // The callback's coin argument is ignored. The amount added is always
                // CurrentGameCoin. If no video is loaded, the tap does nothing.
                GameManager.instance.GainCoins(GameController.instance.CurrentGameCoin, string.Empty);
                GameManager.instance.GameOver();
            });
        }
    }


}

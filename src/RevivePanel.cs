/*
 * Offers a revive after game over. Opening it plays a promo video, from the remote config URL when
 * one is set and from the built-in clip otherwise, and the player is shown only when the remote
 * flag is on. Revive hides the countdown and shows a rewarded ad. A reward closes the panel and
 * revives through GameController, and a cancelled ad cancels the panel. Cancelling, unless the
 * player gave up, ends the game when this run earned no coins and opens the settlement panel
 * otherwise.
 */
using UnityEngine;
using UnityEngine.Video;

public class RevivePanel : Panel
{


    public VideoPlayer videoPlayer;
    public VideoClip videoClip;
    private bool isGiveUp;

    protected override void OnOpen()
    {
        base.OnOpen();
        videoPlayer.gameObject.SetActive(EzRemoteConfig.gameoverPromoOpen);

        if (string.IsNullOrEmpty(EzRemoteConfig.gameoverPromoVideo))
        {
            videoPlayer.source = VideoSource.VideoClip;
            videoPlayer.clip = videoClip;
        }
        else
        {
            videoPlayer.source = VideoSource.Url;
            videoPlayer.url = EzRemoteConfig.gameoverPromoVideo;
        }
        videoPlayer.Play();
    }

    public void Revive()
    {
        transform.Find("Countdown").gameObject.SetActive(false);
        EzAnalytics.LogEvent("Revive", "Goto");
        EzAds.ShowRewardedVideo(OnVideoRewarded, OnVideoCanceled);
    }

    void OnVideoRewarded(int amount)
    {
        Close();
        Debug.Log("video rewarded for revive");
        EzAnalytics.LogEvent("Revive", "Succeeded");
        Singleton<GameController>.GetInstance().Revive();
    }

    void OnVideoCanceled()
    {
        Cancel();
        Debug.Log("video canceled for revive");
        EzAnalytics.LogEvent("Revive", "Failed");
    }

    protected override void OnCancel()
    {
        // After GiveUp, cancelling does nothing here, since GiveUp already opened the next panel.
        if (!isGiveUp)
        {
            base.OnCancel();
            {
                if (Singleton<GameController>.instance.CurrentGameCoin == 0)
                {
                    GameManager.instance.GameOver();
                }
                else
                {
                    Panel.Open("SettlementPanel");
                }
            }
        }
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    public void OnAdClick()
    {
        EzAnalytics.LogEvent("Video_Ad", "Click");
        var url = EzRemoteConfig.gameoverPromoUrl;
        // With no promo link set, the click is only logged.
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        Application.OpenURL(url);
    }

    public void GiveUp()
    {
        if (Singleton<GameController>.instance.CurrentGameCoin == 0)
        {
            Panel.Open("GameOverPanel");
        }
        else
        {
            Panel.Open("SettlementPanel");
        }

        isGiveUp = true;
    }
}

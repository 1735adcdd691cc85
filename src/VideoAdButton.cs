using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Video;

/// <summary>
/// Promo button: plays a video and opens a link, both from remote config.
/// </summary>
[RequireComponent(typeof(AVPlayOnUGUI))]
public class VideoAdButton : MonoBehaviour {

	private VideoPlayer videoPlayer;

	// Use this for initialization
	void Start () {
		videoPlayer = GetComponent<VideoPlayer>();
		// Hidden unless remote config turns the promo on.
		gameObject.SetActive(EzRemoteConfig.gameoverPromoOpen);

		// Without a remote URL the player keeps the clip set on the component.
		if(!string.IsNullOrEmpty(EzRemoteConfig.gameoverPromoVideo))
		{
			videoPlayer.source = VideoSource.Url;
			videoPlayer.url = EzRemoteConfig.gameoverPromoVideo;
		}
		videoPlayer.Play();

		GetComponent<Button>().onClick.AddListener(delegate() {
			EzAnalytics.LogEvent("Video_Ad", "Click", string.Empty, 0);

			// get click url
			string clickUrl = EzRemoteConfig.gameoverPromoUrl;
			// An empty click URL still logs the click but opens nothing.
			if(string.IsNullOrEmpty(clickUrl))
			{
				return;
			}

			// Open the Browser with the url
			Application.OpenURL(clickUrl);
		});

	}
	
	// Update is called once per frame
	void Update () {
	}
}

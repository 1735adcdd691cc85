using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

/// <summary>
/// Home screen controller. OnStart shows the best score and handle skin, opens the sign-in panel if
/// today is unsigned, clears isGoToLevel, refreshes the lucky-wheel state and sets which button
/// pulses. ChallengePanel and LuckyRollerPanel also call ChangeBtnScal to refresh the pulses after
/// state changes. The more-button toggles three extra buttons in and out of a column.
/// </summary>
public class HomeController : SceneController<HomeController> 
{

    public Text BestTest;

    public Image Handle;

    public CatAnima catAnima;

    public GameObject shareBtn;
    public GameObject helpBtn;
    public GameObject musicBtn;

    public GameObject Challenge;
    public GameObject Gift;
    public GameObject Shop;


    public Transform shopCanvas;

    bool ShowMore;

    // Use this for initialization

    private void Awake()
    {
        GameManager.instance.StartPlaySound();
    }


    protected override void OnStart()
    {
        BestTest.text = GameManager.instance.bestScore.ToString();
        Handle.sprite = GameManager.instance.handles[GameManager.instance.CurrentHandleSkin].GetComponent<SpriteRenderer>().sprite;

        
        if (!GameManager.instance.IsSignedToday())
        {
            Panel.Open("SignPanel");
        }

        // Cleared so that a ChallengePanel opened from here lists the levels instead of jumping
        // into one.
        GameManager.instance.isGoToLevel = false;

        // The wheel state first, so the hints show a free spin that became pending.
        CheckCanCheat();
        ChangeBtnScal();
    }

	
    public void ClickChallengeBtn()
    {
        GameManager.instance.FirstChallenge();
        Panel.Open("ChallengePanel");
    }

    public void ClickGiftBtn()
    {
        Panel.Open("LuckyRollerPanel");
    }

    public void ChangeBtnScal()
    {
        // Challenge pulses only when nothing else is pending: no free spin, no first shop visit,
        // and the first challenge not yet taken.
        if (!GameManager.instance.IsFirstCheat()&&!GameManager.instance.IsFirstShop()&&!GameManager.instance.IsSecondCheat()&&GameManager.instance.IsFirstChallenge())
        {
            Challenge.GetComponent<TweenScale>().Play();
        }
        if (!GameManager.instance.IsFirstChallenge())
        {
            Challenge.GetComponent<TweenScale>().Stop();
            Challenge.transform.localScale = new Vector3(1,1,1);
        }
        // A pending spin makes Gift pulse; otherwise a pending first shop visit makes Shop pulse.
        // Any stopped button is set back to scale 1.
        if (!GameManager.instance.IsFirstCheat() && !GameManager.instance.IsSecondCheat() && GameManager.instance.IsFirstShop())
        {
            Shop.GetComponent<TweenScale>().Play();
            Gift.GetComponent<TweenScale>().Stop();
            Gift.transform.localScale = new Vector3(1,1,1);
        }
        else
        {
            Shop.GetComponent<TweenScale>().Stop();
            Shop.transform.localScale = new Vector3(1,1,1);
        }
        if (GameManager.instance.IsFirstCheat() || GameManager.instance.IsSecondCheat())
        {
            Gift.GetComponent<TweenScale>().Play();
        }
        else
        {
            Gift.GetComponent<TweenScale>().Stop();
            Gift.transform.localScale = new Vector3(1,1,1);
        }


    }

    private void OnEnable()
    {
        // Coming back to Home drops any locked types left from a level.
        GameManager.instance.lockedTypes.Clear();
    }

    public void ClickShopBtn()
    {
        Panel.Open("ShopPanel", shopCanvas);

    }

	// Update is called once per frame
	void Update () 
    {
		if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
	}

    public void ShowMoreBtn()
    {
        if (!ShowMore)
        {
            ShowMore = true;
            shareBtn.SetActive(true);
            helpBtn.SetActive(true);
            musicBtn.SetActive(true);
            // Slides the buttons 80, 160 and 240 units down over 0.2 seconds.
            shareBtn.transform.DOLocalMoveY(-80,0.2f);
            helpBtn.transform.DOLocalMoveY(-160, 0.2f);
            musicBtn.transform.DOLocalMoveY(-240, 0.2f);
        }
        else
        {
            HideMoreBtn();
        }
    }

    public void HideMoreBtn()
    {
        ShowMore = false;
        shareBtn.transform.DOLocalMoveY(0, 0.2f);
        helpBtn.transform.DOLocalMoveY(0,0.2f);
        musicBtn.transform.DOLocalMoveY(0,0.2f);
        // They are deactivated in the same call that starts their move back to 0.
        shareBtn.SetActive(false);
        helpBtn.SetActive(false);
        musicBtn.SetActive(false);
    }

    private bool CheckCanCheat()
    {
        // A free spin is available when the wheel was never used (luck time at DateTime.MinValue)
        // or at least 30 minutes have passed. For example, a spin 45 minutes ago resets the
        // second-cheat state and returns true, while one 10 minutes ago returns false.
        TimeSpan elapsed = DateTime.Now - GameManager.instance.GetLuckTime();

        if (GameManager.instance.GetLuckTime() == DateTime.MinValue)
        {
            GameManager.instance.SetSecondCheatNone();
            return true;
        }
        else if (elapsed.TotalMinutes >= 30)
        {
            GameManager.instance.SetSecondCheatNone();
            return true;
        }

        return false;
    }
}

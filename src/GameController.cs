using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Runs one round of play. Awake loads the skin and hat and reads the level's locked types, and
/// Start fills a list of spawner coroutines, then runs a loop that every deplay seconds stops them
/// all and starts one. Hits come in through ScoreAdd, which raises the score and, every 20 points,
/// drops coins and sometimes a pill while shortening deplay. TriggerLocker handles a losing hit,
/// letting a hat absorb the first one. In a challenge, CheckChallSuccess compares the counters with
/// the level's targets, and pause, the hand and the overlay image hold the ended or revived state.
/// </summary>
public class GameController : Singleton<GameController>
{
    public Transform Born;
    public Transform Recycle;

    public bool pause;
    public Text scoreText;

    /// <summary>
    /// Seconds between spawner switches; CreateCoin lowers it by 0.1 on every second multiple,
    /// never below 0.1.
    /// </summary>
    public float deplay;

    /// <summary>
    /// Raised by 0.1 every 20 seconds of play outside all-fish mode.
    /// </summary>
    public float gravityScale;

    public BroderSpwan broderSpwan;
    public SphereSpwan sphereSpwan;
    public CubeSpwan cubeSpwan;
    public FishSpwan fishSpwan;
    public RotateBron rotateSpwan;
    public CoinSpawn coinSpawn;
    public PillSpawn pillSpawn;

    public int score;

    public Sprite[] boxes;
    public Sprite[] balls;
    public Sprite[] fishes;

    /// <summary>
    /// Above 9 the stacking label is shown; ScoreAdd resets this to 0 while that label is hidden,
    /// and Stack moves it into the bonus.
    /// </summary>
    public int stackedNum;

    public Text stacking;
    public Text stacked;

    public bool CanStaked;
    
    public SpriteRenderer Hat;
    public GameObject hatDownAnima;

    public int CurrentGameCoin;
    public int CurrentFoodNum;
    public int CurrentDoughnutNum;

    /// <summary>
    /// Spawner coroutines that the loops pick from; a spawner with more entries is picked more
    /// often.
    /// </summary>
    List<IEnumerator> list = new List<IEnumerator>(); 

    public PhysicsMaterial2D[] pm2d;

    /// <summary>
    /// True only when lockedTypes holds Score, which LevelDataPanel.Init adds for a level with a
    /// nonzero score target.
    /// </summary>
    private bool isChallenge;

    public bool isAllFish;
   
    public bool HasHat;

    private float time;
    private float DanJuanTime;

    public HandPlayer hand;

    public Sprite CatBody;
    public Sprite CatBodydead;

    public SpriteRenderer render;
    public SpriteRenderer CatHand;
    public GameObject mouth;

    public Image image;

    // Use this for initialization
    private void Awake() 
    {
        hand.gameObject.SetActive(true);

        // Help opens once, on the first game where showGuided is still false.
        if (!GameManager.instance.showGuided)
        {
            GameManager.instance.showGuided = true;
            GameManager.instance.OpenHelp();
        }


        GameManager.instance.StartPlaySound();

        InitSkin();
        ChangedCatSprite();

        CheckIsChall();
        SetLockedType();
    }

    private void CheckIsChall()
    {
        foreach (var item in GameManager.instance.lockedTypes)
        {
            if (item == LockedType.Score)
            {
                isChallenge = true;
                continue;
            }
        }
    }

    private void InitSkin()
    {
        Debug.LogError(GameManager.instance.CurrentSkin + "GameManager.instance.CurrentSkin");
        CatBody = GameManager.instance.gameSkins[GameManager.instance.CurrentSkin];
        CatBodydead = GameManager.instance.gameSkins2[GameManager.instance.CurrentSkin];

        // A CurrentAccessoriesSkin of -1 means no hat; otherwise the prefab name uses it plus one,
        // so 0 loads hat1_01.
        HasHat = GameManager.instance.CurrentAccessoriesSkin != -1;
        int index = GameManager.instance.CurrentAccessoriesSkin+1;
        Hat.enabled = GameManager.instance.CurrentAccessoriesSkin != -1;
        if (Hat.enabled)
        {
            Hat.sprite = GameManager.instance.LoadPrefab("hat" + index + "_01").GetComponent<SpriteRenderer>().sprite;

        }
    }

    private void SetLockedType()
    {
        foreach (var item in GameManager.instance.lockedTypes)
        {
            if (item == LockedType.AllFish)
            {
                isAllFish = true;
                continue;
            }
        }
    }

    // Use this for initialization
    void Start () 
    {
        // The list must be filled before either loop starts, since both index into it.
        ListAdd();
        if (!isAllFish)
            StartCoroutine(CreatLocked());
        else
            StartCoroutine(AllCreateFish());

        GameManager.instance.OnGameStart();
    }

    /// <summary>
    /// All-fish mode always restarts the last entry, which ListAdd makes the fishSpwan one; Update
    /// adds no rotateSpwan entry in this mode, so that entry stays last.
    /// </summary>
    IEnumerator AllCreateFish()
    {
        while (true)
        {
            foreach (var item in list)
            {
                StopCoroutine(item);
            }
            StartCoroutine(list[list.Count-1]);
            yield return new WaitForSeconds(deplay);
        }
    }


    private void ListAdd()
    {
        // Nine entries: two broderSpwan, three sphereSpwan, three cubeSpwan and one fishSpwan.
        // With uniform picks, each of the sphere and cube spawners runs 3 times in 9 and the fish
        // spawner 1 in 9.
        list.Add(broderSpwan.CreatLocked());
        list.Add(broderSpwan.CreatLocked());
        list.Add(sphereSpwan.CreatLocked());
        list.Add(sphereSpwan.CreatLocked());
        list.Add(sphereSpwan.CreatLocked());
        list.Add(cubeSpwan.CreatLocked());
        list.Add(cubeSpwan.CreatLocked());
        list.Add(cubeSpwan.CreatLocked());
        list.Add(fishSpwan.CreatLocked());
    }
   

    // Update is called once per frame
    void Update () 
    {

 
        scoreText.text =  instance.score.ToString();

        // The stacking label appears only once more than 9 pieces are stacked; for example, 10
        // shows +10.
        if (stackedNum > 9)
        {
            stacking.gameObject.SetActive(true);
            stacking.text = "叠高高 +" + stackedNum.ToString() + "!";
        }
        else
            stacking.gameObject.SetActive(false);

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameManager.instance.LoadScene("Home", false);
        }

        // Every 20 seconds outside all-fish mode, gravityScale rises and another rotateSpwan entry
        // joins the list, so rotation picks become more likely as play goes on.
        if (time > 20&&!isAllFish)
        {
            gravityScale+=0.1f;
            time = 0;
            list.Add(rotateSpwan.CreatLocked());
        }

        time += Time.deltaTime;


    }

    IEnumerator CreatLocked()
    {
        while (true)
        {
            // Every entry is stopped before one is started, leaving only the picked entry of the
            // list running.
            foreach (var item in list)
            {
                StopCoroutine(item);    
            }
            // Random.Range with ints excludes the upper bound, so any index from 0 to Count-1 can
            // come up.
            int num = UnityEngine.Random.Range(0,list.Count);
            StartCoroutine(list[num]);
            yield return new WaitForSeconds(deplay);
        }

    }

    public void ScoreAdd(Vector2 pos)
    {
        
        GameManager.instance.PlaySound("bom",1);
        AddScoreSpawn.instance.Spawn(pos);
        score += 1;
        // A stack count survives a point only while its label is visible, that is, once it has
        // passed 9.
        if (!stacking.gameObject.activeSelf)
        {
            stackedNum = 0;
        }

        CreateCoin();
   }

    private void CreateCoin()
    {
        // ScoreMultiple steps by one per call whenever score/20 exceeds it. At 20 points it
        // becomes 1 and gives 5 coins; at 40 it becomes 2, gives 10 coins and a pill, and lowers
        // deplay; from 60 on, each step gives 15 coins. A jump in score from Stacked is caught up
        // one step per later call.
        int num = score / 20;
        if (num > ScoreMultiple)
        {
            ScoreMultiple++;
            int coin = ScoreMultiple * 5 <= 15 ? ScoreMultiple * 5 : 15;
            coinSpawn.CreatLocked(coin);
            if (ScoreMultiple%2 == 0)
            {
                CreatePill();
                deplay -= 0.1f;
                if (deplay < 0.1f)
                {
                    deplay = 0.1f;
                }
            }
        }
    }

    private void CreatePill()
    {
        pillSpawn.CreatLocked();
    }

    public void Revive()
    {
        pause = false;
        hand.gameObject.SetActive(true);
        ChangedCatSprite();
        // Restores what DoGameOver changed: unpauses, shows the hand and the live sprite, and
        // hides the overlay with its alpha back at 1.
        image.color = image.color.NewA(1);
        image.gameObject.SetActive(false);
        GameManager.instance.StartPlaySound();
    }

    int ScoreMultiple = 0;
    public void TriggerLocker(GameObject other)
    {

        // In a challenge with a doughnut target, a hit by the ball3 or ball4 sprite counts as a
        // doughnut and returns here, costing neither the hat nor the round.
        if (isChallenge)
        {
            var explain = GameManager.instance.levelData.Level[GameManager.instance.currentLevel];
            string spriteName = other.GetComponent<SpriteRenderer>().sprite.name;
            if (explain.DoughnutNum != 0)
            {
                if (spriteName.Equals("ball3") || spriteName.Equals("ball4"))
                {
                    CurrentDoughnutNum++;
                    return;
                }
            }

        }

        // The hat absorbs one losing hit: it moves down off the cat, the camera shakes and HasHat
        // is cleared, so the next hit ends the round.
        if (HasHat)
        {
            hatDownAnima.SetActive(true);
            EzTiming.CallDelayed(1, () => hatDownAnima.SetActive(false));
            Hat.gameObject.transform.DOMoveY(-20, 0.3f);
            HasHat = false;
            Camera.main.DOShakeRotation(0.8f, 5, 10);
            GameManager.instance.PlaySound("Hat",1);

        }
        else if (isChallenge)
        {
            // A failed challenge reports the score and reopens the level list after 3 seconds
            // instead of going to game over.
            GameManager.instance.UpdateScore(score);
            Panel.Open("ChallengeFailPanel");
            ChallengeFail();
            EzTiming.CallDelayed(3, () => Panel.Open("ChallengePanel"));
        }
        else
        {
            DoGameOver();
            GameManager.instance.CheckLockSkin();

        }

    }

    public void CheckChallSuccess()
    {
        // Success needs the score target plus every nonzero target among height, food, doughnuts
        // and coins; a zero target is skipped. For example, Score 30 with Hight 5 needs a score of
        // at least 30 and stackedNum of at least 5.
        if (isChallenge)
        {
            var explain = GameManager.instance.levelData.Level[GameManager.instance.currentLevel];
            if (score >= explain.Score)
            {
                if (explain.Hight != 0 && stackedNum < explain.Hight)
                {
                    return;
                }
                else if (explain.FoodNum != 0 && CurrentFoodNum < explain.FoodNum)
                {
                    return;
                }
                else if (explain.DoughnutNum != 0 && CurrentDoughnutNum < explain.DoughnutNum)
                {return;}
	            else if (explain.CoinNum != 0 && CurrentGameCoin < explain.CoinNum)
	            {return;}
                Debug.LogError("ChallengeSuccessPanelChallengeSuccessPanelChallengeSuccessPanel");                
                GameManager.instance.UpdateScore(score);
                Panel.Open("ChallengeSuccessPanel");
                Handheld.Vibrate();
                GameManager.instance.StopPlaySound();
                pause = true;
                hand.gameObject.SetActive(false);
                EzTiming.CallDelayed(3, () =>
                {
                    // These two values make ChallengePanel.Start open the next level's
                    // LevelDataPanel.
                    GameManager.instance.isGoToLevel = true;
                    GameManager.instance.GoLevelNum = GameManager.instance.currentLevel + 1;
                    Panel.Open("ChallengePanel");
                });
            }  
        }

    }

    private void ChallengeFail()
    {
        Handheld.Vibrate();
        GameManager.instance.StopPlaySound();
        pause = true;
        GameManager.instance.PlaySound("dead",1);
        ChangedCatSpriteDead();
        hand.gameObject.SetActive(false);
        image.color = image.color.NewA(1);
        image.gameObject.SetActive(true);
        image.GetComponent<TweenFade>().Play();
    }

    public void DoGameOver()
    {
        Handheld.Vibrate();
        GameManager.instance.StopPlaySound();
        pause = true;
        GameManager.instance.PlaySound("dead",1);
        ChangedCatSpriteDead();
        hand.gameObject.SetActive(false);
        image.color = image.color.NewA(1);
        image.gameObject.SetActive(true);
        image.GetComponent<TweenFade>().Play();
        // GameOver reports the score to GameManager one second later.
        StartCoroutine(GameOver());
        
    }


    public IEnumerator GameOver()
    {

        yield return new WaitForSeconds(1);
        GameManager.instance.UpdateScore(score);
        GameManager.instance.OnGameOver(true);

    }

    public void ChangedCatSpriteDead()
    {
        render.sprite = CatBodydead;
        render.color = render.color.NewA(1);
        CatHand.color = CatHand.color.NewA(1);
        mouth.SetActive(false);
    }
    public void ChangedCatSprite()
    {
        render.sprite = CatBody;
        mouth.SetActive(true);
    }

    private int stackBonus;
    /// <summary>
    /// Moves the current stack count into stackBonus and shows it; Stacked adds it to the score
    /// later, when the label's animation calls back.
    /// </summary>
    public void Stack()
    {
        stackBonus = stackedNum;
        Debug.Log(stackBonus);
        stackedNum = 0;
        stacked.color = stacked.color.NewA(1);
        stacked.text = "叠高高 !+"+stackBonus+"!";
        stacked.GetComponent<Stacked>().OnStacked();
    }

    public void Stacked()
    {
        // Adds the bonus without going through ScoreAdd, so the coin check does not run until the
        // next point.
        score += stackBonus;
    }
    private bool isCreateCoin;
}

/*
 * Level-select panel. Start sizes the scroll list to the level count, shows completed/total, and
 * sets the canvas to match width; Back, Cancel and Close set it back to match height. When
 * GameManager holds a pending level to go to, as after a won challenge, Start opens that level's
 * LevelDataPanel and scrolls the list to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengePanel : Panel
{

    public ScrollList scrollList;
    public Text LevelNum;
    private CanvasScaler cs;

    private void Start()
    {
        scrollList.itemCount = GameManager.instance.levelData.Level.Count;


        // For example, 3 completed out of 60 levels shows 3/60.
        LevelNum.text = GameManager.instance.GetCompleteRealLevelNum()+"/"+GameManager.instance.levelData.Level.Count;

        Debug.LogError(GameManager.instance.GoLevelNum + "GameManager.instance.GoLevelNum "+GameManager.instance.levelData.Level.Count);
        GameManager.instance.lockedTypes.Clear();

        // Opens a level only when all three hold: GoLevelNum is not -1, GoLevelNum is inside the
        // level list, and isGoToLevel is true. CheckChallSuccess sets these values after a win.
        if (GameManager.instance.GoLevelNum != -1 && GameManager.instance.GoLevelNum < GameManager.instance.levelData.Level.Count && GameManager.instance.isGoToLevel)
        {
            LevelDataPanel levelPanel = (LevelDataPanel)Panel.Open("LevelDataPanel");
            levelPanel.Init(GameManager.instance.GoLevelNum);

            EzTiming.CallDelayed(0.1f, () =>
            {
                // currentLevel was just set to GoLevelNum by Init; the scroll target is capped at
                // 50, so level index 72 scrolls to 50.
                int index = GameManager.instance.currentLevel;
                if (index >= 50)
                {
                    index = 50;
                }
                scrollList.Scroll(index,0);

            });
        }
        cs = GameObject.Find("Canvas").GetComponent<CanvasScaler>();
            cs.matchWidthOrHeight = 0 ;


        HomeController.instance?.ChangeBtnScal();
    }

    private void Update()
    {

    }

    public void Back()
    {
        // Reset so the next opening of this panel does not jump into a level again.
        GameManager.instance.GoLevelNum = -1;

        if (GameManager.instance.currentScene == "Home")
        {
            cs.matchWidthOrHeight = 1;
            Panel.Close("ChallengePanel");
        }
        else
        {
            GameManager.instance.LoadScene("Home", true);
        }
    }


    public override void Cancel()
    {
        base.Cancel();
        cs.matchWidthOrHeight = 1;
    }

    public override void Close()
    {
        base.Close();
        cs.matchWidthOrHeight = 1;
    }
}

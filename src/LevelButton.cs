/*
 * One level cell in the challenge list. Start labels it with its one-based number and marks
 * completed levels, and StartGame opens the level's detail panel if the level is unlocked, or
 * shows a toast otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : ScrollListItem 
{

    public Text Num;

    public Image Bg;
    public GameObject Success;

    public Sprite LockSprite;

    private void Start()
    {
        Success = transform.Find("Success").gameObject;
        if (Num != null)
        {
            Num.text = (index+1).ToString();
        }

        if (GameManager.instance.LevelIsComplete(index))
        {
            Success.SetActive(true);
            // Completed levels also swap their background to LockSprite.
            Bg.sprite = LockSprite;
        }
    }

    private void Update()
    {

    }

    public void StartGame()
    {
        Debug.LogError(GameManager.instance.unlockedLevels + " GameManager.instance.unlockedLevels");
        // unlockedLevels is a count, so with 3 only indices 0 to 2 can start.
        if (index < GameManager.instance.unlockedLevels)
        {
            Debug.LogError("StartGame");
            // Init appends to lockedTypes, so the list is cleared first.
            GameManager.instance.lockedTypes.Clear();
            LevelDataPanel levelPanel = (LevelDataPanel)Panel.Open("LevelDataPanel");
            levelPanel.Init(index);
            GameManager.instance.OnLevelStart();
        }
        else
        {
            Toast.Show(Localization.GetMultilineText("NoLock"));
        }
    }
}

/*
 * Shows the goal for an item that can't be bought with coins. The Price field is read as a target.
 * Type 0 means challenges played, 1 means best score and 2 means endless games. GoToChallenge
 * sends the player to where that progress is earned.
 */
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UnLockSkinPanel : Panel
{
    public Text Title;
    public Text Detail;
    int Type;//0狗狗皮肤、1饰品、2握把
    public void Init(int skinIndex, int Type) {
        int Price =0;
        this.Type = Type;
        // Detail shows progress over target. For example, type 1 with Price 500 and bestScore 320
        // shows "320/500". For an unknown Type the texts are left unchanged.
        switch (Type)
        {
            case 0:
                Price = GameManager.instance.playerSkins[skinIndex].Price;
                Title.text = "进行" + Price + "次挑战";
                Detail.text = GameManager.instance.GetChallengeCount() + "/" + Price;
                break;
            case 1:
                Price = GameManager.instance.accessoriesSkins[skinIndex].Price;
                Title.text = "达到" + Price + "分";
                Detail.text = GameManager.instance.bestScore + "/" + Price;
                break;
            case 2:
                Price = GameManager.instance.playerHandleSkins[skinIndex].Price;
                Title.text = "进行" + Price + "次无尽模式";
                Detail.text = GameManager.instance.GetGameCount() + "/" + Price;
                break;
            default:
                break;
        }
    }

    public void GoToChallenge() {
        // Type 0 opens ChallengePanel and closes this panel. Types 1 and 2 load the "Game" scene
        // directly.
        switch (Type)
        {
            case 0:
                Panel.Open("ChallengePanel");
                Close();
                break;
            case 1:
                GameManager.instance.LoadScene("Game", false);
                break;
            case 2:
                GameManager.instance.LoadScene("Game", false);
                break;
            default:
                break;
        }
    }
}

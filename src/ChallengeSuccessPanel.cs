/*
 * When shown after a won challenge, it marks the current level complete, queues the next one
 * (level 4 queues 5), counts the attempt and checks skin unlocks.
 */
using UnityEngine;

public class ChallengeSuccessPanel : Panel
{


    void Start()
    {
        GameManager.instance.isGoToLevel = true;
        GameManager.instance.CompleteLevel(GameManager.instance.currentLevel);
        GameManager.instance.GoLevelNum = GameManager.instance.currentLevel+1;
        GameManager.instance.AddChallengeCount();
        GameManager.instance.CheckLockSkin();
    }

    void Update()
    {

    }
}

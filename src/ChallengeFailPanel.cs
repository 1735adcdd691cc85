/*
 * When shown after a failed challenge, it queues a replay of the current level, counts the attempt
 * and checks skin unlocks.
 */
using UnityEngine;

public class ChallengeFailPanel : Panel {


    void Start()
    {


        GameManager.instance.isGoToLevel = true;
        GameManager.instance.GoLevelNum = GameManager.instance.currentLevel;
        GameManager.instance.AddChallengeCount();
        GameManager.instance.CheckLockSkin();
    }

    void Update()
    {

    }
}

/*
 * Detail panel for one challenge. Init stores the level as GameManager.currentLevel and, for each
 * nonzero field of its level data, adds the matching LockedType to GameManager.lockedTypes and a
 * line to the description. GameController reads these types when a round starts; for example,
 * Score turns on challenge checks and AllFish turns on fish-only spawning. Closing the panel
 * clears the list again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelDataPanel : Panel 
{

    public Text Title;

    public Text Detail;
	// Use this for initialization
	void Start () 
    {
		
	}

	// Update is called once per frame
	void Update () 
    {
		
	}

    public void Init(int index)
    {
        // The title shows the one-based number, so index 0 shows 1.
        Title.text = "挑战" + (index + 1);
        var explain = GameManager.instance.levelData.Level[index];
        // ChallengePanel scrolls to this value, and GameController looks up the level's targets
        // with it.
        GameManager.instance.currentLevel = index;
        Debug.LogError(explain.Elastic);
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // Each field acts as a flag: zero leaves its type out, and any other value adds it.
        if (explain.Elastic != 0)
        {
            GameManager.instance.lockedTypes.Add(LockedType.Elastic);
            sb.Append("弹力" + "\n");
        }
        if (explain.Shake != 0)
        {
            GameManager.instance.lockedTypes.Add(LockedType.Shake);
            sb.Append("抖动" + "\n");
        }
        if (explain.Normal != 0)
        {
            // Normal adds its type but no description line.
            GameManager.instance.lockedTypes.Add(LockedType.Normal);
        }

        if (explain.Small != 0)
        {
            GameManager.instance.lockedTypes.Add(LockedType.Small);
            sb.Append("小形状" + "\n");
        }

        if (explain.Big != 0)
        {
            GameManager.instance.lockedTypes.Add(LockedType.Big);
            sb.Append("大形状" + "\n");
        }
        if (explain.Smooth != 0)
        {
            GameManager.instance.lockedTypes.Add(LockedType.Smooth);
            sb.Append("光滑的" + "\n");
        }
        if (explain.HightGravity != 0)
        {
            GameManager.instance.lockedTypes.Add(LockedType.HightGravity);
            sb.Append("高重力" + "\n");
        }
        if (explain.LowGravity != 0)
        {
            GameManager.instance.lockedTypes.Add(LockedType.LowGravity);
            sb.Append("低重力" + "\n");
        }
        if (explain.HightElastic != 0)
        {
            GameManager.instance.lockedTypes.Add(LockedType.HightElastic);
            sb.Append("高弹力" + "\n");
        }
        // Score, DoughnutNum, CoinNum, Hight and FoodNum also print their value; for example,
        // Score 30 gives a line ending in 30.
        if (explain.Score != 0)
        {
            GameManager.instance.lockedTypes.Add(LockedType.Score);
            sb.Append("分数" + explain.Score + "\n");
        }
        if (explain.AllFish != 0)
        {
            GameManager.instance.lockedTypes.Add(LockedType.AllFish);
            sb.Append("全部都是鱼" + "\n");
        }
        if (explain.DoughnutNum != 0)
        {
            GameManager.instance.lockedTypes.Add(LockedType.DoughnutNum);
            sb.Append("甜甜圈数量" + explain.DoughnutNum + "\n");
        }
        if (explain.CoinNum != 0)
        {
            GameManager.instance.lockedTypes.Add(LockedType.CoinNum);
            sb.Append("金币数量" + explain.CoinNum + "个\n");
        }
        if (explain.Hight != 0)
        {
            GameManager.instance.lockedTypes.Add(LockedType.Hight);
            sb.Append("叠高高" + explain.Hight + "层\n");
        }
        if (explain.Rotation != 0)
        {
            GameManager.instance.lockedTypes.Add(LockedType.Rotation);
            sb.Append("旋转" + "\n");
        }
        if (explain.Speed != 0)
        {
            GameManager.instance.lockedTypes.Add(LockedType.Speed);
            sb.Append("随机加速" + "\n");
        }
        if (explain.FoodNum != 0)
        {
            GameManager.instance.lockedTypes.Add(LockedType.FoodNum);
            sb.Append("击打食物" + explain.FoodNum+ "种" + "\n");
        }
        Detail.text = sb.ToString();
    }

    public override void Close()
    {
        base.Close();
        // Clears everything Init added, along with anything else already in the list.
        GameManager.instance.lockedTypes.Clear();
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

// Rules that change the falling pieces and the goals of a challenge round.
public enum LockedType
{
    Normal, Elastic, Shake, Small, Big, Smooth, HightGravity, LowGravity,
    HightElastic, Score, AllFish, DoughnutNum, CoinNum, Hight, Rotation, Speed, FoodNum
}

// The challenge levels (asset Resources/LevelData.json).
public class LevelData : ScriptableObject
{
    public List<LevelExplain> Level = new List<LevelExplain>();
}

// One level: a rule is on when not 0; Score, DoughnutNum, CoinNum, Hight and FoodNum are goals.
[Serializable]
public class LevelExplain
{
    public int Elastic, Shake, Normal, Small, Big, Smooth, HightGravity, LowGravity, HightElastic,
        Score, AllFish, DoughnutNum, CoinNum, Hight, Rotation, Speed, FoodNum;
}

// A shop entry: coins, or an unlock target (see GameManager.CheckLockSkin).
[Serializable]
public class ShopItem
{
    public int Price;
}

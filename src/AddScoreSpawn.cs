/*
 * Pool that hands out score markers and starts each one's fade using the inspector-set
 * fadeOutTime.
 */
using UnityEngine;

public class AddScoreSpawn : EzPool<AddScore,AddScoreSpawn>
{
    [Header("奖励提示跳动的幅度")]
    public float fadeOutTime = 1f;
    public void Spawn(Vector3 pos) {
        var addscore = Create();
        addscore.Show(pos, fadeOutTime);
    }
    public override void Recycle(AddScore  comp)
    {
        base.Recycle(comp);
    }
}

/*
 * Pool for fish. While CreatLocked runs, each unpaused tick places one fish at a random horizontal
 * offset from the spawner and gives it a random sprite from GameController's fishes, waiting
 * deplay seconds between ticks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishSpwan : EzPool<Fish, FishSpwan>
{
    public float deplay;
    public float xMin;
    public float xMax;
    private float xChanged;

    // Start is called before the first frame update
    void Start()
    {
    }
    public IEnumerator CreatLocked()
    {
        while (true)
        {
            if (!Singleton<GameController>.GetInstance().pause)
            {
                xChanged = Random.Range(xMin, xMax);
                Create(transform.position.OffsetX(xChanged));
            }
            yield return new WaitForSeconds(deplay);
        }
    }
    public Locked Create(Vector3 position)
    {
        // The integer upper bound is exclusive, so every index falls inside fishes.
        var index = Random.Range(0, Singleton<GameController>.GetInstance().fishes.Length);
        var fish = Create();
        if (fish != null)
        {
            fish.transform.rotation = Quaternion.identity;
            fish.transform.position = position;
            // Pooled objects keep their old state, so rotation, position, scale, layer and parent
            // are all reset before use.
            fish.transform.localScale = prefab.transform.localScale;
            fish.gameObject.layer = GameManager.instance.lockedLayer;
            fish.transform.SetParent(rootTransform);
            fish.gameObject.GetComponent<SpriteRenderer>().sprite = Singleton<GameController>.GetInstance().fishes[index];
        }
        return fish;
    }
    public override void Recycle(Fish locked)
    {
        base.Recycle(locked);
    }
}

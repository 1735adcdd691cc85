/*
 * Spawns random boxes. While CreatLocked runs, each unpaused tick places one box at a random
 * horizontal offset from the spawner, picks a sprite from GameController's boxes, sizes its
 * collider by the chosen index and scales it by the game's locked types.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CubeSpwan : EzPool<Locked, CubeSpwan>
{
    public float deplay;
    public float minScale;
    public float maxScale;
    public float xMin;
    public float xMax;
    private float Scale;
    private float xChanged;

    // Start is called before the first frame update
    void Start()
    {
    }
    /// <summary>
    /// Runs until stopped from outside. While paused it skips spawning but still waits deplay
    /// seconds per tick.
    /// </summary>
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
    
    /// <summary>
    /// Later entries overwrite earlier ones, so the last Small or Big decides the scale. Without
    /// either, the prefab scale stays.
    /// </summary>
    private void SetLockedType(Locked locked) {
        foreach(var item in GameManager.instance.lockedTypes)
        {
            switch(item)
            {
                case LockedType.Small:
                    locked.transform.localScale = new Vector3(0.25f, 0.25f, 1f);
                    break;
                case LockedType.Big:
                    locked.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                    break;
            }
        }
    }


    public Locked Create(Vector3 position)
    {
        // The integer Random.Range excludes its upper bound, so index is always a valid position
        // in boxes.
        var index = Random.Range(0, Singleton<GameController>.GetInstance().boxes.Length);
        Scale = Random.Range(minScale,maxScale);
        var locked = Create();
        if (locked != null)
        {
            locked.transform.rotation = Quaternion.identity;
            locked.transform.position = position;
            locked.transform.localScale = prefab.transform.localScale;
            locked.gameObject.layer = GameManager.instance.lockedLayer;
            locked.transform.SetParent(rootTransform);
            // Collider size depends on the sprite index: 0 and 1 get 2×3, index 5 gets 3×5, and
            // any other index gets 3×3; for example, index 3 gives a 3×3 box. Cube later resizes
            // the collider to the sprite bounds.
            if (index <= 1)
            {
                locked.GetComponent<BoxCollider2D>().size = new Vector2(2f, 3f);
            }
            else if (index == 5)
            {
                locked.GetComponent<BoxCollider2D>().size = new Vector2(3f, 5f);
            }
            else
            {
                locked.GetComponent<BoxCollider2D>().size = new Vector2(3f, 3f);
            }
            locked.gameObject.GetComponent<SpriteRenderer>().sprite = Singleton<GameController>.GetInstance().boxes[index];
            SetLockedType(locked);
            }
        return locked;
    }
    public override void Recycle(Locked locked)
    {
        base.Recycle(locked);
    }
}

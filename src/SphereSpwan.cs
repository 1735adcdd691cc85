/*
 * Pool of ball-shaped Locked pieces. CreatLocked, a coroutine the caller starts, spawns one every
 * deplay seconds at a random x offset while the game is unpaused. Create gives each piece a random
 * scale, the locked layer and a random sprite from GameController's balls, then applies the Small
 * or Big override when those types are active.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class SphereSpwan : EzPool<Locked, SphereSpwan>
{
    public float deplay;
    public float minScale;
    public float maxScale;
    public float xMin;
    public float xMax;
    private float Scale;
    private float xChanged;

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
        // The index runs from 0 to balls.Length - 1, because the int Range excludes its upper
        // bound.
        var ballRandom = Random.Range(0, Singleton<GameController>.GetInstance().balls.Length);

        Scale = Random.Range(minScale, maxScale);
        var locked = Create();
        if (locked != null)
        {
            locked.transform.rotation = Quaternion.identity;
            locked.transform.position = position;
            locked.transform.localScale = prefab.transform.localScale * Scale;
            locked.gameObject.layer = GameManager.instance.lockedLayer;
            locked.transform.SetParent(rootTransform);
            locked.gameObject.GetComponent<SpriteRenderer>().sprite =
                Singleton<GameController>.GetInstance().balls[ballRandom];

            // Only the size types are applied here. Small or Big replaces the random scale
            // outright, so Big gives 0.8 whatever Scale was, and if both are active the later one
            // in the list wins.
            SetLockedType(locked);
        }

        return locked;
    }

    void SetLockedType(Locked locked)
    {
        foreach (var iter in GameManager.instance.lockedTypes)
        {
            switch (iter)
            {
                case LockedType.Small:
                    locked.transform.localScale = new Vector3(0.25f, 0.25f, 1);
                    break;
                case LockedType.Big:
                    locked.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                    break;

            }
        }
    }


    public override void Recycle(Locked locked)
    {
        base.Recycle(locked);
    }
}

/*
 * Pool for DanJuan objects. CreatLocked is a coroutine the caller must start; every deplay
 * seconds, while the game is unpaused, it spawns one at OnePosition or TwoPosition with even odds.
 * Create resets rotation, uses the prefab's scale, sets the locked layer and parents the object
 * under Parent.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class RotateBron : EzPool<DanJuan, RotateBron>
{
    public float deplay;
    public Transform Parent;
    public Vector2 OnePosition;
    public Vector2 TwoPosition;
    void Start()
    {

    }

    public IEnumerator CreatLocked()
    {
        while (true)
        {

            if (!Singleton<GameController>.GetInstance().pause)
            {
                // Random.Range(0, 2) with ints returns 0 or 1, so each position gets about half
                // the spawns.
                if (Random.Range(0, 2) >= 1f)
                {
                    Create(OnePosition);
                }
                else
                {
                    Create(TwoPosition);
                }


            }

            yield return new WaitForSeconds(deplay);
        }



    }

    public Locked Create(Vector3 position)
    {
        var locked = Create();
        if (locked != null)
        {
            locked.transform.rotation = Quaternion.identity;
            locked.transform.position = position;
            locked.transform.localScale = prefab.transform.localScale;
            locked.gameObject.layer = GameManager.instance.lockedLayer;
            locked.transform.SetParent(Parent);
        }

        return locked;
    }

    void Update()
    {

    }

    public override void Recycle(DanJuan locked)
    {
        base.Recycle(locked);
    }
}

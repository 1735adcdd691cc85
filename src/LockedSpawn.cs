/*
 * Spawns Locked pieces. When CanCreat is set, a loop places a new piece every deplay seconds at a
 * random x offset from the spawner, skipping turns while the game is paused. Create gives each
 * piece a random scale relative to the prefab and parents it under Parent.
 */
using UnityEngine;
using System.Collections;

public class LockedSpawn : EzSpawner<Locked, LockedSpawn>
{
    public float deplay;
    public float minScale;
    public float maxScale;
    public float xMin;
    public float xMax;
    public bool CanCreat;
    private float Scale;
    private float xChanged;

    public GameObject prefabs;
    public Transform Parent;

    void Start()
    {
        if (CanCreat)
        {
            StartCoroutine(CreatLocked());
        }
    }

    IEnumerator CreatLocked()
    {
        while (true)
        {
            if (!Singleton<GameController>.GetInstance().pause)
            {
                xChanged = Random.Range(xMin, xMax);
                Create(prefabs, transform.position.OffsetX(xChanged));
            }
            yield return new WaitForSeconds(deplay);
        }

    }

    public Locked Create( GameObject prefabs,Vector3 position)
    {
        Scale = Random.Range(minScale, maxScale);
        var locked = Create();
        locked.transform.rotation = Quaternion.identity;
        locked.transform.position = position;
        // The prefab's scale times a random factor from minScale to maxScale; for example, a
        // prefab at 1 with Scale 0.5 gives 0.5.
        locked.transform.localScale = prefab.transform.localScale * Scale;
        locked.transform.SetParent(Parent);
        return locked;
    }



    public override void Recycle(Locked locked)
    {
        base.Recycle(locked);
    }
}

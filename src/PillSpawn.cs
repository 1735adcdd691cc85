/*
 * Pool for Pill pickups. CreatLocked places one pill at a random x offset from the spawner unless
 * the game is paused; it places only one per call, so callers decide the timing.
 */
using UnityEngine;

public class PillSpawn : EzPool<Pill, PillSpawn>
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

    public void  CreatLocked()
    {
        if (!Singleton<GameController>.GetInstance().pause)
        {
            xChanged = Random.Range(xMin, xMax);
            Create(transform.position.OffsetX(xChanged));
        }
    }

    public Pill Create(Vector3 position)
    {
        var pill = Create();
        // Placement runs only when the base Create gives back an instance; otherwise null goes to
        // the caller.
        if (pill != null)
        {
            pill.transform.rotation = Quaternion.identity;
            pill.transform.position = position;
            pill.transform.localScale = prefab.transform.localScale;
            pill.transform.SetParent(rootTransform);
        }

        return pill;
    }

    void Update()
    {

    }
    public override void Recycle(Pill pill)
    {
        base.Recycle(pill);
    }
}

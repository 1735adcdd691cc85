/*
 * A Locked box whose collider is resized to its sprite's bounds a tenth of a second after Start
 * and after every re-enable. This way a sprite assigned after enabling, as CubeSpwan.Create does,
 * is the one measured, and it replaces the collider size the spawner set. Recycle returns the box
 * to the CubeSpwan pool.
 */
using UnityEngine;
using u3dxPluginsCore;
using Segment = MEC.Segment;

public class Cube : Locked
{
    public override void Start()
    {
        base.Start();
        EzTiming.CallDelayed(0.1f, () => {
            GetComponent<BoxCollider2D>().size = GetComponent<SpriteRenderer>().sprite.bounds.size;
        }, Segment.Update);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        EzTiming.CallDelayed(0.1f, () => {
            GetComponent<BoxCollider2D>().size = GetComponent<SpriteRenderer>().sprite.bounds.size;
        }, Segment.Update);
    }
    // Update is called once per frame
    public override void Update()
    {
        base.Update();
    }
    public override void Recycle() {
        Singleton<CubeSpwan>.GetInstance().Recycle(this);
        base.Recycle();
    }
}

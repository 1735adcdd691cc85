/*
 * A Locked item that, when the hand touches it, moves under the scene object named Rotate and
 * stops any TweenRotate on its original parent. Recycle destroys it instead of pooling it.
 */
using UnityEngine;
using u3dxPluginsCore;
using Segment = MEC.Segment;

public class DanJuan : Locked
{
    Transform rotateParent;
    Rigidbody2D rg2D;
    public TweenRotate tweenRotate;
    public override void Start()
    {
        base.Start();
        rg2D = GetComponent<Rigidbody2D>();
        rotateParent = GameObject.Find("Rotate").transform;
        // The parent is read only once, at Start, so the tween stopped later belongs to the first
        // parent, not to Rotate.
        if (transform.parent.GetComponent<TweenRotate>() != null)
        {
            tweenRotate = transform.parent.GetComponent<TweenRotate>();
        }
    }
    public override void Update()
    {
        base.Update();
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == GameManager.instance.handLayer)
        {
            transform.SetParent(rotateParent);
            if (tweenRotate != null)
            {
                tweenRotate.Stop();
            }
        }
    }
    public override void Recycle() {
        Destroy(gameObject);
        base.Recycle();
    }
}

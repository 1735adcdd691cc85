/*
 * A Locked obstacle with no behavior of its own. Recycle returns it to the BroderSpwan pool before
 * running the base cleanup.
 */
using UnityEngine;
using u3dxPluginsCore;

public class Broder : Locked
{
    public override void Start()
    {
        base.Start();
    }
    public override void Update()
    {
        base.Update();
        }
    public void OnCollisionEnter2D(Collision2D collision)
    {
        
    }
    public override void Recycle() {
        Singleton<BroderSpwan>.GetInstance().Recycle(this);
        base.Recycle();
    }
}

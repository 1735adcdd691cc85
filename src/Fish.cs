using DG.Tweening;
using UnityEngine;
using u3dxPluginsCore;

public class Fish : Locked
{
    Transform catmouth;
    ParticleSystem system;
    float angle;
    float time;

    public override void Start()
    {
        base.Start();
        catmouth = GameObject.Find("Cat").transform;
        system = GameObject.Find("collision").GetComponent<ParticleSystem>();
    }
    public override void Update()
    {
        base.Update();
        // dir points away from the cat, so subtracting it moves the fish toward the cat. Speed
        // grows each frame, from 0.08 at first to 0.16 after one second.
        Vector2 dir = (transform.position - catmouth.position).normalized;
        transform.up = dir;
        time += Time.deltaTime;
        rb2D.MovePosition(transform.position.ToV2() - 0.08f * dir * (1 + time));
    }
    public void OnCollisionStay2D(Collision2D collision)
    {        
        // Any contact other than the hand scores and plays the burst. Every contact, including the
        // hand, destroys the fish; Destroy waits for the frame's end, so later contacts in that
        // frame find the fish disabled and do nothing.
        if (!enabled) return;
        if (collision.gameObject.layer != GameManager.instance.handLayer)
        {
            system.transform.position = transform.position.ToV2();
            system.Play();
            Singleton<GameController>.GetInstance().ScoreAdd(transform.position);
        }
        Recycle();
    }
    public override void Recycle() {
        time = 0;
        enabled = false;
        Destroy(this.gameObject);
        base.Recycle();
    }
}

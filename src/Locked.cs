/*
 * A falling piece in play. On Start it takes gravity and a physics material from GameController,
 * then applies each LockedType active in GameManager, which can set its scale, bounce, gravity, a
 * delayed speed-up, shaking or constant spinning. Each frame it recycles itself when it drops
 * below the recycle point, moves past x = ±5 or the game is paused, and it keeps shaking if that
 * was set. Touching the cat recycles it and reports to GameController. Resting on border-layer
 * objects turns it into border too, and this counts toward the stack while CanStaked holds.
 */
using System;
using UnityEngine;

public class Locked : MonoBehaviour
{
    /// <summary>
    /// The layer the piece had at Start, written back before recycling so a reused piece does not
    /// keep the border layer it picked up.
    /// </summary>
    private int layerNum;
    public Rigidbody2D rb2D;
    private bool isShake;
    private bool isRotation;
    private EzTiming.Job rotating;
    private TweenRotate tweenRotate;
    /// <summary>
    /// Shake's direction, +10 or -10, flipped when the tilt passes its limits.
    /// </summary>
    private float target = 10;

    public virtual void Start()
    {
        layerNum = gameObject.layer;
        rb2D = GetComponent<Rigidbody2D>();
        if (rb2D != null)
        {
            // Defaults for every piece; SetLockedType may override both right after.
            rb2D.gravityScale = Singleton<GameController>.GetInstance().gravityScale;
            rb2D.sharedMaterial = Singleton<GameController>.instance.pm2d[2];
        }
        SetLockedType();
        tweenRotate=GetComponent<TweenRotate>();
    }

    public virtual void OnEnable()
    {
        // A pooled piece turns again when reused, because Start runs only once per instance.
        if (isRotation)
        {
            Rotation();
        }
    }

    void SetLockedType()
    {
        // Types apply in list order, so the later one wins when two set the same value; for
        // example, Normal then Smooth leaves the Smooth material.
        foreach (var iter in GameManager.instance.lockedTypes)
        {
            switch (iter)
            {
                case LockedType.Normal:
                    isShake = false;
                    rb2D.sharedMaterial = null;
                    break;
                case LockedType.Elastic:
                    isShake = false;
                    // The bounciness is written to the shared pm2d[0] material, so it changes for
                    // every piece using that material; HightElastic writes 0.9 to the same one.
                    Singleton<GameController>.instance.pm2d[0].bounciness = 0.6f;
                    rb2D.sharedMaterial = Singleton<GameController>.instance.pm2d[0];
                    break;
                case LockedType.Shake:
                    isShake = true;
                    rb2D.sharedMaterial = null;
                    break;
                case LockedType.Small:
                    transform.localScale = new Vector3(0.25f, 0.25f, 1);
                    break;
                case LockedType.Big:
                    transform.localScale = new Vector3(0.8f, 0.8f, 1);
                    break;
                case LockedType.Smooth:
                    rb2D.sharedMaterial = Singleton<GameController>.instance.pm2d[1];
                    break;
                case LockedType.HightGravity:
                    rb2D.gravityScale = 3;
                    break;
                case LockedType.LowGravity:
                    rb2D.gravityScale = 0.3f;
                    break;
                case LockedType.HightElastic:
                    isShake = false;
                    Singleton<GameController>.instance.pm2d[0].bounciness = 0.9f;
                    rb2D.sharedMaterial = Singleton<GameController>.instance.pm2d[0];
                    break;
                case LockedType.Speed:
                    Speed();
                    break;

                case LockedType.Rotation:
                    Rotation();
                    break;
            }
        }
    }


    void Rotation()
    {
        // Turns 10 degrees about every 0.01 s until the piece is recycled.
        isRotation = true;
        rotating = EzTiming.CallForever(0.01f, () => transform.Rotate(new Vector3(0, 0, 10f)));
    }

    void Speed()
    {
        // After a random 0.5 to 3.5 s, gravity jumps to 3.
        EzTiming.CallDelayed(UnityEngine.Random.Range(0.5f, 3.5f),()=>rb2D.gravityScale = 3);
    }
    public virtual void Update()
    {
        // Falling below the recycle marker or moving more than 5 units from x = 0 both restore the
        // start layer before recycling.
        if (transform.position.y < Singleton<GameController>.GetInstance().Recycle.position.y)
        {
            gameObject.layer = layerNum;
            Recycle();
        }

        if (transform.position.x > 5 || transform.position.x < -5)
        {
            gameObject.layer = layerNum;
            Recycle();
        }

        // While the game is paused, the piece recycles on every frame.
        if (Singleton<GameController>.GetInstance().pause)
        {
            Recycle();
        }
        if (isShake)
        {
            Shake();
        }
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == GameManager.instance.catLayer)
        {
            Recycle();
            Singleton<GameController>.GetInstance().TriggerLocker(gameObject);
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        // A piece on the bouncy layer turns whatever it rests on into border, except other bouncy
        // pieces and the hand.
        if (gameObject.layer == GameManager.instance.BouncyLayer &&
            collision.gameObject.layer != GameManager.instance.BouncyLayer &&
            collision.gameObject.layer != GameManager.instance.handLayer)
        {
            collision.gameObject.layer = GameManager.instance.borderLayer;
        }
        // Resting on border makes this piece border as well, so the stack grows upward; each such
        // change adds to stackedNum and shakes the Stacking object while CanStaked is true.
        if (collision.gameObject.layer == GameManager.instance.borderLayer &&
            gameObject.layer != GameManager.instance.borderLayer && gameObject.layer != GameManager.instance.BouncyLayer)
        {
            if (Singleton<GameController>.GetInstance().CanStaked)
            {
                Singleton<GameController>.GetInstance().stackedNum++;
                Singleton<GameController>.GetInstance().stacking.GetComponent<Stacking>().Shaked();
            }
            gameObject.layer = GameManager.instance.borderLayer;
        }

    }
    private void OnCollisionExit2D(Collision2D collision)
    {
    }

    public virtual void Recycle()
    {
        // Stops the spin job.
        EzTiming.Kill(rotating);
        // Of the rest, only pieces with a TweenRotate have anything to undo here; their gravity
        // goes back to 0.8.
        TweenRotate tweenRotate= GetComponent<TweenRotate>();
        if (tweenRotate != null)
        {
            tweenRotate.Stop();
            rb2D.gravityScale = 0.8f;
        }
    }

    void Shake()
    {
        // Lerp with t = deltaTime gives about target*dt, so at 60 fps it turns roughly
        // 10*(1/60)*10 ≈ 1.7 degrees per frame.
        float changerot = Mathf.Lerp(0, target, Time.deltaTime);
       transform.Rotate(0, 0, changerot * 10);

        // Euler z runs from 0 to 360, so a left tilt reads near 360. Between 10 and 300 the target
        // turns negative, and between 300 and 350 it turns positive, keeping the swing near ±10
        // degrees.
        if (transform.rotation.eulerAngles.z >= 10f )
        {
            if (transform.rotation.eulerAngles.z <= 300f)
            {
                target = -10;
            }
        }

        if (transform.rotation.eulerAngles.z <= 350 )
        {
            if (transform.rotation.eulerAngles.z >= 300f)
            {
                target = 10;
            }
        }
    }
}

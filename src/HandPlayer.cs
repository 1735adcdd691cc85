/*
 * Drives the player's hand. While the game runs, the hand follows horizontal mouse drags along a
 * downward curve, and its collisions score points, collect coins, count distinct foods and move
 * touched objects to the bouncy layer. Ending a contact can schedule a stack through
 * GameController, and CreateMoreHandle shows twelve extra hand copies for a few seconds. When the
 * game is paused, the hand returns to its last position and deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using u3dxPluginsCore;
using Segment = MEC.Segment;

public class HandPlayer : MonoBehaviour
{
    Rigidbody2D rb2D;
    /// <summary>
    /// Multiplier applied to an object's velocity when it leaves the hand; 0.5 halves it.
    /// </summary>
    public float index = 0.5f;
    public ParticleSystem particle;
    public GameObject handles;
    public SpriteRenderer handSprite;
    private Vector3 mousepos;

    Vector3 lastPos;
    float mouseMoveVelocity;
    Vector2 posMove;
    Vector3 direction;
    bool ismove;
    /// <summary>
    /// Sprite names of objects already hit, so each food kind raises CurrentFoodNum only once.
    /// </summary>
    HashSet<string> foods = new HashSet<string>();

    // Start is called before the first frame update
    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
        particle.Stop();
        Init();
    }
    /// <summary>
    /// 加载手的皮肤
    /// </summary>
    void Init() {
        var skinId = GameManager.instance.CurrentHandleSkin;
        handSprite.sprite = GameManager.instance.handles[skinId].GetComponent<SpriteRenderer>().sprite;
        // Assumes handles has at least twelve children. Each copy uses the same skin sprite as the
        // main hand.
        for(var i = 0; i < 12; i++)
        {
            handles.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = GameManager.instance.handles[skinId].GetComponent<SpriteRenderer>().sprite;
        }

    }
    void FixedUpdate()
    {
        if (!Singleton<GameController>.GetInstance().pause)
        {
            HandMove();
            lastPos = transform.position;
        }
        else
        {
            
            // While paused, the hand is moved back to its last unpaused position and deactivated,
            // so FixedUpdate stops running until something reactivates it.
            rb2D.MovePosition(lastPos);
            gameObject.SetActive(false);
        }
    }
    void HandMove()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        else if (Input.GetMouseButton(0))
        {
            var newpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The direction is the world-space drag since the previous physics step. It is not
            // cleared on release, so the hand keeps moving by the last delta until the clamp stops
            // it.
            direction = newpos - mousepos;

            mousepos = newpos;
        }
        // Limits x to [-2.5, 2.5], so no drag can push the hand past either edge.
        var clampx = Mathf.Clamp(transform.position.x + direction.x, -2.5f, 2.5f);
        mouseMoveVelocity = (transform.position.x - clampx) / (Time.fixedDeltaTime);
        // Keeps the hand on the curve y = -0.5 - x²/9: it sits at y = -0.5 in the centre and dips
        // to about -1.19 at x = ±2.5.
        float newY = -1f - Mathf.Pow(clampx, 2) / 9 + 0.5f;
        rb2D.MovePosition(new Vector2(clampx, newY));
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Only objects that are not yet on the bouncy layer and are not tagged Coin or Pill score,
        // play the hit particles toward the contact, and count toward challenge and food totals.
        if(collision.gameObject.layer != GameManager.instance.BouncyLayer && !collision.gameObject.tag.Equals("Coin") && !collision.gameObject.tag.Equals("Pill"))
        {
            posMove = (-(transform.position - collision.transform.position).normalized);
            // The particle rotation uses the angle between the contact direction and left; for
            // example, an object straight above the hand gives 90 degrees.
            var angle = Vector2.Angle(posMove, Vector2.left);
            particle.transform.position = (transform.position.ToV2() + posMove * 0.5f);
            particle.transform.rotation = Quaternion.Euler(new Vector3(angle, 90, 90));
            particle.Play();
            Singleton<GameController>.GetInstance().ScoreAdd(transform.position);
            Singleton<GameController>.instance.CheckChallSuccess();
            var name = collision.gameObject.GetComponent<SpriteRenderer>().sprite.name;
            if (!foods.Contains(name))
            {
                foods.Add(name);
                Singleton<GameController>.instance.CurrentFoodNum++;
            }
        }
        // After its first contact the object moves to the bouncy layer, so later contacts with it
        // no longer score.
        collision.gameObject.layer = GameManager.instance.BouncyLayer;
        if(collision.gameObject.tag.Equals("Coin"))
        {
            // The sparkle is created before the coin is recycled and is returned to its pool 0.3
            // seconds later.
            var bling = Singleton<BlingSpawn>.instance.Create(collision.gameObject.transform.position);
            collision.gameObject.GetComponent<Coin>().Recycle();
            EzTiming.CallDelayed(0.3f, () => {
                bling.GetComponent<Bling>().Recycle();
            }, Segment.Update);
            GameManager.instance.GainCoins(1,string.Empty);
            Singleton<GameController>.instance.CurrentGameCoin++;
            GameManager.instance.PlaySound("coin", 1f);
        }
    }
    void OnCollisionStay2D(Collision2D collision)
    {
        // CanStaked is set true during any contact and cleared as soon as any contact ends.
        Singleton<GameController>.GetInstance().CanStaked = true;
        if (collision.gameObject.layer != GameManager.instance.BouncyLayer)
        {
            collision.gameObject.layer = GameManager.instance.BouncyLayer;
        }
    }
    void OnCollisionExit2D(Collision2D collision)
    {
        Singleton<GameController>.GetInstance().CanStaked = false;
        // ismove keeps more than one Stack call from being scheduled while one is pending; Stack
        // clears it after the 0.3-second delay.
        if(Singleton<GameController>.GetInstance().stacking.gameObject.activeSelf && ismove == false)
        {
            Invoke("Stack", 0.3f);
            ismove = true;
        }
        var rg2d = collision.gameObject.GetComponent<Rigidbody2D>();
        // Requires the departing object to have a Rigidbody2D.
        rg2d.velocity *= index;
    }
    public void Stack()
    {
        ismove = false;
        Singleton<GameController>.GetInstance().Stack();
    }
    public void CreateMoreHandle() {
        handles.SetActive(true);
        StartCoroutine(MoreHandle());
        // The copies start fading after three seconds. At five seconds the fades stop, colors
        // reset to white, and every copy and the container are hidden, so the next call starts
        // clean.
        EzTiming.CallDelayed(3f, () => {
            for (var i = 0; i < 12; i++)
            {
                handles.transform.GetChild(i).GetComponent<TweenFade>().Play();
            }
        }, Segment.Update);
        EzTiming.CallDelayed(5, () => {
            for (var i = 0; i < 12; i++)
            {
                var tf = handles.transform.GetChild(i).GetComponent<TweenFade>();
                tf.Stop();
                var spr = handles.transform.GetChild(i).GetComponent<SpriteRenderer>();
                spr.color = Color.white;
                handles.transform.GetChild(i).gameObject.SetActive(false);
                handles.SetActive(false);
            }
        }, Segment.Update);
    }
    /// <summary>
    /// Shows the copies in pairs, child i and child i+6, every 0.06 seconds, so all twelve are
    /// visible after six steps.
    /// </summary>
    IEnumerator MoreHandle() {
        for (int i = 0; i < 6; i++)
        {
            handles.transform.GetChild(i).gameObject.SetActive(true);
            handles.transform.GetChild(i + 6).gameObject.SetActive(true);
            yield return new WaitForSeconds(0.06f);
        }
    }
}

/*
 * A pickup: when the cat touches it, it returns to PillSpawn, makes the hand create more handles
 * and plays the pill sound.
 */
using UnityEngine;

public class Pill : MonoBehaviour
{

    void Start()
    {

    }

    public void Update()
    {

    }


    public void Recycle()
    {
        Singleton<PillSpawn>.GetInstance().Recycle(this);
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == GameManager.instance.catLayer)
        {
            Recycle();
            Singleton<GameController>.instance.hand.CreateMoreHandle();
            GameManager.instance.PlaySound("pill", 1);
        }
    }
}

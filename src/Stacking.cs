/*
 * Shaked plays a single iTween scale shake with the set amount and time; Locked calls it when a
 * piece joins the stack.
 */
using UnityEngine;

public class Stacking : MonoBehaviour
{
    public Vector3 amount;
    public float time;

    void Start()
    {

    }

    void Update()
    {

    }


    public void Shaked()
    {
        iTween.ShakeScale(gameObject, iTween.Hash("amount", amount, "time", time,"looptype",iTween.LoopType.none));
    }
}

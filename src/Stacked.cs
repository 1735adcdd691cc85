/*
 * OnStacked fades this object to alpha 0 over one second through iTween. Stack, named as the
 * oncomplete callback, then tells GameController the stack happened.
 */
using UnityEngine;
using System.Collections;

public class Stacked : MonoBehaviour
{

    void Start()
    {

    }

    public void OnStacked()
    {
        iTween.FadeTo(gameObject,
            iTween.Hash("alpha", 0, "time", 1, "oncomplete", "Stack"));
    }
    public void Stack()
    {
        Singleton<GameController>.GetInstance().Stacked();
    }

    void Update()
    {

    }
}

/*
 * Moves the object up in local space at speed units per second and jumps it back to StartPostion
 * once its y passes LastPosition.y, over and over.
 */
using UnityEngine;

public class PawMove : MonoBehaviour {

    public float speed;
    public Vector2 StartPostion;
    public Vector2 LastPosition;

	void Start () {
	
	}

	void Update () {
	    transform.localPosition+=Vector3.up*Time.deltaTime*speed;
        if (transform.localPosition.y>LastPosition.y)
        {
            transform.localPosition = StartPostion.ToV3();
        }

	}
}

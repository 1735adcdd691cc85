using UnityEngine;

/// <summary>
/// Has no behaviour.
/// </summary>
public class SocreText : MonoBehaviour
{

    void Start()
    {

    }
    void Update()
    {

    }
}

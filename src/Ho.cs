using UnityEngine;

/// <summary>
/// Carries no state or logic; attaching it adds only an empty component.
/// </summary>
public class Ho : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

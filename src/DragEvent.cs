using UnityEngine;

public class DragEvent : MonoBehaviour
{
    public string targetScene;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Stops any playing sound before switching to targetScene.
    /// </summary>
    public void OnDragExit()
    {
        GameManager.instance.StopPlaySound();
        GameManager.instance.LoadScene(targetScene, true);
    }
}

using UnityEngine;

public class Bling : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Hands this instance back to the BlingSpawn pool instead of destroying it.
    /// </summary>
    public void Recycle() {
        Singleton<BlingSpawn>.GetInstance().Recycle(this);
    }
}

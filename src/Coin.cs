using UnityEngine;
using u3dxPluginsCore;

public class Coin : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }
    // Update is called once per frame
    public void Update()
    {
    }
    public  void OnCollisionEnter2D(Collision2D collision)
    {
        
    }
    /// <summary>
    /// Hands the coin back to the CoinSpawn pool instead of destroying it.
    /// </summary>
    public  void Recycle()
    {
        Singleton<CoinSpawn>.GetInstance().Recycle(this);
    }
}

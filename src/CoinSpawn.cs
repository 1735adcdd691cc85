/*
 * Pool for coins. CreatLocked drops the requested number of coins at random horizontal offsets
 * from the spawner, and Recycle re-enables a coin's sprite so a reused coin is visible again.
 */
using UnityEngine;

public class CoinSpawn : EzPool<Coin, CoinSpawn>
{
    public float deplay;
    public float minScale;
    public float maxScale;
    public float xMin;
    public float xMax;
    private float Scale;
    private float xChanged;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void CreatLocked(int num)
    {
        for(var i = 0; i < num; i++)
        {
            // Each coin gets its own offset within [xMin, xMax]. A num of zero or less creates
            // nothing.
            xChanged = Random.Range(xMin, xMax);
            Create(transform.position.OffsetX(xChanged));
        }
    }

    public Coin Create(Vector3 position)
    {
        var locked = Create();
        if (locked!=null)
        {
            locked.transform.rotation = Quaternion.identity;
            locked.transform.position = position;
            // Scale, rotation, layer and parent are reset because pooled coins keep their previous
            // transform.
            locked.transform.localScale = prefab.transform.localScale;
            locked.gameObject.layer = GameManager.instance.lockedLayer;
            locked.transform.SetParent(rootTransform);
        }
        return locked;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    public override void Recycle(Coin coin)
    {
        base.Recycle(coin);
        coin.gameObject.GetComponent<SpriteRenderer>().enabled = true;
    }
}

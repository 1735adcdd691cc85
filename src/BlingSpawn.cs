/*
 * Pool for the short coin-pickup sparkle, placing each pooled item at a given point.
 */
using UnityEngine;

public class BlingSpawn : EzPool<Bling, BlingSpawn>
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

    /// <summary>
    /// Resets rotation, scale from the prefab, layer and parent on every reused item, since a
    /// pooled object keeps whatever state it had when recycled. A null from the pool is returned
    /// unchanged.
    /// </summary>
    public Bling Create(Vector3 position)
    {
        var bling = Create();
        if (bling != null)
        {
            bling.transform.rotation = Quaternion.identity;
            bling.transform.position = position;
            bling.transform.localScale = prefab.transform.localScale;
            bling.gameObject.layer = GameManager.instance.lockedLayer;
            bling.transform.SetParent(rootTransform);
        }
        return bling;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    public override void Recycle(Bling bling)
    {
        base.Recycle(bling);
    }
}

/*
 * Pool that, while its CreatLocked coroutine runs, spawns a Locked at the spawner's own position
 * every deplay seconds unless the game is paused. Each instance is reset to prefab defaults and
 * then sized by the game's locked types.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BroderSpwan : EzPool<Locked, BroderSpwan>
{
    public float deplay;
    private float Scale;

    // Start is called before the first frame update
    void Start()
    {
    }
    /// <summary>
    /// Loops forever, so it runs until the caller stops the coroutine or the object is disabled. A
    /// paused tick still waits deplay seconds before checking again.
    /// </summary>
    public IEnumerator CreatLocked()
    {
        while (true)
        {
            if (!Singleton<GameController>.GetInstance().pause)
            { 
                Create(transform.position);
            }
            yield return new WaitForSeconds(deplay);
        }
    }
    private void SetLockedType(Locked locked)
    {
        // Each listed type overwrites the scale in turn, so the last Small or Big in the list
        // decides it. With neither in the list, the prefab scale set in Create stays.
        foreach (var item in GameManager.instance.lockedTypes)
        {
            switch (item)
            {
                case LockedType.Small:
                    locked.transform.localScale = new Vector3(0.25f, 0.25f, 1f);
                    break;
                case LockedType.Big:
                    locked.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                    break;
            }
        }
    }

    public Locked Create(Vector3 position)
    {
        var locked = Create();
        if (locked != null) {
            locked.transform.rotation = Quaternion.identity;
            locked.transform.position = position;
            locked.transform.localScale = prefab.transform.localScale;
            locked.gameObject.layer = GameManager.instance.lockedLayer;
            locked.transform.SetParent(rootTransform);
            SetLockedType(locked);
            }
        return locked;
    }
    public override void Recycle(Locked locked)
    {
        base.Recycle(locked);
    }
}

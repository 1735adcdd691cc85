/*
 * Sizes the handle list from GameManager.handles. After 0.1 s it collects the spawned HandleItem
 * rows and scrolls to the current handle skin. Until then handles is null, so ChangeValue and
 * ResetValue do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HandleShop : MonoBehaviour
{
    public ScrollList scrollList;
    HandleItem[] handles;

    void Start()
    {
        scrollList.itemCount = GameManager.instance.handles.Length;
        EzTiming.CallDelayed(0.1f, () =>
        {
            handles = new HandleItem[scrollList.transform.childCount];
            for (int i = 0; i < scrollList.transform.childCount; i++)
            {
                handles[i] = scrollList.transform.GetChild(i).GetComponent<HandleItem>();
            }
            scrollList.Scroll(GameManager.instance.CurrentHandleSkin, 0);
        });
    }
    void Update()
    {
    }

    public void ChangeValue()
    {
        if (handles != null)
        {
            for (int i = 0; i < handles.Length; i++)
            {
                // This refreshes every row so that only the new current skin shows "Useing".
                handles[i].ChangeItem();
            }
        }
    }

    public void ResetValue()
    {
        if (handles != null)
        {
            ResetTryOn();
        }
    }

    void ResetTryOn()
    {
        // This undoes any try-on preview by showing the owned current handle again.
        HomeController.instance.Handle.sprite = GameManager.instance.handles[GameManager.instance.CurrentHandleSkin].GetComponent<SpriteRenderer>().sprite;
    }
}

/*
 * Sizes the skin list from GameManager.skins. After 0.1 s it collects the SkinItem rows and
 * scrolls to a starting row. ChangeValue refreshes all rows, and ResetValue restores the home cat
 * to the owned skin. Both do nothing before the rows are collected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SkinShop : MonoBehaviour
{
    public ScrollList scrollList;
    SkinItem[] skins;

    void Start()
    {
        scrollList.itemCount = GameManager.instance.skins.Length;
        EzTiming.CallDelayed(0.1f, () =>
        {
            skins = new SkinItem[scrollList.transform.childCount];
            for (int i = 0; i < scrollList.transform.childCount; i++)
            {
                skins[i] = scrollList.transform.GetChild(i).GetComponent<SkinItem>();
            }
            if (GameManager.instance.IsFirstShop())
            {
                // On a first shop visit the list opens on skin 1 instead of the current one.
                // ShopPanel opens the skin tab in the same case.
                scrollList.Scroll(1, 0);
            }
            else {
                scrollList.Scroll(GameManager.instance.CurrentSkin, 0);
            }
        }
        );
    }
    void Update()
    {
    }
    public void ChangeValue() {
        if (skins != null) {
            for (int i = 0; i < skins.Length; i++)
            {
                skins[i].ChangeItem();
            }
        }
    }

    public void ResetValue() {
        if (skins != null) {
            ResetTryOn();
        }
    }

    void ResetTryOn() {
        // This uses the same +1 offset as SkinItem.TryOn.
        HomeController.instance.catAnima.ChangeCat(GameManager.instance.CurrentSkin + 1);
    }
}

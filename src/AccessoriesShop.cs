/*
 * Runs the accessory shop list. It sizes the scroll list to the accessory count, then gathers the
 * cells and scrolls to the equipped skin. ChangeValue refreshes every cell, and ResetValue puts
 * the equipped hat back on the home cat after previews.
 */
using UnityEngine;

public class AccessoriesShop : MonoBehaviour {
    public ScrollList scrollList;
    private AccessoriesItem[] hats;
	void Start () {

        scrollList.itemCount = GameManager.instance.accessoriess.Length;
        // Cells are collected after 0.1 s; until then hats is null, so ChangeValue and ResetValue
        // do nothing.
        EzTiming.CallDelayed(0.1f,()=> {
            hats = new AccessoriesItem[scrollList.transform.childCount];
            for (int i = 0; i < scrollList.transform.childCount; i++)
            {
                hats[i] = scrollList.transform.GetChild(i).GetComponent<AccessoriesItem>();
            }
            scrollList.Scroll(GameManager.instance.CurrentAccessoriesSkin, 0);
        });
       
	}
	
	
	void Update () {
	
	}

    public void ChangeValue()
    {
        if (hats != null)
        {
            for (int i = 0; i < hats.Length; i++)
            {
                hats[i].ChangeItem();
            }
        }
    }
    public void ResetValue()
    {
        if (hats != null)
        {
            ResetTryOn();
        }
    }
    void ResetTryOn()
    {
        
            Singleton<HomeController>.instance.catAnima.ChangeHat(GameManager.instance.CurrentAccessoriesSkin + 1);
    }
}

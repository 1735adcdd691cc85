/*
 * One cell in the accessory shop list: it shows the accessory's sprite and price, and sets its
 * buttons and highlight from ownership, the equipped skin and the list's selected index. Start
 * finds its child objects by name and calls ChangeItem after a short delay, and every state change
 * ends in ChangeItem too. Using an item sets the equipped skin and asks the AccessoriesShop to
 * refresh all cells. Buying either pays through GameManager or opens the unlock panel. The
 * selected cell previews its hat on the home cat through TryOn.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AccessoriesItem : ScrollListItem
{
     public Image image;
    private GameObject tryOn;
    private GameObject use;
    private GameObject useing;
    private GameObject price;
    private Text priceNum;
    public ScrollList scrollList;
    private Image bgImage;

    /// <summary>
    /// Cleared in Start for any price other than 0 and 800; such items go to the unlock panel in
    /// BuyItem instead of a coin purchase.
    /// </summary>
    bool isCanBuy = true;

     void Start () {

        image.sprite =GameManager.instance.accessoriess[index].GetComponent<SpriteRenderer>().sprite;
        tryOn = transform.Find("TryOn").gameObject;
        use = transform.Find("Use").gameObject;
        useing = transform.Find("Useing").gameObject;
        price = transform.Find("Price").gameObject;
        priceNum = price.transform.Find("Text").GetComponent<Text>();
        bgImage = GetComponent<Image>();
        bgImage.enabled = false;
        var pri= GameManager.instance.accessoriesSkins[index].Price;
        priceNum.text = pri.ToString();

        // These items show the unlock label in a smaller font in place of the price number.
        if (pri!=0&&pri!=800)
        {
            priceNum.fontSize = 22;
            priceNum.text = "解锁";
            isCanBuy = false;
        }
        // ChangeItem first runs after 0.15 s; until then the check below gives the selected cell
        // its highlight.
        EzTiming.CallDelayed(0.15f, () => ChangeItem());
         if (scrollList.currentIndex == index)
         {
             bgImage.enabled = true;
         }
	}
	
	
	void Update () {
	
	}

    public void UseItem() {

        GameManager.instance.CurrentAccessoriesSkin = index;
        // Climbs three parents to reach the AccessoriesShop, which calls ChangeItem on every cell
        // so the one equipped before loses its in-use mark; this relies on that exact hierarchy
        // depth.
        transform.parent.parent.parent.GetComponent<AccessoriesShop>().ChangeValue();
        ChangeItem();

    }
    public void BuyItem() {

        if (isCanBuy)
        {
            // When BuyAccessoriesSkin returns false, a toast appears and the cell stays as it was.
            if (!GameManager.instance.BuyAccessoriesSkin(index))
            {
                Toast.Show("钱不够！去抽奖试试手气吧！");
                return;
            }
            ChangeItem();
            shopPanel.BuySuccess();
        }
        else
        {
         var  panel= (UnLockSkinPanel)Panel.Open("UnLockSkinPanel");
         
            panel.Init(index,1);

        }
    }

    /// <summary>
    /// Sets which of Use, Useing, Price and TryOn are shown and whether the background highlight is
    /// on. Owned and equipped shows the in-use mark; owned but not equipped shows Use and TryOn
    /// only when selected; not owned shows the price, plus TryOn when selected. For example, an
    /// owned, unequipped item at currentIndex shows Use and TryOn and previews its hat.
    /// </summary>
    public void ChangeItem() {

        tryOn.SetActive(false);
        if (GameManager.instance.HasAccessoriesSkin(index))
        {

            use.SetActive(false);
            useing.SetActive(false);
            price.SetActive(false);
            tryOn.SetActive(false);
            bgImage.enabled = false;
            if (GameManager.instance.CurrentAccessoriesSkin == index)
            {
                use.SetActive(false);
                useing.SetActive(true);
                price.SetActive(false);
                tryOn.SetActive(false);
                bgImage.enabled = false;
                if (scrollList.currentIndex == index)
                {
                    bgImage.enabled = true;
                    TryOn();
                }
            }
            else
            {
                if (scrollList.currentIndex == index)
                {

                    use.SetActive(true);
                    useing.SetActive(false);
                    price.SetActive(false);
                    tryOn.SetActive(true);
                    TryOn();
                }
                else {
                    bgImage.enabled = false;
                    tryOn.SetActive(false);
                }
            }
        }
        else {

            use.SetActive(false);
            useing.SetActive(false);
            price.SetActive(true);
            tryOn.SetActive(false);
            bgImage.enabled = false;
            if (scrollList.currentIndex == index)
            {
                tryOn.SetActive(true);
                TryOn();
            }
            else {
                bgImage.enabled = false;
                tryOn.SetActive(false);
            }
        }
        // Whatever branch ran above, the selected cell ends with its highlight on.
        if (scrollList.currentIndex == index)
        {
            bgImage.enabled = true;
        }
    }



    void TryOn() {

        // Hats are numbered from index plus one, the same offset AccessoriesShop uses when it
        // restores the equipped hat.
        Singleton<HomeController>.instance.catAnima.ChangeHat(index + 1);
    }

}

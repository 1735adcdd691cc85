/*
 * A shop row for one handle skin. Start fills in the sprite, child references and price label,
 * then calls ChangeItem after 0.15 s. ChangeItem sets which of the Use, Useing, Price and TryOn
 * children are visible from three things: whether the skin is owned, whether it is the current
 * skin, and whether it is the list's selected row. The selected row also previews its sprite on
 * HomeController. UseItem and BuyItem change GameManager state, and UseItem then refreshes every
 * row through the parent HandleShop.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HandleItem : ScrollListItem
{
    public Image image;
    GameObject tryOn;
    GameObject use;
    GameObject useing;
    GameObject price;
    Text priceNum;
    public ScrollList scrollList;
    Image bgImage;
    bool isCanBuy = true; //是否可以购买

    void Start()
    {
        image.sprite = GameManager.instance.handles[index].GetComponent<SpriteRenderer>().sprite;
        tryOn = transform.Find("TryOn").gameObject;
        use = transform.Find("Use").gameObject;
        useing = transform.Find("Useing").gameObject;
        price = transform.Find("Price").gameObject;
        priceNum = price.transform.Find("Text").GetComponent<Text>();
        tryOn.SetActive(false);
        bgImage = GetComponent<Image>();
        bgImage.enabled = false;
        int costCoins = GameManager.instance.playerHandleSkins[index].Price;
        priceNum.text = costCoins.ToString();
        // Only prices 0 and 300 can be bought with coins. Any other value is treated as an unlock
        // goal. For example, 10 shows "解锁", and BuyItem then opens UnLockSkinPanel type 2, where
        // 10 means ten endless-mode games.
        if (costCoins != 0 && costCoins != 300)
        {
            priceNum.fontSize = 22;
            priceNum.text = "解锁";
            isCanBuy = false;
        }
        //等待到列表创建成功再开始判断
        EzTiming.CallDelayed(0.15f, () =>
        {
            ChangeItem();
        });
        // This highlight shows straight away. The delayed ChangeItem recomputes it later.
        if (scrollList.currentIndex == index)
        {
            bgImage.enabled = true;
        }
    }
    void Update()
    {
    }

    public void UseItem()
    {
        Debug.LogError("UseItemUseItemUseItem");
        GameManager.instance.CurrentHandleSkin = index;
        // HandleShop must be exactly three parents up. Its ChangeValue refreshes every row, so the
        // row that used to show "Useing" switches back.
        transform.parent.parent.parent.GetComponent<HandleShop>().ChangeValue();
        ChangeItem();
    }

    public void BuyItem()
    {
        //判断是否可以购买
        if (isCanBuy)
        {
            bool isSuccess = GameManager.instance.BuyHandleSkin(index);
            // If the purchase fails, a not-enough-coins toast is shown and the row stays
            // unchanged.
            if (!isSuccess)
            { //购买失败
                Toast.Show("钱不够！去抽奖试试手气吧！");
                return;
            }
            ChangeItem();
            shopPanel.BuySuccess();
        }
        else
        {
            UnLockSkinPanel panel = (UnLockSkinPanel)Panel.Open("UnLockSkinPanel");
            panel.Init(index, 2);
        }
    }

    //改变品牌信息
    public void ChangeItem()
    {
        // Every branch first hides the buttons, then shows only what its case needs. The
        // background highlight is settled at the end.
        tryOn.SetActive(false);
        //是否已经拥有
        if (GameManager.instance.HasHandleSkin(index))
        {
            use.SetActive(false);
            useing.SetActive(false);
            price.SetActive(false);
            tryOn.SetActive(false);
            bgImage.enabled = false;

            //已经拥有且是当前的皮肤
            if (GameManager.instance.CurrentHandleSkin == index)
            {
                use.SetActive(false);
                useing.SetActive(true);
                price.SetActive(false);
                tryOn.SetActive(false);
                bgImage.enabled = false;
                // Owned and current: only Useing shows. The preview runs only for the selected
                // row.
                if (scrollList.currentIndex == index)
                {
                    bgImage.enabled = true;
                    TryOn();
                }
            }
            else if (scrollList.currentIndex == index)
            {
                //已经拥有且正在便利
                use.SetActive(true);
                useing.SetActive(false);
                price.SetActive(false);
                tryOn.SetActive(true);
                TryOn();
            }
            else
            {
                bgImage.enabled = false;
                tryOn.SetActive(false);
            }
        }
        else
        {
            use.SetActive(false);
            useing.SetActive(false);
            price.SetActive(true);
            tryOn.SetActive(false);
            bgImage.enabled = false;
            //还未拥有
            if (scrollList.currentIndex == index)
            {
                tryOn.SetActive(true);
                TryOn();
            }
            else
            {
                bgImage.enabled = false;
                tryOn.SetActive(false);
            }
        }
        // The selected row always ends highlighted, whatever branch ran, because the branches
        // above may have cleared it.
        if (scrollList.currentIndex == index)
        {
            bgImage.enabled = true;
        }
    }

    void TryOn()
    {
        // This swaps only the home screen's displayed sprite. HandleShop.ResetTryOn puts back the
        // sprite of CurrentHandleSkin.
        HomeController.instance.Handle.sprite = GameManager.instance.handles[index].GetComponent<SpriteRenderer>().sprite;
    }
}

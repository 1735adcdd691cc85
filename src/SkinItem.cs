/*
 * A shop row for one cat skin, working like HandleItem. Prices 0, 300 and 400 are bought with
 * coins, and anything else is a challenge-count goal (UnLockSkinPanel type 0). The selected row
 * previews the skin on the home cat.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinItem : ScrollListItem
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
        image.sprite = GameManager.instance.skins[index].GetComponent<SpriteRenderer>().sprite;
        tryOn = transform.Find("TryOn").gameObject;
        use = transform.Find("Use").gameObject;
        useing = transform.Find("Useing").gameObject;
        price = transform.Find("Price").gameObject;
        priceNum = price.transform.Find("Text").GetComponent<Text>();
        bgImage = GetComponent<Image>();
        bgImage.enabled = false;
        int costCoins = GameManager.instance.playerSkins[index].Price;
        priceNum.text = costCoins.ToString();
        // Only prices 0, 400 and 300 are coin prices. Any other value is a goal number of
        // challenges.
        if (costCoins != 0 && costCoins != 400 && costCoins != 300)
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
        GameManager.instance.CurrentSkin = index;
        ChangeItem();
        // SkinShop must be three parents up. It refreshes every row, which also covers this one.
        transform.parent.parent.parent.GetComponent<SkinShop>().ChangeValue();
        ChangeItem();
    }

    public void BuyItem()
    {
        //判断是否可以购买
        if (isCanBuy)
        {
            bool isSuccess = GameManager.instance.BuySkin(index);
            if (!isSuccess)
            { //购买失败
                Toast.Show("钱不够！去抽奖试试手气吧！");
                return;
            }
            ChangeItem();
            shopPanel.BuySuccess();
            // Only a coin purchase of a skin also calls HomeController.ChangeBtnScal.
            HomeController.instance.ChangeBtnScal();
        }
        else
        {
            UnLockSkinPanel panel = (UnLockSkinPanel)Panel.Open("UnLockSkinPanel");
            panel.Init(index, 0);
        }
    }

    //改变品牌信息
    public void ChangeItem()
    {
        tryOn.SetActive(false);
        //是否已经拥有
        if (GameManager.instance.HasSkin(index))
        {
            use.SetActive(false);
            useing.SetActive(false);
            price.SetActive(false);
            tryOn.SetActive(false);
            bgImage.enabled = false;
            //已经拥有且是当前的皮肤
            if (GameManager.instance.CurrentSkin == index)
            {
                use.SetActive(false);
                useing.SetActive(true);
                price.SetActive(false);
                tryOn.SetActive(false);
                if (scrollList.currentIndex == index)
                {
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
        if (scrollList.currentIndex == index)
        {
            bgImage.enabled = true;
        }

    }

    void TryOn()
    {
        // ChangeCat numbers cats one higher than the skin index, so skin 0 is cat 1. TryOn also
        // highlights the row.
        HomeController.instance.catAnima.ChangeCat(index + 1);
        bgImage.enabled = true;
    }
}

/*
 * The shop container for the handle, accessory and skin tabs. On opening it finds the confetti
 * particles under "CaidaiObj", sets the canvas scaler to match width, plays a 1.3 → 1 pop-in
 * scale, and on a first visit switches to the skin tab. Cancel and Close restore each tab's try-on
 * preview. Cancel and CloseBtn set the scaler back to matching height.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopPanel : Panel
{
    public HandleShop handleShop;
    public AccessoriesShop accessoriesShop;
    public SkinShop skinShop;
    public ParticleSystem ps1;
    public ParticleSystem ps2;
    CanvasScaler cs;
    Toggle skinToggle;
    void Start()
    {
        Panel.isFade = false;
        GameObject caidaiObj = GameObject.Find("CaidaiObj");
        // The first two children of CaidaiObj are used as the purchase confetti. These references
        // overwrite any set in the inspector.
        ps1 = caidaiObj.transform.GetChild(0).GetComponent<ParticleSystem>();
        ps2 = caidaiObj.transform.GetChild(1).GetComponent<ParticleSystem>();
        cs = GameObject.Find("Canvas").GetComponent<CanvasScaler>();
        cs.matchWidthOrHeight = 0;
        skinToggle = transform.Find("ShopToggle/SkinToggle").GetComponent<Toggle>();
        if (GameManager.instance.IsFirstShop()) {
            ShowFirstShopSkin();
        }
        transform.DOScale(1.3f, 0.3f).onComplete = () => {
            transform.DOScale(1f, 0.3f);
        };
    }
    void Update()
    {
    }

    public void ChangeValue()
    {
    }

    public override void Cancel()
    {
        handleShop.ResetValue();
        accessoriesShop.ResetValue();
        skinShop.ResetValue();
        cs.matchWidthOrHeight = 1;
        base.Cancel();
    }

    public override void Close()
    {
        handleShop.ResetValue();
        accessoriesShop.ResetValue();
        skinShop.ResetValue();
        base.Close();
    }

    public void CloseBtn()
    {
        cs.matchWidthOrHeight = 1;
        Panel.Close("ShopPanel");
    }

    public void BuySuccess() {
        ps1.Play();
        ps2.Play();
    }

    public void ShowFirstShopSkin() {
        // Turning this toggle on fires its handlers, such as ShopToggle.SetValue, which show the
        // skin tab.
        skinToggle.isOn = true;
    }
}

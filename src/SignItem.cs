/*
 * One day's cell in the sign-in panel. It compares its DayNum with
 * GameManager.continuousSignCount. With a count of 2, days 1 and 2 show as signed and grey, and
 * day 3 pulses. Only day 3 accepts a tap, and only if nothing was signed today.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignItem : MonoBehaviour
{

    GameObject daySign;//标记今天是否签到
    public int signCoinNum;//签到获得的金币数
    public int DayNum;//天数
    Text addCoinText;
    GainCoins gainCoins;

    // Use this for initialization
    void Start()
    {
        daySign = transform.Find("SignSuccess").gameObject;
        daySign.SetActive(false);
        addCoinText = transform.Find("AddCoinNum").GetComponent<Text>();
        addCoinText.text = "+" + signCoinNum;
        // GainCoins must sit two parents up. The coin fly-to target is the scene object named
        // "Coin".
        gainCoins = transform.parent.parent.Find("GainCoins").GetComponent<GainCoins>();
        gainCoins.target = GameObject.Find("Coin").transform;
        if (GameManager.instance.continuousSignCount >= DayNum)
        {
            IsSign();
        }
        if (GameManager.instance.continuousSignCount + 1 == DayNum)
        {
            GetComponent<TweenScale>().Play();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Sign()
    {
        //判断今天是否点击过签到按钮
        if (!GameManager.instance.IsSignedToday() && GameManager.instance.continuousSignCount + 1 == DayNum)
        {
            IsSign();
            gainCoins.Gain(signCoinNum, 10, "Sign");
            GameManager.instance.SignToday();
            // SignPanel is two parents up. It is told to refresh after the sign count changes.
            transform.parent.parent.GetComponent<SignPanel>().UpdateSignDay();
            GetComponent<TweenScale>().Stop();
            transform.localScale = new Vector3(1, 1, 1);
        }
    }

    /// <summary>
    /// 已经签到后把按钮的颜色值改变
    /// </summary>
    void IsSign()
    {
        daySign.SetActive(true);
        GetComponent<Image>().color = new Color(128 / 255f, 128 / 255f, 128 / 255f);
    }
}

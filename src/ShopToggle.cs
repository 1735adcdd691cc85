using UnityEngine;
using UnityEngine.UI;

public class ShopToggle : MonoBehaviour
{
    public GameObject Line;
    public Toggle toggle;
    public GameObject shopContent;

    void Start()
    {
    }
    void Update()
    {
    }

    public void SetValue()
    {
        // The underline shows only while the tab is off, and the content shows only while it is
        // on.
        Line.SetActive(!toggle.isOn);
        shopContent.SetActive(toggle.isOn);
    }
}

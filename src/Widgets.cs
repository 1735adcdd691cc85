using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// A list of itemCount rows copied from itemPrefab; currentIndex is the focused row.
public class ScrollList : MonoBehaviour
{
    public int itemCount;
    public GameObject itemPrefab;   // row template (kept outside this list)
    public int currentIndex;
    public UnityEvent onValueChanged = new UnityEvent();

    void Start()
    {
        for (int i = 0; i < itemCount; i++)
        {
            var row = Instantiate(itemPrefab, transform);
            row.name = itemPrefab.name + i;
            var item = row.GetComponent<ScrollListItem>();
            if (item != null) item.index = i;   // before activation, so the row sees it
            row.SetActive(true);
        }
    }

    // Focuses row index (kept inside the list); time is the scroll animation length (not drawn here).
    public void Scroll(int index, float time)
    {
        currentIndex = Math.Max(0, Math.Min(index, itemCount - 1));
        onValueChanged.Invoke();
    }
}

// One row of a ScrollList.
public class ScrollListItem : MonoBehaviour
{
    public int index;
    public ShopPanel shopPanel;
}

// Pulses the scale between its start scale and `to` while playing.
public class TweenScale : MonoBehaviour
{
    public Vector3 to = new Vector3(1.1f, 1.1f, 1);
    public float duration = 0.5f;
    Vector3 from;
    float time;
    bool playing;

    public void Play()
    {
        if (playing) return;
        from = transform.localScale;
        time = 0;
        playing = true;
    }
    public void Stop() { playing = false; }

    void Update()
    {
        if (!playing) return;
        time += Time.deltaTime;
        float k = duration > 0 ? time / duration % 2 : 1;
        if (k > 1) k = 2 - k;   // ping-pong
        transform.localScale = from + (to - from) * k;
    }
}

// Fades the alpha of this object's SpriteRenderer or Image to `to` over `duration`.
public class TweenFade : MonoBehaviour
{
    public float to = 0;
    public float duration = 1;
    float from, time;
    bool playing;

    public void Play() { from = Alpha; time = 0; playing = true; }
    public void Stop() { playing = false; }

    void Update()
    {
        if (!playing) return;
        time += Time.deltaTime;
        float k = duration > 0 ? Math.Min(1, time / duration) : 1;
        Alpha = from + (to - from) * k;
        if (k >= 1) playing = false;
    }

    float Alpha
    {
        get
        {
            var sr = GetComponent<SpriteRenderer>();
            if (sr != null) return sr.color.a;
            var image = GetComponent<Image>();
            return image != null ? image.color.a : 1;
        }
        set
        {
            var sr = GetComponent<SpriteRenderer>();
            if (sr != null) sr.color = sr.color.NewA(value);
            var image = GetComponent<Image>();
            if (image != null) image.color = image.color.NewA(value);
        }
    }
}

// Turns the object about z at `speed` degrees a second; plays from OnEnable.
public class TweenRotate : MonoBehaviour
{
    public float speed = 90;
    bool playing;

    void OnEnable() { playing = true; }
    public void Play() { playing = true; }
    public void Stop() { playing = false; }

    void Update()
    {
        if (playing) transform.Rotate(0, 0, speed * Time.deltaTime);
    }
}

// Plays SpriteFrames in turn on this object's Image, FPS frames a second, skipping empty slots.
public class UGUISpriteAnimation : MonoBehaviour
{
    public Sprite[] SpriteFrames = new Sprite[15];
    public float FPS = 10;
    int frame;
    float time;

    void Update()
    {
        if (SpriteFrames == null || SpriteFrames.Length == 0 || FPS <= 0) return;
        time += Time.deltaTime;
        if (time >= 1 / FPS)
        {
            time -= 1 / FPS;
            for (int n = 0; n < SpriteFrames.Length; n++)
            {
                frame = (frame + 1) % SpriteFrames.Length;
                if (SpriteFrames[frame] != null) break;
            }
        }
        var sprite = SpriteFrames[frame % SpriteFrames.Length];
        var image = GetComponent<Image>();
        if (sprite != null && image != null) image.sprite = sprite;
    }
}

// Credits coins and sends count coin icons to target.
public class GainCoins : MonoBehaviour
{
    public Transform target;

    public void Gain(int amount, int count, string reason)
    {
        GameManager.instance.GainCoins(amount, reason);
        Debug.Log("GainCoins: +" + amount + " (" + reason + "), " + count + " coins fly to " + (target != null ? target.name : "-"));
    }
}

// Counts `count` down once a second on its Text; at 0 invokes onFinish once.
public class Countdown : MonoBehaviour
{
    public int count;
    public UnityEvent onFinish = new UnityEvent();
    float time;
    bool finished;

    void OnEnable() { time = 0; finished = false; Show(); }

    void Update()
    {
        time += Time.deltaTime;
        if (time >= 1) { time -= 1; count--; }
        Show();
        if (count > 0) { finished = false; return; }
        if (finished) return;
        finished = true;
        onFinish.Invoke();
    }

    void Show()
    {
        var text = GetComponent<Text>();
        if (text != null) text.text = Math.Max(count, 0).ToString();
    }
}

// A short message on the screen.
public class Toast : MonoBehaviour
{
    public static void Show(string text)
    {
        var go = Instantiate(Resources.Load<GameObject>("Panels/Toast"), GameObject.Find("Canvas").transform);
        go.name = "Toast";
        go.GetComponent<Text>().text = text;
        Destroy(go, 2f);
    }
}

// Texts by key from Resources/Localization.json.
public static class Localization
{
    static Dictionary<string, string> texts;

    public static string GetMultilineText(string key)
    {
        if (texts == null)
        {
            var asset = Resources.Load<TextAsset>("Localization");
            texts = asset != null ? JsonSerializer.Deserialize<Dictionary<string, string>>(asset.text) : new Dictionary<string, string>();
        }
        return texts.TryGetValue(key, out var text) ? text.Replace("\\n", "\n") : key;
    }
}

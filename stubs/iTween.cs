// Stand-in for the iTween plugin: FadeTo / ShakeScale as a component on the target, run by its Update (linear, then "oncomplete").
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    public enum LoopType { none, loop, pingPong }

    string kind, oncomplete;
    float time, elapsed;
    bool done;
    LoopType loop;
    Vector3 baseScale;
    Action<float> apply;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    // Fades the alpha of the object's SpriteRenderer and Graphic (Text/Image) from their current alpha to "alpha".
    public static void FadeTo(GameObject target, Hashtable args)
    {
        float to = Convert.ToSingle(args["alpha"]);
        var sr = target.GetComponent<SpriteRenderer>();
        var g = target.GetComponent<Graphic>();
        float spriteFrom = sr != null ? sr.color.a : 0, graphicFrom = g != null ? g.color.a : 0;
        Launch(target, "fade", args, out _).apply = k =>
        {
            if (sr != null) sr.color = Alpha(sr.color, Lerp(spriteFrom, to, k));
            if (g != null) g.color = Alpha(g.color, Lerp(graphicFrom, to, k));
        };
    }

    // Shakes localScale randomly by up to "amount", decaying, then restores it; a new shake replaces a running one.
    public static void ShakeScale(GameObject target, Hashtable args)
    {
        var amount = (Vector3)args["amount"];
        var tr = target.transform;
        var it = Launch(target, "shakeScale", args, out var prev);
        var b = it.baseScale = prev is not null ? prev.baseScale : tr.localScale; // prev is destroyed: reference check
        it.apply = k =>
        {
            float d = 1f - k;
            tr.localScale = k < 1f ? new Vector3(b.x + Jitter(amount.x) * d, b.y + Jitter(amount.y) * d, b.z + Jitter(amount.z) * d) : b;
        };
    }

    static iTween Launch(GameObject target, string kind, Hashtable args, out iTween prev)
    {
        prev = null;
        foreach (var old in target.GetComponents<iTween>())
            if (!old.done && old.kind == kind) { old.done = true; Destroy(old); prev = old; }
        var it = target.AddComponent<iTween>();
        it.kind = kind;
        it.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        it.oncomplete = args["oncomplete"] as string;
        it.loop = args["looptype"] is LoopType l ? l : LoopType.none;
        return it;
    }

    static float Lerp(float a, float b, float k) => a + (b - a) * k;
    static float Jitter(float x) => UnityEngine.Random.Range(-x, x);
    static Color Alpha(Color c, float a) => new Color(c.r, c.g, c.b, a);

    void Update()
    {
        if (done) return;
        if (apply == null) { done = true; Destroy(this); return; } // a copy made by Instantiate: nothing to run
        elapsed += Time.deltaTime;
        float k = time > 0 && elapsed < time - 1e-4f ? elapsed / time : 1f;
        apply(k);
        if (k < 1f) return;
        if (loop != LoopType.none) { elapsed = 0; return; }
        done = true;
        Destroy(this);
        if (!string.IsNullOrEmpty(oncomplete)) gameObject.SendMessage(oncomplete);
    }
}

using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

// One component of a type per scene, found lazily (and found again once the cached one is destroyed).
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T _instance;
    public static T instance
    {
        get
        {
            if (_instance == null) _instance = FindObjectOfType<T>();
            return _instance;
        }
    }
    public static T GetInstance() { return instance; }
}

// Scene root controller: its subclass sets the scene up in OnStart.
public abstract class SceneController<T> : Singleton<T> where T : MonoBehaviour
{
    void Start() { OnStart(); }
    protected abstract void OnStart();
}

// A UI panel loaded from Resources/Panels/<name>.
public class Panel : MonoBehaviour
{
    public static bool isFade = true;   // fade out before removal; ShopPanel/SettlementPanel turn it off
    static readonly List<Panel> opened = new List<Panel>();

    public static Panel Open(string name) { return Open(name, null); }

    public static Panel Open(string name, Transform parent)
    {
        var prefab = Resources.Load<GameObject>("Panels/" + name);
        if (prefab == null) throw new ArgumentException("no panel asset Panels/" + name);
        if (parent == null) parent = GameObject.Find("Canvas").transform;
        var go = Instantiate(prefab, parent);
        go.name = name;
        var panel = go.GetComponent<Panel>();
        opened.RemoveAll(p => p == null);
        opened.Add(panel);
        isFade = true;
        panel.OnOpen();
        return panel;
    }

    // Closes the open panel of that name.
    public static void Close(string name)
    {
        opened.RemoveAll(p => p == null);
        var panel = opened.Find(p => p.name == name);
        if (panel == null)
        {
            var go = GameObject.Find(name);
            if (go != null) panel = go.GetComponent<Panel>();
        }
        if (panel != null) panel.Close();
    }

    public virtual void Close() { OnClose(); Remove(); }
    public virtual void Cancel() { OnCancel(); Remove(); }

    protected virtual void OnOpen() { Debug.Log("panel open: " + name); }
    protected virtual void OnClose() { Debug.Log("panel close: " + name); }
    protected virtual void OnCancel() { Debug.Log("panel cancel: " + name); }

    void Remove()
    {
        opened.Remove(this);
        if (isFade) Destroy(gameObject, 0.2f);   // short fade-out
        else Destroy(gameObject);
    }
}

// Pool of copies of prefab; also the scene's single spawner of that kind.
public class EzPool<TComp, TSelf> : Singleton<TSelf> where TComp : Component where TSelf : MonoBehaviour
{
    public GameObject prefab;
    public Transform rootTransform;   // where copies live (this transform unless set)
    readonly List<TComp> pooled = new List<TComp>();

    public TComp Create()
    {
        if (rootTransform == null) rootTransform = transform;
        pooled.RemoveAll(c => c == null);
        foreach (var c in pooled)
            if (!c.gameObject.activeSelf) { c.gameObject.SetActive(true); return c; }
        var go = Instantiate(prefab, rootTransform);
        go.SetActive(true);
        var comp = go.GetComponent<TComp>();
        if (comp != null) pooled.Add(comp);
        return comp;
    }

    public virtual void Recycle(TComp comp)
    {
        if (comp == null) return;
        comp.gameObject.SetActive(false);
        if (!pooled.Contains(comp)) pooled.Add(comp);
    }
}

// Spawner base: the same pool.
public class EzSpawner<TComp, TSelf> : EzPool<TComp, TSelf> where TComp : Component where TSelf : MonoBehaviour { }

// Delayed and repeated calls on the frame loop (all segments run in Update).
public static class EzTiming
{
    public class Job { internal float at, interval; internal Action action; }

    class Runner : MonoBehaviour
    {
        public readonly List<Job> jobs = new List<Job>();
        void Update()
        {
            Exception error = null;
            foreach (var job in jobs.ToArray())
            {
                if (!jobs.Contains(job) || Time.time + 1e-4f < job.at) continue;
                // A call whose owner object was destroyed stops.
                if (job.action.Target is UnityEngine.Object owner && owner == null) { jobs.Remove(job); continue; }
                if (job.interval > 0) job.at = Time.time + job.interval; else jobs.Remove(job);
                try { job.action(); }
                catch (Exception e) { jobs.Remove(job); error = error ?? e; }
            }
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();   // the engine reports it
        }
    }

    static Runner runner;
    static Runner Jobs
    {
        get
        {
            if (runner == null)
            {
                var go = new GameObject("EzTiming");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            return runner;
        }
    }

    public static void CallDelayed(float delay, Action action, MEC.Segment segment = MEC.Segment.Update)
    {
        Jobs.jobs.Add(new Job { at = Time.time + delay, action = action });
    }

    public static Job CallForever(float interval, Action action)
    {
        var job = new Job { at = Time.time + interval, interval = Math.Max(interval, 1e-4f), action = action };
        Jobs.jobs.Add(job);
        return job;
    }

    // Stops a call that CallForever started.
    public static void Kill(Job job)
    {
        if (runner != null) runner.jobs.Remove(job);
    }
}

// The host's part (stands in for the Unity player): starts the Splash scene, runs the frame loop and reads the
// player's gestures as typed commands (README, "Play"), printing what each shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Invariant culture makes "0.5" parse and print with a dot whatever the machine's locale, so
    /// command files and logged coordinates read the same everywhere.
    /// </summary>
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    public static void Start()
    {
        // Scene builders are registered before LoadScene asks for "Splash", and one Engine.Step
        // follows before any command is read.
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Splash");
        Engine.Step();
    }

    /// <summary>Runs one command line; what it shows goes to Engine.Out.</summary>
    public static void Execute(string line)
    {
        // Splitting on spaces and dropping empty entries turns "click   Play" into ["click",
        // "Play"]; blank lines and lines whose first word starts with # do nothing.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        // The words after the command are joined with single spaces, so object names containing
        // spaces still match, though runs of spaces collapse to one.
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "wait": Engine.Run(float.Parse(words[1], Invariant)); return;
            case "screen": Screen(); return;
            case "click":
                // A Button is pressed; failing that a Toggle is only ever switched on, never off;
                // anything else is logged and left alone.
                Act(Find(rest), go =>
                {
                    if (go.GetComponent<Button>() is Button b) b.Press();
                    else if (go.GetComponent<Toggle>() is Toggle t) t.isOn = true;
                    else Engine.Log(rest + " is neither a button nor a toggle");
                });
                return;
            // SendMessage delivers OnDragExit by name to every component on the object, with no
            // drag before it.
            case "drag": Act(Find(rest), go => go.SendMessage("OnDragExit")); return;
            case "scroll":
                // Here the object name is only the single word words[1], and words[2] is an
                // integer amount passed with 0 as the second argument.
                Act(Find(words[1]), go => go.GetComponent<ScrollList>().Scroll(int.Parse(words[2]), 0));
                return;
            case "touch": Input.Touch(new Vector3(float.Parse(words[1], Invariant), float.Parse(words[2], Invariant))); Engine.Step(); return;
            case "release": Input.Release(); Engine.Step(); return;
            case "key": Input.PressKey(Enum.Parse<KeyCode>(words[1])); Engine.Step(); return;
            // The Test1 builder reads test1[0] into mUrl and test1[1] into recName, so the
            // arguments are stored before the scene is loaded.
            case "test1": Scenes.test1 = words.Skip(1).ToArray(); UnityEngine.SceneManagement.SceneManager.LoadScene("Test1"); Engine.Step(); return;
            // GUI.pressed is set for exactly one Step and then cleared, so only that frame sees
            // the press.
            case "gui": GUI.pressed = rest; Engine.Step(); GUI.pressed = null; return;
            case "collision":
            case "trigger":
                // The last two words are the bodies, so "collision enter Cat Box" and "trigger Cat
                // Box" both take Cat and Box; Find has already logged a missing one, and then
                // nothing is sent.
                var bodyA = Find(words[^2]);
                var bodyB = Find(words[^1]);
                if (bodyA == null || bodyB == null) return;
                Engine.Guard(() =>
                {
                    if (words[0] == "trigger")
                    {
                        bodyA.SendMessage("OnTriggerEnter2D", bodyB.GetComponent<Collider2D>());
                        bodyB.SendMessage("OnTriggerEnter2D", bodyA.GetComponent<Collider2D>());
                        return;
                    }
                    // The phase word is capitalised into the message name: "enter" gives
                    // OnCollisionEnter2D, "stay" gives OnCollisionStay2D; each body receives a
                    // Collision2D built from the other.
                    var message = "OnCollision" + char.ToUpper(words[1][0]) + words[1].Substring(1) + "2D";
                    bodyA.SendMessage(message, new Collision2D(bodyB));
                    bodyB.SendMessage(message, new Collision2D(bodyA));
                }, line);
                Engine.Step();
                return;
            default: Engine.Log("unknown command: " + words[0]); return;
        }
    }

    static void Act(GameObject go, Action<GameObject> action)
    {
        // Find has already logged a missing object; otherwise the action runs through Engine.Guard
        // labelled with the object's name, then one frame is stepped.
        if (go == null) return;
        Engine.Guard(() => action(go), go.name);
        Engine.Step();
    }

    /// <summary>An active object by path, or the first whose name starts with the text (NAME#N: the N-th such one).</summary>
    static GameObject Find(string name)
    {
        // "Cat#2" becomes name "Cat" with n = 2; hashAt > 0 keeps a leading # as part of the name,
        // and text after # that is not a number leaves the whole string as the name.
        int hashAt = name.LastIndexOf('#'), n = 0;
        if (hashAt > 0 && int.TryParse(name.Substring(hashAt + 1), out n)) name = name.Remove(hashAt);
        // With no index an exact GameObject.Find path lookup is tried first, falling back to the
        // first name that starts with the text; "Cat#2" skips the path lookup and takes the second
        // prefix match (element 1), or null when there are fewer.
        var go = (n > 0 ? null : GameObject.Find(name)) ?? Object.FindObjectsOfType<GameObject>().Where(g => g.name.StartsWith(name)).ElementAtOrDefault(Math.Max(n, 1) - 1);
        if (go == null) Engine.Log("nothing named " + name);
        return go;
    }

    /// <summary>
    /// Names are joined from the root down, e.g. "Canvas/Cat/Hat".
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>World position (two decimals), then world scale and alpha where they are not 1.</summary>
    static string Where(Transform t, Color color)
    {
        var p = t.position;
        float sx = 1, sy = 1;
        // World scale is the product of each ancestor's localScale per axis: a parent at 2 over a
        // child at 0.5 gives 1, which is then left out.
        for (var u = t; u != null; u = u.parent) { sx *= u.localScale.x; sy *= u.localScale.y; }
        // The 0.005 tolerance matches two-decimal output: a value that would print as 1.00 is
        // omitted.
        return string.Format(Invariant, " at ({0:F2}, {1:F2})", p.x, p.y)
            + (Math.Abs(sx - 1) < 0.005f && Math.Abs(sy - 1) < 0.005f ? "" : string.Format(Invariant, sx == sy ? " scale {0:F2}" : " scale ({0:F2}, {1:F2})", sx, sy))
            + (Math.Abs(color.a - 1) < 0.005f ? "" : string.Format(Invariant, " alpha {0:F2}", color.a));
    }

    /// <summary>The scene, the open panels, the camera, every active Text and the sprite of every active Image and SpriteRenderer with where it is.</summary>
    static void Screen()
    {
        // Canvases are updated first so positions and vertex counts reflect this frame's changes.
        Canvas.ForceUpdateCanvases();
        Engine.Log("scene: " + Engine.ActiveScene);
        Engine.Log("panels: " + string.Join(", ", Object.FindObjectsOfType<Panel>().Select(p => p.name)));
        // eulerAngles.z lies in 0 to 360, so a tilt of -1 degree prints as 359.00; a zero angle is
        // not printed.
        if (Camera.main is Camera cam)
            Engine.Log("camera " + PathOf(cam.transform) + (Math.Abs(cam.transform.eulerAngles.z) < 0.005f ? "" : string.Format(Invariant, " rotation {0:F2}", cam.transform.eulerAngles.z)));
        // Newlines are escaped so each text stays on one log line; the vertex count appears only
        // when a mesh effect such as an outline is attached.
        foreach (var t in Object.FindObjectsOfType<Text>().Where(t => t.enabled))
            Engine.Log("text " + PathOf(t.transform) + ": " + t.text.Replace("\n", "\\n")
                + (t.GetComponent<BaseMeshEffect>() != null ? " (" + t.vertices.Count + " vertices)" : ""));
        foreach (var i in Object.FindObjectsOfType<Image>().Where(i => i.enabled && i.sprite != null))
            Engine.Log("image " + PathOf(i.transform) + ": " + i.sprite.name + Where(i.transform, i.color));
        // Animations are listed whether or not they are enabled, with null frames skipped.
        foreach (var a in Object.FindObjectsOfType<UGUISpriteAnimation>())
            Engine.Log("anim " + PathOf(a.transform) + ": " + string.Join(" ", a.SpriteFrames.Where(f => f != null).Select(f => f.name)));
        foreach (var s in Object.FindObjectsOfType<SpriteRenderer>().Where(s => s.enabled && s.sprite != null))
            Engine.Log("sprite " + PathOf(s.transform) + ": " + s.sprite.name + Where(s.transform, s.color));
        foreach (var g in GUI.drawn) Engine.Log("gui: " + g);
    }
}

using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OutlineAndBundleTests
{
    static Text Score(int score, string shader = null)
    {
        Play.Start("wait 3", "drag Start", "wait 1");
        var t = GameObject.Find("Canvas/Score").GetComponent<Text>();
        if (shader != null) t.material = new Material(Shader.Find(shader));
        GameController.instance.score = score;
        Assert.Contains($"text Canvas/Score: {score} ({54 * score.ToString().Length} vertices)", Play.Do("wait 0.1", "screen"));
        return t;
    }

    [Fact]
    public void OutlinedScoreHasEightCopiesInEffectColourThenTheText()
    {
        var v = Score(25).vertices;
        Assert.All(v.Take(96), x => Assert.Equal(Color.black, x.color));
        Assert.All(v.Skip(96), x => Assert.Equal(Color.white, x.color));
        Assert.Equal(new Vector3(1, 1), v[^5].position);
        Assert.All(v, x => Assert.Equal(Vector2.one, x.uv1));
    }

    [Fact]
    public void FancyTextShaderClearsUv1OfOutlineCopiesOnly()
    {
        var v = Score(7, "Text Effects/Fancy Text").vertices;
        Assert.All(v.Take(48), x => Assert.Equal(Vector2.zero, x.uv1));
        Assert.All(v.Skip(48), x => Assert.Equal(Vector2.one, x.uv1));
    }

    static string Bundle(string sprite)
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(dir, "sphere"), "{ \"name\": \"sphere\", \"components\": [ { \"type\": \"SpriteRenderer\", \"sprite\": { \"sprite\": \"" + sprite + "\" } } ] }");
        return $"test1 file://{dir}/ sphere";
    }

    [Fact]
    public void BundleIsSavedAndGuiLoadsItsModelAtTheCube()
    {
        Play.Start("wait 3", Bundle("ball"), "wait 0.1");
        var saved = Application.dataPath + "/sphere";
        Assert.Contains("\"ball\"", File.ReadAllText(saved));
        var s = Play.Do("gui " + saved, "wait 0.1", "screen");
        Assert.Contains("sprite sphere(Clone): ball", s);
        Assert.Equal(new Vector3(1, 2), GameObject.Find("sphere(Clone)").transform.position);
    }

    [Fact]
    public void SecondStartLeavesTheSavedBundle()
    {
        Play.Start("wait 3", Bundle("ball"), "wait 0.1", Bundle("other"), "wait 0.1");
        Assert.Contains("\"ball\"", File.ReadAllText(Application.dataPath + "/sphere"));
    }
}

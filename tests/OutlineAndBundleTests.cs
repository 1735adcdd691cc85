/*
 * Checks the score text's outline effect through the vertices its Text reports, and bundles
 * fetched over HTTP, saved under the data path and loaded with the gui command. Score enters a
 * game and checks the vertex count; Bundle starts a one-shot local server and returns the command
 * that fetches from it.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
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
        // Each digit costs 54 vertices, one quad of 6 for the text plus 8 outline copies of it, so
        // 25 gives 108 and 7 gives 54.
        Assert.Contains($"text Canvas/Score: {score} ({54 * score.ToString().Length} vertices)", Play.Do("wait 0.1", "screen"));
        return t;
    }

    [Fact]
    public void OutlinedScoreHasEightCopiesInEffectColourThenTheText()
    {
        var v = Score(25).vertices;
        // For 25 the 8 outline copies take 8 × 12 = 96 vertices and come first; the last 12 draw
        // the text itself.
        Assert.All(v.Take(96), x => Assert.Equal(Color.black, x.color));
        Assert.All(v.Skip(96), x => Assert.Equal(Color.white, x.color));
        Assert.Equal(new Vector3(1, 1), v[^5].position);
        Assert.All(v, x => Assert.Equal(Vector2.one, x.uv1));
    }

    [Fact]
    public void FancyTextShaderClearsUv1OfOutlineCopiesOnly()
    {
        var v = Score(7, "Text Effects/Fancy Text").vertices;
        // With one digit the 8 outline quads fill the first 48 vertices, and only they get a zero
        // uv1.
        Assert.All(v.Take(48), x => Assert.Equal(Vector2.zero, x.uv1));
        Assert.All(v.Skip(48), x => Assert.Equal(Vector2.one, x.uv1));
    }

    // Serves the bundle file `sphere` once, over http on 127.0.0.1 at a free port.
    static string Bundle(string sprite)
    {
        var body = Encoding.UTF8.GetBytes("{ \"name\": \"sphere\", \"components\": [ { \"type\": \"SpriteRenderer\", \"sprite\": { \"sprite\": \"" + sprite + "\" } } ] }");
        // Binding port 0 lets the OS pick a free port, which is read back and released so
        // HttpListener can claim it.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/";
        free.Stop();
        var server = new HttpListener();
        server.Prefixes.Add(url);
        server.Start();
        server.BeginGetContext(r =>
        {
            var c = server.EndGetContext(r);
            // Any path other than /sphere gets 404, though the same body is still written; closing
            // the server after this first request means each call serves one fetch.
            c.Response.StatusCode = c.Request.Url.AbsolutePath == "/sphere" ? 200 : 404;
            c.Response.OutputStream.Write(body);
            c.Response.Close();
            server.Close();
        }, null);
        return $"test1 {url} sphere";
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

// Plain stand-in of Unity's WWW, AssetBundle and immediate-mode GUI (UnityEngine): file:// and http(s) downloads; GUI records what it draws and presses what the host asks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// Reads file:// URLs at once and http(s) URLs on a background task; a coroutine yielding it waits until isDone.
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient http = new HttpClient();
        public readonly string url;
        volatile bool done;
        byte[] data = new byte[0];
        AssetBundle bundle;
        public string error { get; private set; }
        public bool isDone => done;
        public byte[] bytes => data;
        public AssetBundle assetBundle => bundle ??= new AssetBundle(data, url);
        public override bool keepWaiting => !done;

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                try { data = File.ReadAllBytes(Uri.UnescapeDataString(url.Substring(7))); } catch (Exception e) { error = e.Message; }
                done = true;
            }
            else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                Task.Run(async () =>
                {
                    try
                    {
                        using var r = await http.GetAsync(url);
                        data = await r.Content.ReadAsByteArrayAsync();
                        if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                    catch (Exception e) { error = e.Message; }
                    done = true;
                });
            else { error = "unsupported URL: " + url; done = true; }
        }
    }

    /// A bundle holding one asset in the engine's JSON asset format.
    public class AssetBundle : Object
    {
        readonly byte[] data;
        readonly string label;
        Object asset;
        public AssetBundle(byte[] data, string label) { this.data = data; this.label = label; }
        public Object LoadAsset(string name, Type type)
        {
            asset ??= Assets.LoadFromJson(Encoding.UTF8.GetString(data), label);
            return asset != null && asset.name == name && type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    /// The host sets `pressed` (cleared by it at the end of the frame); `drawn` lists what the last OnGUI frame drew (buttons as "[label]").
    public class GUI
    {
        public static string pressed;
        public static readonly List<string> drawn = new List<string>();
        static int frame = -1;
        internal static void Draw(string s)
        {
            if (frame != Time.frameCount) { frame = Time.frameCount; drawn.Clear(); }
            drawn.Add(s);
        }
        public static void Label(Rect position, string text) => Draw(text);
    }

    public class GUILayout
    {
        public static bool Button(string text) { GUI.Draw("[" + text + "]"); return text == GUI.pressed; }
    }
}

// Plain stand-in of Unity's WWW, AssetBundle and immediate-mode GUI (UnityEngine): file:// and http(s) downloads; GUI records what it draws and presses what the host asks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    /// Reads file:// and http(s) URLs at once, in the constructor, so a coroutine yielding it resumes on the next frame whatever the pace of the frame loop.
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient http = new HttpClient();
        public readonly string url;
        byte[] data = new byte[0];
        AssetBundle bundle;
        public string error { get; private set; }
        public bool isDone => true;
        public byte[] bytes => data;
        public AssetBundle assetBundle => bundle ??= new AssetBundle(data, url);
        public override bool keepWaiting => false;

        public WWW(string url)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                    data = File.ReadAllBytes(Uri.UnescapeDataString(url.Substring(7)));
                else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    using var r = http.GetAsync(url).GetAwaiter().GetResult();
                    data = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                else error = "unsupported URL: " + url;
            }
            catch (Exception e) { error = e.Message; }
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
        public void Unload(bool unloadAllLoadedObjects) { asset = null; }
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

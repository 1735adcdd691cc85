// Plain stand-in of Unity's UnityEngine.Video: no decoding; Play() marks the player playing, prints what it plays and gives it a blank texture.
namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }

    public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }

    public class VideoClip : Object
    {
        public int width = 1280, height = 720;
    }

    public class VideoPlayer : Behaviour
    {
        public VideoSource source;
        public string url = "";
        public VideoClip clip;
        public VideoRenderMode renderMode;
        public RenderTexture targetTexture;
        public Texture texture { get; private set; }
        public bool isPlaying { get; private set; }
        public void Play()
        {
            isPlaying = true;
            bool byUrl = source == VideoSource.Url;
            Engine.Log("video: " + (byUrl ? url : clip ? clip.name : "(none)"));
            // No frames are decoded: texture stays blank, sized from targetTexture, else the clip,
            // else 1280 by 720.
            int w = targetTexture ? targetTexture.width : !byUrl && clip ? clip.width : 1280;
            int h = targetTexture ? targetTexture.height : !byUrl && clip ? clip.height : 720;
            texture = new RenderTexture(w, h, 0) { name = "video" };
        }
    }
}

/*
 * Shows the VideoPlayer on the same object through a UGUI Image or RawImage, chosen by the UI
 * field. In Image mode, Start has the player render into a 512x512 RenderTexture, and each Update
 * copies that texture into a Texture2D behind the Image's sprite. In RawImage mode, the player
 * runs API-only and Update hands the player's own texture to the RawImage. With None, Start
 * changes no render mode and Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

[RequireComponent (typeof (VideoPlayer))]
public class AVPlayOnUGUI : MonoBehaviour {
    public enum UIMode {
        None = 0,
        Image,
        RawImage,
    }

    RenderTexture movie;
    Image image;
    RawImage rawImage;
    VideoPlayer player;
    Texture2D texture;
    public UIMode UI;

    void Start () {
        movie=new RenderTexture(512,512,24);
        player = GetComponent<VideoPlayer> ();
        if (UI == UIMode.Image) {
            image = GetComponent<Image> ();
            player.renderMode=VideoRenderMode.RenderTexture;
            player.targetTexture = movie;
           
        } else if (UI == UIMode.RawImage) {
            rawImage = GetComponent<RawImage> ();    
            player.renderMode=VideoRenderMode.APIOnly;
        }
    }

    void Update () {
        if (UI == UIMode.Image) {
            if (player.targetTexture == null) {
                return;
            }
            int width = player.targetTexture.width;
            int height = player.targetTexture.height;
            // The texture and its sprite are made once; each frame copies the video into the texture.
            if (texture == null) {
                // Sized from the render target, so 512x512 here, and made only once; the sprite is
                // pivoted at its centre.
                texture = new Texture2D (width, height, TextureFormat.ARGB32, false);
                image.sprite = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f));
            }
// ReadPixels reads from whichever render texture is active, so the movie target is made active
// first; Apply then uploads the copied pixels so the sprite shows them.
RenderTexture.active = player.targetTexture;
            texture.ReadPixels (new Rect (0, 0, width, height), 0, 0);
            texture.Apply ();
           
        }

        if (UI == UIMode.RawImage) {
            // The player's texture stays null until a frame is ready, so nothing is assigned
            // before then.
            if (player.texture == null) {
                return;
            }
            rawImage.texture = player.texture;
        }
    }
}

/*
 * Swaps the background sprite every ten seconds, starting after five. SetSprite fades the object
 * to 0.2 alpha over deplay seconds, and its completion callback SpriteChanged shows the next frame
 * and fades back to full.
 */
using System.Collections.Generic;
using UnityEngine;
using u3dxPluginsCore;

public class BgChanged : MonoBehaviour
{
    private SpriteRenderer render;
    public List<Sprite> SpriteFrames;
    public float deplay;
    private int index = 0; 
    public int FrameCount {
        get {
            return SpriteFrames.Count;
        }
    }

    private void Awake()
    {
        render = GetComponent<SpriteRenderer>();
    }
    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("SetSprite", 5f, 10f);
    }

    // Update is called once per frame
    void Update()
    {
        // The index wrap happens only here, so Update must run between swaps, because
        // SpriteChanged itself does not check the bound.
        if (index >= FrameCount)
        {
            index = 0;
        }
    }
    public void SetSprite() {
        iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 0.2f, "time", deplay, "oncomplete","SpriteChanged"));
    }
    public void SpriteChanged() {
        render.sprite = SpriteFrames[index];
        index++;
        iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 1, "time", deplay));
    }
}

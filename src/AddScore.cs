/*
 * A floating score marker. Show places it one unit above the given point at full opacity. Each
 * frame then lowers its alpha and lifts it at the same rate, so it rises one unit while fading out
 * over fadeOutTime seconds, and it returns itself to the AddScoreSpawn pool once fully
 * transparent.
 */
using UnityEngine;

public class AddScore : MonoBehaviour
{
    SpriteRenderer SpRender;
    float fadeOutTime;
    void Awake() {
        SpRender = GetComponent<SpriteRenderer>();
    }
    private void Update()
    {
        if (SpRender.color.a > 0) {
            var a = SpRender.color.a - Time.deltaTime / fadeOutTime;
            if (a > 0) {
                SpRender.color = SpRender.color.NewA(a);
                transform.localPosition += new Vector3(0, Time.deltaTime / fadeOutTime, 0);
            } else {
                SpRender.color = SpRender.color.NewA(0f);
                Recycle();
            }
        }
    }
    public void Show(Vector3 position, float fadeOutTime) {
        transform.position = position + new Vector3(0,1f);
        SpRender.color = SpRender.color.NewA(1);
        this.fadeOutTime = fadeOutTime;
    }
    public void Recycle() {
        Singleton<AddScoreSpawn>.GetInstance().Recycle(this);
    }
}

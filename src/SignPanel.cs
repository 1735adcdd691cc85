/*
 * Marks the seven sign-in days from GameManager's streak by walking the panel's children
 * recursively to find each SignItem.
 */
using UnityEngine;
using UnityEngine.UI;

// Daily sign-in: 7 SignItems (grandchildren) and a GainCoins child named "GainCoins".
public class SignPanel : Panel
{
    // Redraws the days from the current streak.
    public void UpdateSignDay()
    {
        Redraw(transform, GameManager.instance.continuousSignCount, GameManager.instance.IsSignedToday());
    }

    void Redraw(Transform parent, int streak, bool signedToday)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            var child = parent.GetChild(i);
            var day = child.GetComponent<SignItem>();
            if (day == null) { Redraw(child, streak, signedToday); continue; }
            // Days up to the streak are greyed and show their SignSuccess mark; with a streak of 2
            // and today unsigned, day 3 pulses, and every other day stops pulsing and returns to
            // scale 1.
            bool signed = day.DayNum <= streak;
            var mark = child.Find("SignSuccess");
            if (mark != null) mark.gameObject.SetActive(signed);
            child.GetComponent<Image>().color = signed ? new Color(128 / 255f, 128 / 255f, 128 / 255f) : Color.white;
            var pulse = child.GetComponent<TweenScale>();
            if (pulse == null) continue;
            if (!signedToday && day.DayNum == streak + 1) pulse.Play();
            else { pulse.Stop(); child.localScale = new Vector3(1, 1, 1); }
        }
    }
}

// Stand-in for the DOTween plugin (DG.Tweening): linear tweens run on the frame loop by a hidden runner, then onComplete.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween { public TweenCallback onComplete; }

    public class Tweener : Tween
    {
        // Calls apply(0..1) each frame over duration; stops silently when target is destroyed.
        internal Tweener(UnityEngine.Object target, float duration, Action<float> apply)
        {
            float t = 0;
            StandInRunner.Add(() =>
            {
                if (target == null) return false;
                t += Time.deltaTime;
                // Progress is linear here, while DOTween's default ease is OutQuad; this stub
                // applies no ease.
                float k = duration > 0 && t < duration - 1e-4f ? t / duration : 1f;
                apply(k);
                if (k < 1f) return true;
                onComplete?.Invoke();
                return false;
            });
        }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float k) => a + (b - a) * k;

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            float y0 = t.position.y;
            return new Tweener(t, duration, k => { var p = t.position; t.position = new Vector3(p.x, Lerp(y0, endValue, k), p.z); });
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            float y0 = t.localPosition.y;
            return new Tweener(t, duration, k => { var p = t.localPosition; t.localPosition = new Vector3(p.x, Lerp(y0, endValue, k), p.z); });
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            var s = t.localScale;
            return new Tweener(t, duration, k => t.localScale = new Vector3(Lerp(s.x, endValue, k), Lerp(s.y, endValue, k), Lerp(s.z, endValue, k)));
        }

        // Turns the camera about z by random angles within strength (vibrato changes over the duration), decaying to the start rotation.
        public static Tweener DOShakeRotation(this Camera camera, float duration, float strength, int vibrato)
        {
            var t = camera.transform;
            var start = t.localEulerAngles;
            int seg = -1; float offset = 0;
            return new Tweener(t, duration, k =>
            {
                int s = (int)(k * Math.Max(vibrato, 1));
                if (s != seg) { seg = s; offset = UnityEngine.Random.Range(-strength, strength); }
                t.localEulerAngles = new Vector3(start.x, start.y, k < 1f ? start.z + offset * (1f - k) : start.z);
            });
        }
    }

    // Hidden frame-loop runner for the stand-ins: each step runs once a frame until it returns false.
    internal class StandInRunner : MonoBehaviour
    {
        static StandInRunner instance;
        readonly List<Func<bool>> steps = new List<Func<bool>>();

        internal static void Add(Func<bool> step)
        {
            if (instance == null)
            {
                var go = new GameObject("[StandInRunner]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<StandInRunner>();
            }
            instance.steps.Add(step);
        }

        void Update()
        {
            Exception error = null;
            foreach (var s in steps.ToArray())
            {
                bool keep = false;
                try { keep = s(); } catch (Exception e) { error ??= e; }
                if (!keep) steps.Remove(s);
            }
            if (error != null) ExceptionDispatchInfo.Throw(error);
        }
    }
}

// Stand-in for the I2 MiniGames PrizeWheel: 8 slots; spins its transform about z for spinTime, stops on a slot, then onFinishSpin.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace I2.MiniGames
{
    public class PrizeWheel : MonoBehaviour
    {
        public float spinTime = 3;
        public int spineIndex;
        public UnityEvent onFinishSpin = new UnityEvent();

        bool spinning;
        int slot;
        float elapsed, z0, turn;

        // Spins to slot index (0..7), or a random slot when index is -1; replaces a running spin. Slot i ends at z = 45 * i.
        public void StartSpinning(int index)
        {
            slot = index < 0 ? UnityEngine.Random.Range(0, 8) : index % 8;
            z0 = transform.localEulerAngles.z;
            turn = 3 * 360 + ((slot * 45 - z0) % 360 + 360) % 360;
            elapsed = 0;
            spinning = true;
        }

        void Update()
        {
            if (!spinning) return;
            elapsed += Time.deltaTime;
            float k = spinTime > 0 && elapsed < spinTime - 1e-4f ? elapsed / spinTime : 1f;
            var e = transform.localEulerAngles;
            transform.localEulerAngles = new Vector3(e.x, e.y, k < 1f ? z0 + turn * (1 - (1 - k) * (1 - k)) : slot * 45);
            if (k < 1f) return;
            spinning = false;
            spineIndex = slot;
            onFinishSpin?.Invoke();
        }
    }
}

// Stand-in for CodeStage Anti-Cheat Toolkit: the obscured-values cheating detector, which never reports cheating.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
    public class ObscuredCheatingDetector : MonoBehaviour
    {
        private static Action detectionCallback;

        public static bool IsRunning { get { return detectionCallback != null; } }

        /// <summary>Remembers the callback; no cheating is ever detected, so it is never called.</summary>
        public static void StartDetection(Action callback) { detectionCallback = callback; }
        public static void StopDetection() { detectionCallback = null; }
    }
}

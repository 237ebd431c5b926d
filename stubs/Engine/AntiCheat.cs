// Stand-in for CodeStage Anti-Cheat Toolkit: the obscured-values cheating detector, which never reports cheating.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
    public class ObscuredCheatingDetector : MonoBehaviour
    {
        private static Action detectionCallback;


        /// <summary>Remembers the callback; no cheating is ever detected, so it is never called.</summary>
        public static void StartDetection(Action callback) { detectionCallback = callback; }
    }
}

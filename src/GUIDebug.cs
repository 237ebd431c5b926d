/*
 * Keeps a rolling window of log lines and draws them as stacked labels at the screen's top left on
 * every GUI pass. Get attaches one panel to a GameObject; AddLine and OnGUI take the same lock on
 * the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Markwardt
{
    /// <summary>
    /// The on-screen debug panel: it keeps the last log lines and draws them over the game.
    /// </summary>
    public class GUIDebug : MonoBehaviour
    {
        private const int MaxLines = 40;
        private const float LineHeight = 20f;

        private readonly List<string> lines = new List<string>();

        public static GUIDebug Get(GameObject go)
        {
            GUIDebug panel = go.GetComponent<GUIDebug>();
            // Reuses an existing panel, so repeated calls never add a second one.
            if (panel == null)
            {
                panel = go.AddComponent<GUIDebug>();
            }
            return panel;
        }

        public void AddLine(string line)
        {
            lock (lines)
            {
                lines.Add(line);
                // The 41st line drops the oldest, keeping the newest 40.
                if (lines.Count > MaxLines)
                {
                    lines.RemoveAt(0);
                }
            }
        }

        void OnGUI()
        {
            lock (lines)
            {
                for (int i = 0; i < lines.Count; i++)
                {
                    GUI.Label(new Rect(10f, 10f + i * LineHeight, Screen.width - 20f, LineHeight), lines[i]);
                }
            }
        }
    }
}

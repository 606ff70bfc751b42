using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace BRIREVAN
{
    /// <summary>
    /// Debug line with the frame rate, screen size, input mode and application mode, refreshed
    /// twice a second while the Stats debug flag is set. DebugToggleController runs Start again
    /// each time the flag is toggled.
    /// </summary>
    public class DebugStats : BehaviourBase
    {
        public Text labelStats;

        /// <summary>
        /// Counts the runs of Start, so a new run ends the loop of the previous one.
        /// </summary>
        private int runs;

        public IEnumerator Start()
        {
            int run = ++runs;
            if (!ApplicationManager<GameManager>.DebugFlags.HasFlag(DebugFlags.Stats))
            {
                // Like BoardStats, the component turns itself off without the Stats flag.
                this.enabled = false;
                yield break;
            }

            while (run == runs && ApplicationManager<GameManager>.DebugFlags.HasFlag(DebugFlags.Stats))
            {
                // Frames are counted over half a second of real time, so a paused game (time
                // scale 0) still reports its frame rate.
                int frames = 0;
                float elapsed = 0f;
                while (elapsed < 0.5f)
                {
                    yield return null;
                    frames++;
                    elapsed += Time.unscaledDeltaTime;
                }

                if (run == runs && labelStats != null)
                {
                    labelStats.text = string.Format("FPS:{0,-6:0.0} {1}x{2} Input:{3,-10} Mode:{4} TimeScale:{5}",
                        frames / elapsed,
                        UnityEngine.Screen.width,
                        UnityEngine.Screen.height,
                        Game != null ? Game.InputMode.ToString() : "-",
                        ApplicationManager<GameManager>.Mode,
                        Time.timeScale);
                }
            }
        }
    }
}

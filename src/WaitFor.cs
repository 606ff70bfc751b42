using UnityEngine;

namespace BRIREVAN
{
    /// <summary>
    /// Yield instructions for coroutines.
    /// </summary>
    public static class WaitFor
    {
        /// <summary>
        /// Waits the given seconds of scaled game time, so Time.timeScale speeds it up or slows
        /// it down.
        /// </summary>
        public static WaitForSeconds Seconds(float seconds)
        {
            return new WaitForSeconds(seconds);
        }
    }
}

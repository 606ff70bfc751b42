using System;

namespace BRIREVAN.Audio
{
    /// <summary>
    /// The beats a BeatObserver sees in the current frame.
    /// </summary>
    [Flags]
    public enum BeatMask
    {
        /// <summary>
        /// A beat that synced tracks start on.
        /// </summary>
        Sync = 1
    }
}

using BRIREVAN.Cloud;
using FullSerializer;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Game progress exchanged with the cloud under CloudKey.Game.
    /// </summary>
    public class GameSyncEvent : CloudEvent
    {
        public GameSyncEvent()
        {
            CloudKey = CloudKey.Game;
        }

        [fsProperty]
        public int LevelNumber { get; set; }

        [fsProperty]
        public int Turn { get; set; }

        /// <summary>
        /// The game snapshot (see GameManager.BuildSnapshot).
        /// </summary>
        [fsProperty]
        public string Snapshot { get; set; }
    }
}

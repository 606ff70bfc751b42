using BRIREVAN.Boards;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised to start or stop the sound of the token at a coordinate.
    /// </summary>
    public class BoardTokenSoundEvent : Event
    {
        public IBoard Board { get; set; }

        public Coordinate Coordinate { get; set; }

        /// <summary>
        /// False stops the sound.
        /// </summary>
        public bool SoundOn { get; set; }
    }
}

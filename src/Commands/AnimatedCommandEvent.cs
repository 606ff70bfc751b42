using BRIREVAN.Events;
using BRIREVAN.Extensions;
using BRIREVAN.Actions;

namespace BRIREVAN.Commands
{
    /// <summary>
    /// Repetitive animations with multiple properties do not work well (can't shake twice ie. transform.position).
    /// 
    /// Repetitive animations with the same properties will overwrite existing animations. 
    /// 
    /// Coming up with a Command Player agnostic design is not workable, since sequentially running animations require tracking in order to update properly.
    /// 
    /// This type can be serialized and played by the CommandPlayer.
    /// </summary>
    public class AnimatedCommandEvent : CommandEvent
    {
        #region Public members

        /// <summary>
        /// Ping-pong <see cref="BRIREVAN.Animations.Length"/> amongst two anchors for the specified <see cref="BRIREVAN.Animations.Interval"/>.
        /// Variant of DOTween.Path, which varies it's <see cref="BRIREVAN.Animations.Length"/> along the specified <see cref="BRIREVAN.Animations.PathSegment"/>.
        /// 
        /// Wobble methods in Game Programming Gem 5 bounce multipliers (.9, 1.1) along a path, 
        /// </summary>
        public Ping Ping { get; set; }
        /// <summary>
        /// Shake, Hide, Show and Text are serialized with the command's type name and replayed
        /// together.
        /// </summary>
        public ShakePosition Shake { get; set; }
        public Hide Hide { get; set; }
        public Show Show { get; set; }
        public Text Text { get; set; }

        #endregion
    }
}

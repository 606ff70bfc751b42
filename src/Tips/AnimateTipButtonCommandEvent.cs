using BRIREVAN.Commands;

namespace BRIREVAN.Tips
{
    /// <summary>
    /// Asks the tip button to animate; the button answers with a handled copy.
    /// </summary>
    public class AnimateTipButtonCommandEvent : CommandEvent
    {
    }
}

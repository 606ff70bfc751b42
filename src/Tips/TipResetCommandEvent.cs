using BRIREVAN.Commands;

namespace BRIREVAN.Tips
{
    /// <summary>
    /// Resets the viewed tips; listeners act on handled events only.
    /// </summary>
    public class TipResetCommandEvent : CommandEvent
    {
    }
}

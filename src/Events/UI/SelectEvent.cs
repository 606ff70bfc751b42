using UnityEngine.UI;
using BRIREVAN.Commands;

namespace BRIREVAN.Events.UI
{
    /// <summary>
    /// Raised when a UI element is selected.
    /// </summary>
    public class SelectEvent : CommandEvent
    {
        public Selectable Selectable { get; set; }

        public string Hint { get; set; }
    }
}

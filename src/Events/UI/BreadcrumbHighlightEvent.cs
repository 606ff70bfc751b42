using BRIREVAN.Commands;

namespace BRIREVAN.Events.UI
{
    /// <summary>
    /// Highlights one crumb of the breadcrumbs.
    /// </summary>
    public class BreadcrumbHighlightEvent : CommandEvent
    {
        public int Index { get; set; }

        public int CrumbCount { get; set; }
    }
}

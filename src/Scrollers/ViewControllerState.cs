namespace BRIREVAN.Scrollers
{
    /// <summary>
    /// Defines the states for a view controller.
    /// </summary>
    public enum ViewControllerState
    {
        /// <summary>
        /// None is zero and the default; Fetching follows Ready at 300.
        /// </summary>
        None = 000,
        Loading = 100,
        Ready = 200,
        Fetching = 300
    }
}

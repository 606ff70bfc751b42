namespace BRIREVAN.UI
{
    /// <summary>
    /// Defines UI screen states.
    /// </summary>
    public enum ScreenState
    {
        /// <summary>
        /// Values rise in lifecycle order: Opening, Active, Closing, Inactive.
        /// </summary>
        None = 0,
        Opening = 100,
        Active = 200,
        Closing = 300,
        Inactive = 400
    }
}

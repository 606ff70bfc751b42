namespace BRIREVAN.Boards
{
    /// <summary>
    /// Kinds of short pulse a board plays on one token.
    /// </summary>
    public enum TokenPulseKind
    {
        /// <summary>
        /// A quick scale up and back, as when the cursor lands on the token.
        /// </summary>
        Punch
    }
}

namespace BRIREVAN.Players
{
    /// <summary>
    /// Classes that define factories for players.
    /// </summary>
    public interface IPlayerFactory
    {
        /// <summary>
        /// Create the specified product code.
        /// </summary>
        /// <param name="code">Code.</param>
        IPlayer Create(ProductCode code);

        /// <summary>
        /// Create this instance.
        /// </summary>
        IPlayer Create();
    }
}

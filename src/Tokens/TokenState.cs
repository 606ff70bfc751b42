namespace BRIREVAN.Tokens
{
    /// <summary>
    /// A token is Ready when it rests at its location and Moving while it travels there.
    /// </summary>
    public enum TokenState
    {
        Ready,
        Moving
    }
}

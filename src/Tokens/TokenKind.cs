namespace BRIREVAN.Tokens
{
    /// <summary>
    /// The family a token belongs to; each product uses its own kinds.
    /// </summary>
    public enum TokenKind
    {
        None,
        Stone,
        Card,
        Particle,
        Proto,
        Void
    }
}

namespace BRIREVAN.Tokens
{
    /// <summary>
    /// Numbers of the named proto tokens; particles use the numbers 1 to 14 below them.
    /// </summary>
    public enum TokenName
    {
        PipLower = 16,
        PipMiddle = 17,
        PipHigher = 18,
        OmegaLower = 19,
        OmegaHigher = 20
    }
}

namespace BRIREVAN.Tokens.Poker
{
    /// <summary>
    /// A playing card on the poker board: Flavor is the suit and Number the rank (2 to 14, ace
    /// high); the owner's colour tints a claimed card.
    /// </summary>
    public class Token : BRIREVAN.Tokens.Token
    {
    }
}

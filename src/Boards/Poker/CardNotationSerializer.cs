using BRIREVAN.Tokens;

namespace BRIREVAN.Boards.Poker
{
    /// <summary>
    /// Writes a card in short notation: rank (2-9, T, J, Q, K, A), suit (h, d, c, s), then the
    /// owner if the card is claimed; for example "Th", "AsP1". Other tokens are written by number.
    /// </summary>
    public class CardNotationSerializer
    {
        const string Ranks = "23456789TJQKA";

        public string ToNotation(TokenSerializer card)
        {
            if (card == null)
            {
                return "-";
            }
            string notation;
            if (card.Kind == TokenKind.Card && card.Number >= 2 && card.Number <= 14)
            {
                notation = string.Format("{0}{1}", Ranks[card.Number - 2], Suit(card.Flavor));
            }
            else
            {
                notation = card.Number.ToString();
            }
            return notation + (card.Owner ?? string.Empty);
        }

        static string Suit(TokenFlavor flavor)
        {
            switch (flavor)
            {
                case TokenFlavor.Heart: return "h";
                case TokenFlavor.Diamond: return "d";
                case TokenFlavor.Club: return "c";
                case TokenFlavor.Spade: return "s";
                default: return "?";
            }
        }
    }
}

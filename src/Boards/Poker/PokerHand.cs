namespace BRIREVAN.Boards.Poker
{
    /// <summary>
    /// Poker hands from worst to best; the LocalizationKey of a hand is 10000 plus its value.
    /// With two decks and a hole card, five of a kind can be dealt.
    /// </summary>
    public enum PokerHand
    {
        NoHand = 0,
        Pair = 1,
        TwoPair = 2,
        ThreeOfAKind = 3,
        Straight = 4,
        Flush = 5,
        FullHouse = 6,
        FourOfAKind = 7,
        StraightFlush = 8,
        FiveOfAKind = 9,
        RoyalFlush = 10
    }
}

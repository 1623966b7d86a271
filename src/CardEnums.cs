/// <summary>
/// Card rank as numbered by the server: n % 13, the ace first
/// </summary>
public enum CardRankEnum
{
    Ace = 0,
    Card2,
    Card3,
    Card4,
    Card5,
    Card6,
    Card7,
    Card8,
    Card9,
    Card10,
    Jack,
    Queen,
    King
}

/// <summary>
/// Card suit as numbered by the server: n / 13
/// </summary>
public enum CardSuitEnum
{
    Clubs = 0,
    Diamonds,
    Hearts,
    Spades
}

/// <summary>
/// Poker hands from the weakest; the names are the localization keys "FriendPanel.&lt;name&gt;"
/// </summary>
public enum RankingEnum
{
    HighCard = 0,
    Pair,
    TwoPair,
    ThreeOfAKind,
    Straight,
    Flush,
    FullHouse,
    FourOfAKind,
    StraightFlush,
    RoyalFlush
}

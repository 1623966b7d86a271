using System.Collections.Generic;
using System.Linq;
using Xunit;

public class RankingTests
{
    // "Th" is the ten of hearts; ranks follow CardRankEnum (ace first), suits CardSuitEnum.
    private static List<Card> Hand(string cards)
    {
        return cards.Split(' ')
            .Select(c => new Card((CardRankEnum)"A23456789TJQK".IndexOf(c[0]), (CardSuitEnum)"cdhs".IndexOf(c[1])))
            .ToList();
    }

    [Theory]
    [InlineData("Th Jh Qh Kh Ah 2c 3d", RankingEnum.RoyalFlush)]
    [InlineData("5h 6h 7h 8h 9h Kc 2d", RankingEnum.StraightFlush)]
    [InlineData("Ah 2h 3h 4h 5h Kc 9d", RankingEnum.StraightFlush)]
    [InlineData("9c 9d 9h 9s Kc 2d 3h", RankingEnum.FourOfAKind)]
    [InlineData("9c 9d 9h Kc Kd 2s 3h", RankingEnum.FullHouse)]
    [InlineData("2h 5h 9h Jh Kh 3c 4d", RankingEnum.Flush)]
    [InlineData("5c 6d 7h 8s 9c Kd 2h", RankingEnum.Straight)]
    [InlineData("Ac 2d 3h 4s 5c Kd 9h", RankingEnum.Straight)]
    [InlineData("9c 9d 9h Kc 2d 4s 7h", RankingEnum.ThreeOfAKind)]
    [InlineData("9c 9d Kc Kd 2s 4h 7c", RankingEnum.TwoPair)]
    [InlineData("9c 9d Kc 2d 4s 7h Jc", RankingEnum.Pair)]
    [InlineData("2c 5d 9h Jc Kd 3s 7h", RankingEnum.HighCard)]
    public void RanksEachCategory(string cards, RankingEnum expected)
    {
        Assert.Equal(expected, RankingUtil.Ranking(Hand(cards)));
    }

    [Theory]
    // a run of seven with one off-suit card in it is a flush and a straight, not a straight flush
    [InlineData("5h 6h 7h 8s 9h Th Jh", RankingEnum.Flush)]
    // the off-suit five met first must not hide the hearts' run
    [InlineData("5c 5h 6h 7h 8h 9h Kd", RankingEnum.StraightFlush)]
    // the ace of another suit does not make a royal flush
    [InlineData("9h Th Jh Qh Kh As 2c", RankingEnum.StraightFlush)]
    public void StraightFlushNeedsOneSuit(string cards, RankingEnum expected)
    {
        Assert.Equal(expected, RankingUtil.Ranking(Hand(cards)));
    }
}

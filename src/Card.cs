/*
 * Models playing cards and classifies a hand of any size into a poker ranking. Ranking tries each
 * Check method from strongest hand to weakest and returns the first that matches. The checks share
 * CheckPair, which finds a rank held by exactly a given number of cards, and two sequence checks
 * that differ only in ordering. CheckSequence orders by IntRank, where rank value 0 sorts highest;
 * CheckLoopSequence uses raw enum values, where it sorts lowest. Cards are compared by rank and
 * suit through the overridden Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class Card
{
    public CardRankEnum Rank;
    public CardSuitEnum Suit;

    /// <summary>
    /// Decodes an index: the remainder by 13 picks the rank and each block of 13 picks a suit, so n
    /// = 27 gives rank value 1 and suit value 2.
    /// </summary>
    public Card(int n)
    {
        Rank = (CardRankEnum) (n % 13);
        Suit = (CardSuitEnum) (n / 13);
    }

    public Card(CardRankEnum rank, CardSuitEnum suit)
    {
        Rank = rank;
        Suit = suit;
    }

    /// <summary>
    /// Reorders ranks for comparison: enum value 0 becomes 12, the top, and every other value drops
    /// by one, so values 1..12 map to 0..11.
    /// </summary>
    public int IntRank
    {
        get
        {
            if ((int) Rank == 0)
                return 12;

            return (int) Rank - 1;
        }
    }

    /// <summary>
    /// Equal rank and suit make two cards equal; List.Contains and RemoveAll below rely on this, so
    /// two copies of the same card count once.
    /// </summary>
    public override bool Equals(object obj)
    {
        Card card = (Card) obj;
        return Rank == card.Rank && Suit == card.Suit;
    }

    public override string ToString()
    {
        return Rank + " " + Suit;
    }
}

public class Interval
{
    public int first;
    public int last;
}

public static class RankingUtil
{
    /// <summary>
    /// The first match wins, so order matters: a royal flush is also a flush and must be tested
    /// before it.
    /// </summary>
    public static RankingEnum Ranking(List<Card> cards)
    {
        if (CheckRoyalFlush(cards))
            return RankingEnum.RoyalFlush;

        if (CheckStraightFlush(cards))
            return RankingEnum.StraightFlush;

        if (CheckFourOfAKind(cards))
            return RankingEnum.FourOfAKind;

        if (CheckFullHouse(cards))
            return RankingEnum.FullHouse;

        if (CheckFlush(cards))
            return RankingEnum.Flush;

        if (CheckStraight(cards))
            return RankingEnum.Straight;

        if (CheckThreeOfAKind(cards))
            return RankingEnum.ThreeOfAKind;

        if (CheckTwoPair(cards))
            return RankingEnum.TwoPair;

        if (CheckOnePair(cards))
            return RankingEnum.Pair;

        return RankingEnum.HighCard;
    }

    /// <summary>
    /// The 10 through Ace ranks must all be present in one suit.
    /// </summary>
    public static bool CheckRoyalFlush(List<Card> cards)
    {
        return cards.GroupBy(it => it.Suit).Any(suit =>
        {
            List<CardRankEnum> ranks = ToRankEnumList(suit.ToList());

            return ranks.Contains(CardRankEnum.Card10) && ranks.Contains(CardRankEnum.Jack) &&
                   ranks.Contains(CardRankEnum.Queen) && ranks.Contains(CardRankEnum.King) &&
                   ranks.Contains(CardRankEnum.Ace);
        });
    }

    public static bool CheckStraightFlush(List<Card> cards)
    {
        return CheckSequence(cards, 5, true) || CheckLoopSequence(cards, 5, true);
    }

    public static bool CheckFourOfAKind(List<Card> cards)
    {
        return CheckPair(cards, 4).Count != 0;
    }

    public static bool CheckFullHouse(List<Card> cards)
    {
        List<Card> findCards = new List<Card>(cards);
        List<Card> three = CheckPair(findCards, 3);
        if (three.Count != 0)
        {
            findCards.RemoveAll(three.Contains);
            // CheckPair wants exactly two of a rank, so a second triple can't match at first;
            // dropping the front card repeats the search. With 7,7,7,9,9,9 the sevens are removed,
            // 9,9,9 finds no pair, and after one drop 9,9 does.
            while (findCards.Count >= 2)
            {
                List<Card> two = CheckPair(findCards, 2);
                if (two.Count != 0)
                    return true;

                findCards.RemoveAt(0);
            }
        }

        return false;
    }

    /// <summary>
    /// For each card it gathers every card of the same suit, counting equal cards once; five or
    /// more of one suit is a flush. The list is cleared before the next card is tried.
    /// </summary>
    public static bool CheckFlush(List<Card> cards)
    {
        List<Card> findCards = new List<Card>();
        foreach (Card card1 in cards)
        {
            foreach (Card card2 in cards)
            {
                if (card1.Suit != card2.Suit) continue;
                if (!findCards.Contains(card1))
                    findCards.Add(card1);
                if (!findCards.Contains(card2))
                    findCards.Add(card2);
            }

            if (findCards.Count >= 5)
                return true;

            findCards.Clear();
        }

        return false;
    }

    public static bool CheckStraight(List<Card> cards)
    {
        return CheckSequence(cards, 5, false) || CheckLoopSequence(cards, 5, false);
    }

    public static bool CheckThreeOfAKind(List<Card> cards)
    {
        return CheckPair(cards, 3).Count != 0;
    }

    public static bool CheckTwoPair(List<Card> cards)
    {
        List<Card> findCards = new List<Card>(cards);
        List<Card> pair = CheckPair(findCards, 2);
        if (pair != null)
        {
            // Removing the first pair's cards before the second search keeps one rank from
            // counting as both pairs.
            findCards.RemoveAll(pair.Contains);
            List<Card> secondPair = CheckPair(findCards, 2);
            if (secondPair.Count != 0)
                return true;
        }

        return false;
    }

    public static bool CheckOnePair(List<Card> cards)
    {
        return CheckPair(cards, 2).Count != 0;
    }

    /// <summary>
    /// The strict comparison keeps the first of tied cards, and an empty list throws at cards[0].
    /// </summary>
    public static Card HighCard(List<Card> cards)
    {
        Card card = cards[0];
        foreach (Card card1 in cards)
        {
            if (card1.IntRank > card.IntRank)
                card = card1;
        }

        return card;
    }

    /// <summary>
    /// Counts consecutive IntRank steps over a rank-deduplicated, sorted list; the first step
    /// counts as two cards, so four steps give a run of 5. With compareSuit the run is looked for
    /// within each suit's cards separately.
    /// </summary>
    public static bool CheckSequence(IEnumerable<Card> cards, int sequenceSize, bool compareSuit)
    {
        if (compareSuit)
            return cards.GroupBy(it => it.Suit).Any(suit => CheckSequence(suit, sequenceSize, false));

        IEnumerable<Card> list = GetOrderedCardList(cards);
        int prev = 0;
        Card prevCard = null;
        // Ranks are distinct after ordering, so each step is either exactly one rank up or a gap.
        foreach (var card in list)
        {
            if (prevCard != null)
            {
                if (card.IntRank - prevCard.IntRank == 1)
                {
                    if (prev == 0)
                        prev++;
                    prev++;
                }
                else
                {
                    // A gap checks the run that just ended before resetting, so a long run is not
                    // lost to a shorter one after it.
                    if (prev >= sequenceSize)
                        return true;
                    prev = 0;
                }
            }

            prevCard = card;
        }

        // The last run has no gap after it, so its length is checked here.
        return prev >= sequenceSize;
    }

    public static bool CheckLoopSequence(IEnumerable<Card> cards, int sequenceSize, bool compareSuit)
    {
        if (compareSuit)
            return cards.GroupBy(it => it.Suit).Any(suit => CheckLoopSequence(suit, sequenceSize, false));

        // Raw Rank values put the rank with value 0, which IntRank ranks highest, at the start
        // here, so it can begin a run with values 1 to 4.
        IEnumerable<Card> list = GetOrderedLoopCardList(cards);
        int prev = 0;
        Card prevCard = null;
        foreach (var card in list)
        {
            if (prevCard != null)
            {
                if ((int) card.Rank - (int) prevCard.Rank == 1)
                {
                    if (prev == 0)
                        prev++;
                    prev++;
                }
                else
                {
                    if (prev >= sequenceSize)
                        return true;
                    prev = 0;
                }
            }

            prevCard = card;
        }

        return prev >= sequenceSize;
    }

    /// <summary>
    /// Returns the first card's group when that card and the others of its rank number exactly
    /// pairSize; otherwise it returns an empty list. A rank held by four cards therefore never
    /// matches a search for three.
    /// </summary>
    static List<Card> CheckPair(List<Card> cards, int pairSize)
    {
        List<Card> findCards = new List<Card>();
        foreach (var card1 in cards)
        {
            findCards.Add(card1);

            foreach (var card2 in cards)
            {
                // The Equals test skips card1 itself and any copy of it with the same suit.
                if (card1.Equals(card2) || card1.Rank != card2.Rank) continue;
                findCards.Add(card2);
            }

            if (findCards.Count == pairSize)
                return findCards;

            findCards.Clear();
        }

        return findCards;
    }

    /// <summary>
    /// Keeps one card per rank, the first one met; CheckSequence passes one suit's cards at a time
    /// when suits matter.
    /// </summary>
    public static IEnumerable<Card> GetOrderedCardList(IEnumerable<Card> cards)
    {
        List<Card> list = new List<Card>();
        foreach (var card in cards)
        {
            if (!list.Exists(n => n.IntRank == card.IntRank))
                list.Add(card);
        }

        // The comparer never returns 0; ranks are unique after the filter above, so no two cards
        // compare equal.
        list.Sort((x, y) => (x.IntRank < y.IntRank ? -1 : 1));

        return list;
    }

    public static IEnumerable<Card> GetOrderedLoopCardList(IEnumerable<Card> cards)
    {
        List<Card> list = new List<Card>();
        foreach (var card in cards)
        {
            if (!list.Exists(n => n.Rank == card.Rank))
                list.Add(card);
        }

        list.Sort((x, y) => (x.Rank < y.Rank ? -1 : 1));

        return list;
    }

    static List<CardRankEnum> ToRankEnumList(List<Card> cards)
    {
        return
            cards.ConvertAll<CardRankEnum>(delegate(Card it) { return it.Rank; });
    }
}

/*
 * Writes Thrift messages to memory with the binary protocol and reads them back into new
 * instances. The round trips check that nested lists, signed bytes, 64-bit numbers, doubles, enum
 * lists and unset-field flags all survive.
 */
using System.Collections.Generic;
using Net.Protocol;
using Thrift.Protocol;
using Thrift.Transport;
using Xunit;

public class ProtocolTests
{
    /// <summary>
    /// Writes into one memory buffer, then reads a fresh T from a second buffer made from the
    /// written bytes. Writing and reading use the same protocol, so any field lost or misread in
    /// either direction shows up in the result.
    /// </summary>
    private static T RoundTrip<T>(TBase message) where T : TBase, new()
    {
        var output = new TMemoryBuffer();
        message.Write(new TBinaryProtocol(output));
        var result = new T();
        result.Read(new TBinaryProtocol(new TMemoryBuffer(output.GetBuffer())));
        return result;
    }

    [Fact]
    public void WinnersKeepBankWinnersSidePotsAndCards()
    {
        var winners = new Winners
        {
            GeneralBank = 1500,
            ModuloSeat = 3,
            GeneralBankWinners = new List<UserWin> { new UserWin { UserId = new UserId { Id = 77 }, Win = 1400, Seat = 3 } },
            SidePots = new List<SidePot>
            {
                new SidePot { SidePotValue = 600, ModuloSeat = 1, Winners = new List<UserWin> { new UserWin { Win = 600, Seat = 1 } } }
            },
            PlayersCards = new List<PlayerCards> { new PlayerCards { Seat = 1, Cards = new List<sbyte> { 12, -1 } } },
            WinMessage = "Flush"
        };

        var read = RoundTrip<Winners>(winners);

        Assert.Equal(1500, read.GeneralBank);
        Assert.Equal(3, read.ModuloSeat);
        Assert.Equal(77, read.GeneralBankWinners[0].UserId.Id);
        Assert.Equal(1400, read.GeneralBankWinners[0].Win);
        Assert.Equal(3, read.GeneralBankWinners[0].Seat);
        Assert.Equal(600, read.SidePots[0].SidePotValue);
        Assert.Equal(1, read.SidePots[0].Winners[0].Seat);
        // The -1 card survives because Cards holds signed bytes.
        Assert.Equal(new List<sbyte> { 12, -1 }, read.PlayersCards[0].Cards);
        Assert.Equal("Flush", read.WinMessage);
        // potRake was never set, so its isset flag stays false after reading.
        Assert.False(read.__isset.potRake);
    }

    [Fact]
    public void GameProfileKeepsBuffsAndNumbers()
    {
        var profile = new GameProfile
        {
            Level = 7,
            CurrentXP = 1L << 40,
            RfPointsTotalDouble = 2.5,
            Buffs = new List<Buff> { new Buff { Type = BuffType.buff_vip }, new Buff { Type = BuffType.buff_xp } }
        };

        var read = RoundTrip<GameProfile>(profile);

        Assert.Equal(7, read.Level);
        // 1 << 40 is beyond the 32-bit range, so this shows CurrentXP travels as a 64-bit value.
        Assert.Equal(1L << 40, read.CurrentXP);
        Assert.Equal(2.5, read.RfPointsTotalDouble);
        Assert.Equal(new[] { BuffType.buff_vip, BuffType.buff_xp }, read.Buffs.ConvertAll(b => b.Type));
    }
}

using System.Collections.Generic;
using System.Linq;
using Xunit;

// The bots' choices (GameAI and the lay-off check they ask), in-process; taking the pile through the host.
[Collection("statics")]
public class BotTests
{
    [Theory]
    [InlineData(new[] { 6, 40, 20 }, false, 40)]    // a three goes first
    [InlineData(new[] { 12, 6, 2 }, false, 2)]      // not opened: the cheapest card
    [InlineData(new[] { 2, 6, 12 }, true, 12)]      // opened: the dearest card
    [InlineData(new[] { 52, 2 }, false, 2)]         // the joker is kept
    public void Discard_Choice(int[] cards, bool opened, int thrown)
    {
        GameCore.playerData_didOpenned = new bool[4];
        GameCore.playerData_didOpenned[1] = opened;
        Assert.Equal(thrown, GameAI.findThrowTile(cards.ToList(), 1));
    }

    // The team's meld of 6s (rank 4); the seat holds `held` cards and asks whether `card` goes on it.
    [Theory]
    [InlineData(1, new[] { 4, 17, 30 }, 5, 43, true)]
    [InlineData(1, new[] { 4, 17, 30 }, 5, 44, false)]            // another rank
    [InlineData(1, new[] { 4, 17, 52, 0 }, 5, 13, false)]         // a wild on a meld as wild as natural
    [InlineData(1, new[] { 4, 17, 30 }, 3, 43, false)]            // three left: kept for a longer meld
    [InlineData(1, new[] { 4, 17, 30, 43 }, 3, 30, true)]
    [InlineData(1, new[] { 4, 17, 30, 43, 4 }, 2, 30, false)]     // two left, no canasta: only a card that makes one
    [InlineData(3, new[] { 4, 17, 30, 43, 4, 17 }, 2, 30, true)]  // the seventh 6
    [InlineData(0, new[] { 4, 17, 30 }, 2, 43, true)]             // the person is not held back
    public void LayOff_ABotKeepsItsLastCardsUnlessTheyMakeACanasta(int seat, int[] meld, int held, int card, bool laid)
    {
        Parts.Rules();
        Parts.Manager();
        GameCore.playerData_didOpenned = new bool[4];
        GameCore.middleCardSetList = new List<MiddleCardSet> { Parts.Meld(meld) };
        GameCore.middleCardSetList2 = new List<MiddleCardSet> { Parts.Meld(meld) };
        GameLogic.resetGameElements();
        for (int i = 0; i < held; i++) GameLogic.playerCards[seat, i] = 9;
        Assert.Equal(laid, GamePlayHelper.singleBotTileIsCheck(card, seat));
    }

    // Seed 68: at the person's 11th turn bot 1, short of cards, lays the 2 of spades; the largest of its
    // team's melds under seven refuses a wild from a bot that short, so the 2 goes on another meld (+20).
    [Fact]
    public void ABotsWildCard_GoesOnAnotherMeld_WhenThePickedOneRefusesIt()
    {
        var s = HostRun.Shows(HostRun.Run("wait 15\n" + HostRun.Times("click Deck\nwait 2\nclick Card_0\nclick Discard\nwait 12\n", 11) + "show", 68, HostRun.LaterPrefs()).Out);
        Assert.Equal(108, HostRun.Cards(s[0]));
        Assert.Contains("Opponents \"Opponents(630)\"", s[0]);
    }

    // Bot 1 takes the discard pile after the person's first turn: seed 57 a pile of 3, seed 9 of 2.
    [Theory]
    [InlineData(57)]
    [InlineData(9)]
    public void TakingThePile_KeepsThe108Cards(int seed)
    {
        var s = HostRun.Shows(HostRun.Run("wait 6\nclick Deck\nwait 2\nclick Card_0\nclick Discard\nwait 12\nshow", seed, HostRun.LaterPrefs()).Out);
        Assert.Equal(108, HostRun.Cards(s[0]));
    }
}

using System.Linq;
using Xunit;
using static HostRun;

// Jobs of a turn: draw (red threes), select, meld, add to a meld, take the pile, discard and the
// bots' turns, sorting, the hover area. Each seed was chosen for the hand it deals.
public class PlayTests
{
    // Seed 49: the person's turn comes at about 5 s; the hand holds 9h 9c 9d, the joker and 5s.
    const string Draw49 = "wait 6\nclick Deck\nwait 2\n";

    [Fact]
    public void DrawFromDeck_RedThreeScoresAndDrawsAgain()
    {
        // Seed 31: the first card drawn is a red three.
        var s = Shows(Run("wait 6\nshow\nclick Deck\nwait 1\nshow", 31, LaterPrefs()).Out);
        Assert.Equal(11, Hand(s[0]).Length);
        Assert.Contains("DeckCount \"62\"", s[0]);
        Assert.Contains("RedThree0 [red_three] a=0\n", s[0]);
        Assert.Equal(12, Hand(s[1]).Length);
        Assert.Contains("DeckCount \"60\"", s[1]);
        Assert.Contains("RedThree0 [red_three]\n", s[1]);
        Assert.Contains("OurTeam \"Our team(100)\"", s[1]);
        Assert.Contains("Warning \"Red three! 100 points, and you get another card.\"", s[1]);
    }

    [Fact]
    public void SelectAndUnselect_CountPoints_AndWarnOnMismatch()
    {
        var s = Shows(Run(Draw49 + "click Card_3\nshow\nclick Card_3\nshow\nclick Card_3\nclick Card_1\nshow", 49, LaterPrefs()).Out);
        Assert.Contains("Card_3 [kupa_8]\n      SetImage [selected] a=0.4", s[0]);
        Assert.Contains("OpenCounter \"10/50\"", s[0]);
        Assert.Contains("Card_3 [kupa_8]\n      SetImage [selected] a=0\n", s[1]);
        Assert.Contains("OpenCounter \"0/50\"", s[1]);
        // A 5 after a 9: warned, and the selection starts again from the 5.
        Assert.Contains("Warning \"This card doesn't match the selected cards.\"", s[2]);
        Assert.Contains("Card_3 [kupa_8]\n      SetImage [selected] a=0\n", s[2]);
        Assert.Contains("Card_1 [maca_4]\n      SetImage [selected] a=0.4", s[2]);
        Assert.Contains("OpenCounter \"5/50\"", s[2]);
    }

    [Fact]
    public void OpenHand_RefusesBeforeTheDraw_ThenMeldsTheSelectedCards()
    {
        var s = Shows(Run("wait 6\nclick Card_3\nclick Card_6\nclick Card_0\nclick OpenHand\nshow\nclick Deck\nwait 2\nclick OpenHand\nwait 3\nshow", 49, LaterPrefs()).Out);
        Assert.Contains("Warning \"Draw a card first, from the deck or the discard pile.\"", s[0]);
        Assert.DoesNotContain("Element_", s[0]);
        Assert.Contains("WarningPanel [warning_panel] a=0\n    Warning \"\" a=0", s[1]);
        Assert.Contains("OurMelds [melds_area]\n    Element_0_0 [kupa_8]\n    Element_0_1 [sinek_8]\n    Element_0_2 [joker]\n", s[1]);
        Assert.Equal(9, Hand(s[1]).Length);
        Assert.DoesNotContain("joker", Hand(s[1]));
        Assert.Contains("OurTeam \"Our team(70)\"", s[1]);
    }

    [Fact]
    public void AddToAMeld()
    {
        var s = Shows(Run(Draw49 + "click Card_3\nclick Card_6\nclick Card_0\nclick OpenHand\nwait 3\nclick Card_9\nclick OpenHand\nwait 3\nshow", 49, LaterPrefs()).Out)[0];
        Assert.Contains("    Element_0_2 [joker]\n    Element_0_3 [karo_8]\n", s);
        Assert.Equal(8, Hand(s).Length);
        Assert.DoesNotContain("karo_8", Hand(s));
        // 9h 9c joker (70) and the 9d (10): the added card counts once.
        Assert.Contains("OurTeam \"Our team(80)\"", s);
    }

    [Fact]
    public void TakeTheDiscardPile()
    {
        // Seed 42: the pile is 3s, Jd, 9d with Ah on top; the hand holds As and Ad.
        var s = Shows(Run("wait 14\nshow\nclick Card_0\nclick Card_9\nclick Discard\nclick OpenHand\nwait 4\nshow", 42, LaterPrefs()).Out);
        Assert.Equal(new[] { "maca_2", "karo_10", "karo_8", "kupa_13" }, Pile(s[0]));
        Assert.Empty(Pile(s[1]));
        var hand = Hand(s[1]);
        Assert.Equal(12, hand.Length);
        Assert.Contains("maca_2", hand); Assert.Contains("karo_10", hand); Assert.Contains("karo_8", hand);
        Assert.DoesNotContain("maca_13", hand);
        Assert.Contains("Element_0_3 [kupa_13]", s[1]);
    }

    [Fact]
    public void Discard_ThenTheThreeBotsPlay_BackToYou()
    {
        var s = Shows(Run(Draw49 + "click Card_11\nclick Discard\nwait 1\nshow\nwait 12\nshow", 49, LaterPrefs()).Out);
        Assert.Equal(11, Hand(s[0]).Length);
        Assert.DoesNotContain("kupa_6", Hand(s[0]));
        Assert.Contains("kupa_6", Pile(s[0]));
        Assert.Contains("ArrowPull [arrow] a=0\n", s[0]);
        // Each bot drew, melded and discarded; then it is the person's turn again.
        foreach (var bot in new[] { "Bot1Count", "Bot2Count", "Bot3Count" }) Assert.DoesNotContain(bot + " \"11\"", s[1]);
        Assert.True(Pile(s[1]).Length > Pile(s[0]).Length);
        Assert.Contains("ArrowPull [arrow]\n", s[1]);
    }

    [Fact]
    public void SortBySetsAndByPairs_AndUncheckAll()
    {
        // Seed 3: the hand holds a pair of identical 9h.
        var s = Shows(Run("wait 6\nclick SortSets\nwait 2\nshow\nclick SortPairs\nwait 2\nshow\nclick Card_4\nclick Card_5\nclick Card_6\nshow\nclick Uncheck\nshow", 3, LaterPrefs()).Out);
        Assert.Equal("karo_1 kupa_1 karo_6 maca_6 kupa_8 kupa_8 maca_2 karo_3 maca_4 karo_10 kupa_13", string.Join(" ", Hand(s[0])));
        Assert.Equal("kupa_8 kupa_8 karo_1 karo_3 karo_6 karo_10 kupa_1 kupa_13 maca_2 maca_4 maca_6", string.Join(" ", Hand(s[1])));
        Assert.Contains("  Uncheck\n", s[2]);
        Assert.Equal(3, s[2].Split("a=0.4").Length - 1);
        Assert.DoesNotContain("  Uncheck\n", s[3]);
        Assert.DoesNotContain("a=0.4", s[3]);
        Assert.Contains("OpenCounter \"0/50\"", s[3]);
    }

    [Fact]
    public void SortingAHandOf14_KeepsEveryCardInTheRows()
    {
        // Seed 3: draw and discard, then take the pile of six with Ah and a 2: 14 cards in hand.
        var (o, e) = Run("wait 6\nclick Deck\nwait 2\nclick Card_0\nclick Discard\nwait 14\nclick Card_3\nclick Card_10\nclick Discard\nclick OpenHand\nwait 4\n" +
            "click SortPairs\nwait 2\nshow\nclick SortSets\nwait 2\nclick SortSets\nwait 2\nclick SortPairs\nwait 2\nshow", 3, LaterPrefs());
        var s = Shows(o);
        // The rows are laid out (and drawn) upper then middle, so the pair of kupa_8 comes first.
        foreach (var show in s) Assert.Equal(new[] { "kupa_8", "kupa_8" }, Hand(show).Take(2));
        Assert.Equal(14, Hand(s[1]).Length);
        Assert.DoesNotContain("null geldi", e);
        Assert.DoesNotContain("Exception", e);
    }
}

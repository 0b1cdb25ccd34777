using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static HostRun;

// Card values and the canasta rules (RulesOfCanasta, GamePlayHelper), in-process.
[Collection("statics")]
public class MeldRuleTests
{
    [Theory]
    [InlineData(52, 50)]            // joker
    [InlineData(0, 20)]             // 2s are wild
    [InlineData(39, 20)]
    [InlineData(12, 20)]            // aces
    [InlineData(51, 20)]
    [InlineData(6, 10)]             // 8 to K
    [InlineData(24, 10)]
    [InlineData(5, 5)]              // 4 to 7
    [InlineData(2, 5)]
    [InlineData(14, 5)]             // black three
    [InlineData(27, 5)]             // red three (its 100 is a bonus of its own)
    public void CardPoints(int card, int points) => Assert.Equal(points, Parts.Rules().FindCardPoint(card));

    // Our melds: six 5s with a joker; theirs: five 8s and six 10s.
    [Theory]
    [InlineData(29, 0, true)]       // the seventh 5
    [InlineData(13, 2, true)]       // a 2, asked from the partner's seat
    [InlineData(52, 0, true)]       // the joker
    [InlineData(30, 0, false)]      // a 6: no meld of that rank
    [InlineData(34, 0, false)]      // a 10: only the other team has that meld
    [InlineData(19, 1, false)]      // an 8 on a meld of five: six cards only
    [InlineData(34, 3, true)]       // a 10 on their meld of six
    public void CanMakeCanasta_WhenOneMoreCardBringsATeamMeldToSeven(int card, int seat, bool expected)
    {
        var rules = Parts.Rules();
        GameCore.middleCardSetList = new List<MiddleCardSet> { Parts.Meld(3, 16, 29, 42, 3, 52) };
        GameCore.middleCardSetList2 = new List<MiddleCardSet> { Parts.Meld(6, 19, 32, 45, 6), Parts.Meld(8, 21, 34, 47, 8, 21) };
        Assert.Equal(expected, rules.canPlayerMakeCanasta(card, seat));
    }

    [Fact]
    public void TeamQuestions_AnswerForTheAskingSeatsTeam()
    {
        var rules = Parts.Rules();
        var gm = Parts.Manager();
        (gm.pointNeedToOpen, gm.pointNeedToOpenOpp) = (90, 50);
        gm.canastas_opponent.Add(0, 1);
        Assert.Equal(new[] { 90, 50, 90, 50 }, Enumerable.Range(0, 4).Select(rules.getMinPointToOpenHand));
        Assert.Equal(new[] { false, true, false, true }, Enumerable.Range(0, 4).Select(rules.hasPlayerCanasta));
    }
}

// The refusals of the open-hand button and of the discard pile, through the host.
public class RefusalTests
{
    static readonly string[] Warnings = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", "warnings.en.txt"));

    static void AssertWarned(string show, int warning) => Assert.Contains("Warning \"" + Warnings[warning] + "\"", show);

    // Seed 125, first launch with the tutorial skipped: bot 1 plays first, the person's turn comes
    // by 15 s. Card_3, Card_4, Card_11 (drawn): 5h 5h 5s; Card_7: 2h; Card_1: 3s (a black three);
    // Card_0: Ks; Card_10: 2d.
    const string Drawn = "click Skip\nwait 15\nclick Deck\nwait 2\n";

    [Theory]
    [InlineData("click Skip\nwait 1\nclick Card_0\nclick OpenHand", 11, 2)]                        // not your turn
    [InlineData(Drawn + "click Card_1\nclick OpenHand", 12, 4)]                                   // a black three
    [InlineData(Drawn + "click Card_3\nclick Card_7\nclick Card_10\nclick OpenHand", 12, 5)]      // one natural, two wild
    [InlineData(Drawn + "click Card_7\nclick OpenHand", 12, 21)]                                  // wild cards only
    [InlineData(Drawn + "click Card_3\nclick Card_4\nclick OpenHand", 12, 6)]                     // two cards
    // Three 5s (15 points) go down, but the turn can't end below the opening minimum of 50.
    [InlineData(Drawn + "click Card_3\nclick Card_4\nclick Card_11\nclick OpenHand\nwait 2\nclick Card_0\nclick Discard\nwait 1", 12, 11)]
    public void OpenHand_Refused_NothingIsMelded(string commands, int handSize, int warning)
    {
        var s = Shows(Run(commands + "\nshow", 125).Out)[0];
        AssertWarned(s, warning);
        Assert.Equal(handSize, Hand(s).Length);
        Assert.Contains("  OurMelds [melds_area]\n  TheirMelds", s);
        Assert.Contains("OurTeam \"Our team(0)\"", s);
    }

    [Theory]
    [InlineData(9, "wait 15\nclick Discard", 17)]              // a black three (3s) on top
    [InlineData(125, "wait 3\nclick Discard", 16)]             // a bot's turn
    [InlineData(6, "wait 15\nclick Card_0\nclick Discard", 9)] // a 5 selected, a 10 on top
    public void DiscardPile_Refused_StaysWhereItIs(int seed, string commands, int warning)
    {
        var s = Shows(Run("click Skip\n" + commands + "\nshow", seed).Out)[0];
        AssertWarned(s, warning);
        Assert.Equal(11, Hand(s).Length);
        Assert.NotEmpty(Pile(s));
        Assert.DoesNotContain("a=0.4", Regex.Match(s, @"^  DiscardPile\n(    .*\n)*", RegexOptions.Multiline).Value);
    }

    // Seed 23: bot 1 throws a joker before the person's 12th turn (the person throwing a card a turn).
    [Fact]
    public void DiscardPile_JokerOnTop_Refused() => DiscardPile_Refused_StaysWhereItIs(23, "wait 15\n" + string.Concat(new[] { 4, 1, 4, 4, 8, 8, 4, 4, 4, 4, 1 }
        .Select(c => $"click Deck\nwait 2\nclick Card_{c}\nclick Discard\nwait 15\n")) + "click Discard", 18);
}

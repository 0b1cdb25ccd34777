using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static HostRun;

// Scoring at the end of a hand and the coins, in-process where the computation stands alone.
[Collection("statics")]
public class ScoringRuleTests
{
    [Fact]
    public void CardsLeftInHand_CountAgainstTheirTeam()
    {
        GameLogic.resetGameElements();
        int[] cards = { 52, 0, 12, 6, 2, 14 };
        for (int i = 0; i < cards.Length; i++) GameLogic.playerCards[1, 3 * i] = cards[i];
        Assert.Equal(50 + 20 + 20 + 10 + 5 + 5, GameAI.getPunishmentPoint(1));
        Assert.Equal(0, GameAI.getPunishmentPoint(3));
    }

    [Fact]
    public void Coins_KeptEncrypted_FirstLaunchSeedsZero_UpdateAddsAndTruncates()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var prefs = NewPrefs();
        PlayerPrefs.FilePath = prefs;
        var gm = Parts.Manager();
        gm.coinText = new GameObject("Coins").AddComponent<Text>();
        gm.LoadMyPrefs();
        Assert.Equal("0", gm.totalCoinOfPlayer);
        Assert.Equal("0", gm.Decrypt(PlayerPrefs.GetString("TotalScore")));

        gm.UpdateCoins(12.7f);
        Assert.Equal("12", gm.coinText.text);
        Assert.Contains("TotalScore", File.ReadAllText(prefs));
        Assert.DoesNotContain("12.7", File.ReadAllText(prefs));
        gm.LoadMyPrefs(); // as the next hand's start does
        Assert.Equal("12.7", gm.totalCoinOfPlayer);
        gm.UpdateCoins(-20f);
        Assert.Equal("-7", gm.coinText.text);

        const string twoBlocks = "12345678901234567890.5";
        Assert.Equal(twoBlocks, gm.Decrypt(gm.Encrypt(twoBlocks)));
        PlayerPrefs.FilePath = null;
    }
}

// Scoring at FinishGame and the opening minimum, through the host.
public class ScoringTests
{
    // The person's turn: draw, throw the drawn card back (it takes the free slot Card_0), let the bots play.
    const string Turn = "click Deck\nwait 2\nclick Card_0\nclick Discard\nwait 15\n";

    static int Int(string show, string before) => int.Parse(Regex.Match(show, Regex.Escape(before) + @"(-?\d+)").Groups[1].Value);

    // Card points by sprite name: joker 50, 2s and aces 20, 8 to K 10, the rest 5.
    static int Points(string sprite)
    {
        if (sprite == "joker") return 50;
        int r = int.Parse(sprite.Split('_')[1]);
        return r == 1 || r == 13 ? 20 : r >= 7 ? 10 : 5;
    }

    [Fact]
    public void PartnerGoesOut_OurTeamGetsTheBonus_CardsLeftCountAgainst_CoinsTimesOneAndAHalf()
    {
        // Seed 93: at the person's eleventh turn the partner asks to go out.
        var s = Shows(Run("click Skip\nwait 15\n" + Times(Turn, 10) + "show\nclick GoOutYes\nwait 5\nshow", 93).Out);
        Assert.Contains("GoOutQuestion", s[0]);
        int ours = Int(s[1], "OurScores \"");
        // Our points + 100 - our hand: the partner melds one card and throws the other, its hand is empty.
        Assert.Equal(Int(s[1], "Our team(") + 100 - Hand(s[1]).Sum(Points), ours);
        Assert.Equal(Int(s[0], "Our team(") + 20, Int(s[1], "Our team(")); // the card it melds: a 2, on our meld of seven
        // No bonus for the opponents, and at least 5 off for each card they hold.
        int held = Int(s[0], "Bot1Count \"") + Int(s[0], "Bot3Count \"");
        Assert.True(Int(s[1], "TheirScores \"") <= Int(s[1], "Opponents(") - 5 * held);
        Assert.Contains("EndText \"You won!\"", s[1]);
        Assert.Contains($"Coins \"{(int)(Int(s[1], "OurTotal \"") * 1.5f / 10)}\"", s[1]);
    }

    [Fact]
    public void DeckRunsOut_TheHandIsScoredOnce_WithoutAGoingOutBonus()
    {
        // Seed 37: the deck runs out at the person's 15th discard.
        var s = Shows(Run("click Skip\nwait 15\n" + Times(Turn, 15) + "show", 37).Out)[0];
        Assert.Contains("DeckCount \"0\"", s);
        Assert.Matches("OurScores \"-?\\d+\"", s); // one row
        int left = Int(s, "Our team(") - Hand(s).Sum(Points), partner = Int(s, "Bot2Count \"");
        Assert.InRange(Int(s, "OurScores \""), left - 50 * partner, left - 5 * partner);
        Assert.True(Int(s, "TheirScores \"") <= Int(s, "Opponents("));
    }

    // Seed 14: the partner's meld of 9s holds a joker and the person holds two. One joker goes on the
    // meld (+50); the meld, two natural and two wild now, takes no more, so the other joker stays in
    // hand, not counted: offered alone (twice), or beside the first once a meld of 10s and a 2 (+40)
    // is down, then alone.
    [Theory]
    [InlineData("click Card_0\nclick OpenHand\nwait 2\nclick Card_1\nclick OpenHand\nwait 2\nclick Card_1\nclick OpenHand", 120)]
    [InlineData("click Card_4\nclick Card_8\nclick Card_11\nclick OpenHand\nwait 2\nclick Card_0\nclick Card_1\nclick OpenHand\nwait 2\nclick OpenHand", 160)]
    public void LayOff_OnlyTheWildCardsLaidAreCounted(string commands, int ours)
    {
        var s = Shows(Run("wait 15\nclick Deck\nwait 2\n" + commands + "\nwait 2\nshow", 14, LaterPrefs()).Out)[0];
        Assert.Contains($"OurTeam \"Our team({ours})\"", s);
        Assert.Single(Hand(s), "joker");
    }

    // Seed 28: the partner has melded 140 and our team has two red threes (Our team(340)). The person
    // lays a 4 on the 4s (145), throws a 5, then draws the 2 of spades and lays it alone on the 4s.
    [Fact]
    public void LayOff_ALoneWildCard_TheMeldedPointsAloneMeetTheMinimum()
    {
        var s = Shows(Run("wait 15\nclick Deck\nwait 2\nclick Card_7\nclick OpenHand\nwait 2\nclick Card_11\nclick Discard\nwait 15\n" +
            "click Deck\nwait 2\nclick Card_7\nclick OpenHand\nwait 2\nshow", 28, LaterPrefs()).Out)[0];
        Assert.Contains("Element_0_4 [maca_1]", s);
        Assert.Contains("OurTeam \"Our team(365)\"", s);
    }

    // Seed 28: holding a joker, two 6s and a queen, the person melds 6 6 joker (Our team 465 to 525), then
    // lays the queen on the queens, which empties the hand without a canasta: all four cards come back,
    // and so do the points.
    [Fact]
    public void LayOff_EmptyingTheHandWithoutACanasta_TakesItsPointsBack()
    {
        var s = Shows(Run(Commands("w10 D w2 7 O w2 5 O w2 2 O w2 0 X w10 w1 D w2 0 O w2 4 X w10 D w2 8 0 3 O w3 1 X w10 D w2 0 X w10 " +
            "D w2 0 X w10 D w2 0 X w10 D w2 0 O w2 10 X w10 D w2 11 X w10 D w2 9 6 1 O w3 0 O w0.5 S"), 28, LaterPrefs()).Out)[0];
        Assert.Contains("Warning \"You need a canasta to go out.", s);
        Assert.Contains("OurTeam \"Our team(465)\"", s);
        Assert.Equal(new[] { "joker", "karo_6", "kupa_6", "sinek_11" }, Hand(s).Order());
        Assert.Equal(108, Cards(s));
    }

    // Seed 47: by the person's first turn the opponents have laid seven cards of aces (five aces, a
    // joker and a 2: 170, and 300 for a mixed canasta), the last three onto their meld, and four 10s (40).
    [Fact]
    public void BotsMelds_EachCardCountedOnce()
    {
        var s = Shows(Run("wait 15\nshow", 47, LaterPrefs()).Out)[0];
        Assert.Contains("Opponents \"Opponents(510)\"", s);
    }

    // Seed 341: six hands, the person throwing back each drawn card and letting the partner go out;
    // a new hand after each end (game length 7). Our total reaches 1500 exactly in the fifth.
    static readonly Lazy<string[]> Game = new(() =>
    {
        var prefs = NewPrefs();
        File.WriteAllText(prefs, "i\tGameLenght\t7\n");
        return Shows(Run("click Skip\nwait 15\n" + Times(Turn + "click GoOutYes\nwait 3\nshow\nclick NewHand\nwait 0.5\nshow\nwait 0.5\n", 70), 341, prefs).Out);
    });

    // Each scoreboard with the deal after it.
    static List<(string End, string Deal)> Hands() => Game.Value.Zip(Game.Value.Skip(1)).Where(p => p.First.Contains("OurTotal")).ToList();

    [Fact]
    public void OpeningMinimum_FollowsOurTotal()
    {
        var needs = Hands().Select(h => (total: Int(h.End, "OurTotal \""), need: Int(h.Deal, "OpenCounter \"0/"))).ToList();
        Assert.All(needs, n => Assert.Equal(n.total < 1500 ? 50 : n.total < 3000 ? 90 : 120, n.need));
        Assert.Contains(needs, n => n.total == 1500); // on the threshold: the second tier
        Assert.Equal(new[] { 50, 90 }, needs.Select(n => n.need).Distinct());
    }

    [Fact]
    public void EveryNewDeal_ElevenCardsWithoutRedThrees_63Left_ANaturalDiscard()
    {
        Assert.Equal(6, Hands().Count);
        foreach (var (_, deal) in Hands())
        {
            Assert.Equal(11, Hand(deal).Length);
            Assert.DoesNotContain(Hand(deal), c => c is "karo_2" or "kupa_2");
            Assert.Contains("DeckCount \"63\"", deal);
            Assert.DoesNotMatch("joker|_1$", Assert.Single(Pile(deal)));
        }
    }
}

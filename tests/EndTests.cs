using System.Linq;
using Xunit;
using static HostRun;

// Jobs: end of hand (points, result text, scoreboard, coins saved, score reported, interstitial);
// new hand and new game; end of game.
public class EndTests
{
    // A turn of a person who draws and throws the drawn card back (it takes the first free slot, Card_0).
    const string Turn = "click Deck\nwait 2\nclick Card_0\nclick Discard\nwait 12\n";

    [Fact]
    public void EndOfHand_Scoreboard_CoinsSaved_ScoreReported_Interstitial_ThenNewHand()
    {
        // Seed 3: a bot goes out on the person's 13th turn.
        var prefs = LaterPrefs();
        var (o, e) = Run("wait 6\n" + Times(Turn, 13) + "show\nclick Leaderboard\nclick NewHand\nwait 1\nshow", 3, prefs);
        var s = Shows(o);
        Assert.Contains("  ScoreBoard [panel]\n    ScoreTitle \"Scoreboard\"\n    EndText \"You lost.\"\n    Cup [cup_lose]\n" +
            "    OurScores \"85\"\n    TheirScores \"900\"\n    OurTotal \"85\"\n    TheirTotal \"900\"\n    NewHand\n", s[0]);
        Assert.DoesNotContain("NewGame", s[0]);
        Assert.Contains("Coins \"8\"", s[0]);
        Assert.Contains("[ad] interstitial shown", o);
        Assert.Contains("Leaderboard score 8 reported: True", e);
        Assert.Contains("[leaderboard YOUR_LEADERBOARD_ID] 1. Player 8", o);
        // New hand: the board goes, a fresh deal comes.
        Assert.DoesNotContain("ScoreBoard", s[1]);
        Assert.Equal(11, Hand(s[1]).Length);
        Assert.Contains("OurTeam \"Our team(0)\"", s[1]);
        Assert.Contains("DeckCount \"63\"", s[1]);
        // The coins are kept for the next launch.
        Assert.Contains("Coins \"8", Shows(Run("show", 3, prefs).Out)[0]);
    }

    // Whole games of game length 7 in which the person melds what it can and throws its least useful
    // card. Seed 2: seven hands, our total the higher. Seed 9: their team passes 5000 in the sixth hand.
    // In the tokens of HostRun.Commands.
    const string WonGame = "w1 D w2 3 0 5 O w3 7 8 11 O w3 9 10 4 O w3 2 X w11 D w2 0 X w11 D w2 0 X w12 D w2 0 O w3 6 X w11 D w2 0 X w11 D w2 0 X" +
        " w11 D w2 1 X w11 D w2 0 X w11 D w2 0 X w11 D w2 0 X w11 D w2 0 X w11 D w2 0 X w11 D w2 0 X w11 D w2 0 X w11 D w2 0 X " +
        "w7 N w6 D w2 9 X w12 D w2 10 6 7 2 O w3 9 O w3 11 O w3 3 O w3 5 X w11 D w2 2 4 0 O w3 8 X w12 D w2 0 X w11 D w2 0 O w3" +
        " 1 X w1 N w9 D w2 6 4 1 O w3 10 5 2 O w3 0 O w3 7 O w3 11 X w12 D w2 0 X w11 D w2 3 X w11 D w2 8 X w11 D w2 9 X w11 D " +
        "w2 3 O w3 0 X w11 D w2 0 X w11 D w2 0 X w11 D w2 2 O w3 1 O w3 0 X w1 N w13 D w2 9 X w12 D w2 10 8 3 O w3 4 9 5 O w3 6" +
        " O w3 0 O w3 7 O w3 1 O w3 2 X w11 D w2 11 X w11 D w2 0 X w5 Y w1 N w2 D w2 8 X w11 D w2 5 X w12 D w2 5 X w12 D w2 9 4" +
        " 0 O w3 2 O w3 3 O w3 10 O w3 11 O w3 8 O w3 7 X w11 D w2 1 O w3 0 O w3 5 X w11 D w2 1 O w3 6 X w11 D w2 1 O w3 2 X " +
        "w11 D w2 1 O w3 0 X w1 N w5 D w2 7 X w12 D w2 6 X w11 D w2 6 X w11 D w2 6 X w11 D w2 11 X w11 D w2 11 X w11 D w2 11 X " +
        "w11 D w2 4 X w11 D w2 4 X w11 D w2 2 X w11 D w2 2 X w11 D w2 2 X w9 N w9 D w2 6 0 2 O w3 10 O w3 1 O w3 8 O w3 11 X " +
        "w11 D w2 9 3 0 O w3 7 X w11 D w2 0 O w3 5 X w11 D w2 0 X w12 D w2 0 X w11 D w2 0 X w11 D w2 0 O w3 4 X w1 ";
    const string LostGame = "w8 D w2 10 5 1 O w3 3 4 0 O w3 7 O w3 2 X w12 D w2 0 X w11 D w2 0 O w3 9 X w11 D w2 0 X w11 D w2 0 X w11 D w2 0 O w3 " +
        "11 X w11 D w2 0 O w3 8 X w11 D w2 0 X w11 D w2 6 X w11 D w2 0 X w9 N w13 D w2 5 0 2 O w3 9 O w3 4 O w3 8 X w11 D w2 1 " +
        "X w11 D w2 1 O w3 6 X w11 D w2 10 X w3 N w2 D w2 7 X w12 D w2 9 11 10 O w3 1 O w3 5 X w11 D w2 1 O w3 0 X w12 D w2 0 X" +
        " w11 D w2 6 3 0 O w3 4 X w11 D w2 0 O w3 7 X w11 D w2 0 X w11 D w2 0 X w11 D w2 0 O w3 8 X w11 D w2 0 X w3 N w6 D w2 8" +
        " X w12 D w2 9 10 4 5 O w3 3 O w3 1 O w3 2 X w11 D w2 1 O w3 8 X w11 D w2 0 X w11 D w2 0 O w3 7 X w11 D w2 6 X w11 D w2" +
        " 2 X w11 D w2 2 O w3 1 X w5 Y w1 N w9 D w2 10 7 1 O w3 9 5 11 O w3 8 O w3 4 X w13 D w2 1 X w11 D w2 3 X w11 D w2 6 3 1" +
        " O w3 2 X w11 D w2 0 X w11 D w2 1 X w11 D w2 1 X w11 D w2 1 X w11 D w2 1 X w11 D w2 1 X w3 N w11 D w2 6 X w11 D w2 5 X" +
        " w11 D w2 8 2 5 O w3 3 4 11 O w3 10 X w11 D w2 6 1 2 O w3 9 O w3 7 X w11 D w2 1 X w11 D w2 0 X w11 D w2 0 X w12 D w2 0" +
        " X w11 D w2 0 X w11 D w2 1 X w11 D w2 1 X w9 ";

    [Fact]
    public void PersonsCanasta_ScoresItsBonusOnTheTeamLabel()
    {
        // The won game looked at around the person's meld at token 208, in its second hand: it brings
        // the meld of kings to seven, a canasta whose bonus shows on the team label with its cards' points.
        var t = WonGame.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        var s = Shows(Run(Commands(string.Join(" ", t[..208]) + " S O w3 S"), 2, LaterPrefs()).Out);
        Assert.Contains("OurTeam \"Our team(240)\"", s[0]);
        Assert.DoesNotContain("Element_0_6 [karo_13]", s[0]);
        Assert.Contains("OurTeam \"Our team(590)\"", s[1]);
        Assert.Contains("Element_0_6 [karo_13]", s[1]);
    }

    [Fact]
    public void PartnerMayNotGoOut_DiscardsACardOfItsOwn()
    {
        // Seed 93: at the person's eleventh turn the partner asks with two cards; after "No" it throws one of them and keeps the other.
        var s = Shows(Run("click Skip\nwait 15\n" + Times(Turn, 10) + "click GoOutNo\nwait 6\nshow", 93).Out)[0];
        Assert.Equal(108, Cards(s));
        Assert.Contains("Bot2Count \"1\"", s);
    }

    [Theory]
    [InlineData(2, "You won!\"\n    Cup [cup_win]", "3980", "3545", 4, "won score=3980", "120", "895")]
    [InlineData(9, "You lost.\"\n    Cup [cup_lose]", "2670", "5355", 0, "lose score=2670", "185", "755")]
    public void EndOfGame_AfterTheGameLengthOr5000_Result_Fireworks_ThenNewGame(int seed, string result, string ours, string theirs, int fireworks, string analytics, string firstOurs, string firstTheirs)
    {
        var prefs = LaterPrefs();
        System.IO.File.AppendAllText(prefs, "i\tGameLenght\t7\n");
        var (o, e) = Run(Commands(seed == 2 ? WonGame : LostGame) + "\nwait 3\nshow\nclick NewGame\nwait 1\nshow\n" + Times(Turn, 20) + "show", seed, prefs);
        var s = Shows(o);
        Assert.Contains("EndText \"" + result, s[0]);
        Assert.Contains($"OurTotal \"{ours}\"\n    TheirTotal \"{theirs}\"\n    NewGame\n", s[0]);
        Assert.Equal(fireworks, s[0].Split("  Fireworks(Clone)\n    Burst0 [firework_").Length - 1);
        Assert.Contains("[analytics] game_finish_player_" + analytics, e);
        // New game: board and fireworks go, a fresh deal comes, and the next hand is the first row.
        Assert.DoesNotContain("ScoreBoard", s[1]);
        Assert.DoesNotContain("Fireworks", s[1]);
        Assert.Equal(11, Hand(s[1]).Length);
        Assert.Contains($"OurScores \"{firstOurs}\"\n    TheirScores \"{firstTheirs}\"\n    OurTotal \"{firstOurs}\"", s[2]);
    }
}

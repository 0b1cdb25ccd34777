using System.Linq;
using Xunit;
using static HostRun;

// Jobs: end of hand (points, result text, scoreboard, coins saved, score reported, interstitial);
// new hand and new game; end of game.
public class EndTests
{
    // A turn of a person who draws and throws the drawn card back (it takes the first free slot, Card_0).
    const string Turn = "click Deck\nwait 2\nclick Card_0\nclick Discard\nwait 12\n";

    static string Times(string s, int n) => string.Concat(Enumerable.Repeat(s, n));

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

    // Seed 16, a whole game of six hands in which the person melds what it can, takes the pile
    // with a pair of its top card and throws its least useful card: our team passes 5000 first.
    // Tokens: D deck, X discard, O open hand, U uncheck, N new hand, Y yes to the partner's going
    // out, S show, a number taps Card_<number>, wS waits S seconds.
    const string WonGame = "w11 D w2 7 2 3 O w3 10 4 0 O w3 6 O w3 9 O w3 11 O w3 1 X w13 D w2 0 O w3 8 X w11 D w2 0 X w11 D w2 0 X w11 D w2 5 X " +
        "w11 D w2 1 X w11 D w2 0 O w3 1 X w2 N w12 D w2 5 X w11 D w2 10 5 2 O w3 4 0 3 O w3 6 X w13 D w2 0 O w3 8 O w3 9 X w11 " +
        "D w2 11 X w11 D w2 2 O w3 7 X w11 D w2 2 X w11 D w2 2 X w11 D w2 2 X w11 D w2 2 X w10 N w13 D w2 10 11 0 O w3 4 5 1 O " +
        "w3 8 O w3 9 O w3 6 X w11 D w2 7 X w11 D w2 2 O w3 1 X w11 D w2 1 X w11 0 3 X O w4 9 6 12 O w3 1 17 13 16 18 O w3 7 O " +
        "w3 11 O w3 14 O w3 15 O w3 20 O w3 2 X w11 D w2 0 O w3 8 X w11 D w2 5 10 0 O w3 19 X w11 D w2 4 X w11 D w2 1 O w3 0 X " +
        "w2 N w12 D w2 9 X w11 D w2 11 X w12 D w2 8 2 4 O w3 5 O w3 10 O w3 11 O w3 0 X w11 D w2 0 X w11 D w2 0 7 1 O w3 3 X " +
        "w11 D w2 0 X w11 D w2 0 X w11 D w2 0 X w11 D w2 0 O w3 6 X w11 D w2 0 X w6 S Y w1 N w11 D w2 4 X w12 D w2 7 2 0 O w3 " +
        "8 11 9 O w3 6 X w2 1 X w11 D w2 0 2 7 O w3 8 9 10 O w3 6 X w2 5 X w11 D w2 0 2 7 O w3 8 9 10 O w3 5 X w2 6 X w11 D w2 " +
        "0 2 7 O w3 8 9 10 O w3 5 X w2 4 X w11 D w2 0 2 7 O w3 6 4 11 O w3 8 9 10 O w3 5 X w11 D w2 0 X w11 D w2 0 X w11 D w2 " +
        "0 X w11 D w2 0 O w3 1 X w6 Y w1 N w11 D w2 0 X w11 D w2 6 0 7 O w3 1 X w11 D w2 0 2 8 O w3 11 O w3 4 X w12 D w2 0 O " +
        "w3 3 X w11 D w2 9 X w11 D w2 1 X w11 D w2 1 O w3 5 X w11 D w2 1 X w11 D w2 1 O w3 10 X w11 D w2 0 X w5 Y w1 ";

    static string Commands(string tokens) => string.Join("\n", tokens.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(t =>
        t == "D" ? "click Deck" : t == "X" ? "click Discard" : t == "O" ? "click OpenHand" : t == "U" ? "click Uncheck" : t == "N" ? "click NewHand" : t == "Y" ? "click GoOutYes" : t == "S" ? "show" :
        t[0] == 'w' ? "wait " + t[1..] : "click Card_" + t));

    [Fact]
    public void PersonsCanasta_ScoresItsBonusOnTheTeamLabel()
    {
        // The won game looked at around its 26th meld: that meld lays the seventh king (one of
        // them a joker), a mixed canasta worth 300 besides the king's 10.
        var t = WonGame.Replace(" S ", " ").Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        var s = Shows(Run(Commands(string.Join(" ", t[..206]) + " S O w3 S"), 16, LaterPrefs()).Out);
        Assert.Contains("OurTeam \"Our team(570)\"", s[0]);
        Assert.DoesNotContain("Element_1_6", s[0]);
        Assert.Contains("OurTeam \"Our team(880)\"", s[1]);
        Assert.Contains("Element_1_6 [sinek_12]", s[1]);
    }

    [Fact]
    public void PartnerMayNotGoOut_DiscardsACardOfItsOwn()
    {
        // Seed 15: the partner asks with two cards; after "No" it throws one of them and keeps the other.
        var s = Shows(Run("wait 8\nclick GoOutNo\nwait 6\nshow", 15, LaterPrefs()).Out)[0];
        Assert.Equal(108, Cards(s));
        Assert.Contains("Bot2Count \"1\"", s);
    }

    [Fact]
    public void EndOfGame_WonAt5000_Fireworks_ThenNewGame()
    {
        var (o, e) = Run(Commands(WonGame) + "\nwait 3\nshow\nclick NewGame\nwait 1\nshow\n" + Times(Turn, 20) + "show", 16, LaterPrefs());
        var s = Shows(o);
        // The partner asks whether it may go out, and the person says yes.
        Assert.Contains("  GoOutPanel [panel]\n    GoOutQuestion \"Your partner asks: may I go out?\"", s[0]);
        Assert.Contains("EndText \"You won!\"\n    Cup [cup_win]", s[1]);
        Assert.Contains("OurTotal \"5115\"\n    TheirTotal \"3960\"\n    NewGame\n", s[1]);
        Assert.Equal(4, s[1].Split("  Fireworks(Clone)\n    Burst0 [firework_").Length - 1);
        Assert.Contains("[analytics] game_finish_player_won score=5115", e);
        // New game: board and fireworks go, a fresh deal comes, and the next hand is the first row.
        Assert.DoesNotContain("ScoreBoard", s[2]);
        Assert.DoesNotContain("Fireworks", s[2]);
        Assert.Equal(11, Hand(s[2]).Length);
        Assert.Contains("OurScores \"370\"\n    TheirScores \"1000\"\n    OurTotal \"370\"\n    TheirTotal \"1000\"", s[3]);
    }
}

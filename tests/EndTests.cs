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

    // Seed 3, a whole game of nine hands in which the person melds what it can and throws its
    // least useful card: our team passes 5000 first. Tokens: D deck, X discard, O open hand,
    // U uncheck, N new hand, Y yes to the partner's going out, S show, a number taps Card_<number>, wS waits S seconds.
    const string WonGame = "w6 D w2 2 X w13 D w2 9 O w2 1 X w11 D w2 1 X w11 D w2 1 O w2 11 X w11 D w2 7 X w11 D w2 U 7 4 5 O w3 3 X w11 D w2 3 X " +
        "w11 D w2 3 X w11 D w2 3 X w11 D w2 3 O w2 0 X w11 D w2 8 X w11 D w2 3 O w2 0 X w11 D w2 0 X w3 N w9 D w2 1 O w2 6 O w2 " +
        "3 X w11 D w2 1 X w11 D w2 7 X w11 D w2 3 X w11 D w2 3 O w2 9 X w11 D w2 3 X w11 D w2 3 X w11 D w2 0 X w3 N w12 D w2 3 " +
        "O w2 1 O w2 7 O w2 11 X w11 D w2 9 X w11 D w2 0 X w11 1 6 X O w4 U 18 17 22 11 O w3 U 15 19 13 O w3 U 7 4 2 O w3 0 O " +
        "w2 16 X w6 S Y w1 N w15 D w2 U 7 2 11 O w3 3 O w2 9 X w11 D w2 U 10 6 2 O w3 1 X w11 8 4 X O w4 1 O w2 2 O w2 9 O w2 6 O " +
        "w2 11 O w2 7 X w11 D w2 1 O w2 10 X w11 D w2 1 O w2 3 X w11 D w2 1 X w11 D w2 1 X w5 Y w1 N w11 D w2 2 X w11 D w2 9 X " +
        "w11 D w2 9 X w11 D w2 9 X w12 D w2 8 X w12 D w2 U 11 7 4 O w3 U 10 9 3 O w3 8 X w11 D w2 3 X w11 2 5 X O w4 U 17 25 32 " +
        "O w3 U 27 21 29 O w3 U 20 16 12 8 35 O w3 U 4 6 3 1 O w3 U 10 24 14 O w3 U 18 11 28 O w3 U 13 7 19 O w3 23 O w2 31 O " +
        "w2 15 O w2 9 O w2 22 O w2 26 X w5 Y w1 N w12 D w2 7 X w12 D w2 2 X w11 D w2 9 X w11 D w2 8 X w11 D w2 1 X w11 D w2 5 X " +
        "w11 D w2 0 X w11 D w2 U 7 1 5 6 O w3 U 11 10 9 O w3 U 4 0 2 O w3 3 X w10 N w11 D w2 7 X w11 D w2 8 X w12 D w2 5 X w11 " +
        "D w2 6 X w11 D w2 6 X w11 D w2 11 X w11 D w2 4 X w11 D w2 11 X w11 D w2 3 X w11 D w2 8 X w11 D w2 8 X w11 D w2 8 X w10 " +
        "N w11 D w2 5 X w11 D w2 5 X w11 D w2 10 X w12 D w2 3 X w11 D w2 3 X w11 D w2 6 X w11 D w2 6 X w11 D w2 9 X w11 D w2 U " +
        "9 4 2 O w3 U 6 0 1 O w3 U 3 5 10 O w3 11 X w11 D w2 0 X w11 D w2 7 X w11 D w2 0 X w11 D w2 0 O w2 8 X w11 D w2 0 X w10 " +
        "N w12 D w2 2 X w11 D w2 10 X w11 4 1 X O w4 U 2 9 15 O w3 U 14 12 10 0 O w3 U 8 3 11 O w3 20 O w2 21 O w2 5 O w2 16 O " +
        "w2 17 X w6 Y w1 ";

    static string Commands(string tokens) => string.Join("\n", tokens.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(t =>
        t == "D" ? "click Deck" : t == "X" ? "click Discard" : t == "O" ? "click OpenHand" : t == "U" ? "click Uncheck" : t == "N" ? "click NewHand" : t == "Y" ? "click GoOutYes" : t == "S" ? "show" :
        t[0] == 'w' ? "wait " + t[1..] : "click Card_" + t));

    [Fact]
    public void EndOfGame_WonAt5000_Fireworks_ThenNewGame()
    {
        var (o, e) = Run(Commands(WonGame) + "\nwait 3\nshow\nclick NewGame\nwait 1\nshow\n" + Times(Turn, 20) + "show", 3, LaterPrefs());
        var s = Shows(o);
        // In the third hand the partner asks whether it may go out, and the person says yes.
        Assert.Contains("  GoOutPanel [panel]\n    GoOutQuestion \"Your partner asks: may I go out?\"", s[0]);
        Assert.Contains("EndText \"You won!\"\n    Cup [cup_win]", s[1]);
        Assert.Contains("OurTotal \"5100\"\n    TheirTotal \"4625\"\n    NewGame\n", s[1]);
        Assert.Equal(4, s[1].Split("  Fireworks(Clone)\n    Burst0 [firework_").Length - 1);
        Assert.Contains("[analytics] game_finish_player_won score=5100", e);
        // New game: board and fireworks go, a fresh deal comes, and the next hand is the first row.
        Assert.DoesNotContain("ScoreBoard", s[2]);
        Assert.DoesNotContain("Fireworks", s[2]);
        Assert.Equal(11, Hand(s[2]).Length);
        Assert.Contains("OurScores \"30\"\n    TheirScores \"990\"\n    OurTotal \"30\"\n    TheirTotal \"990\"", s[3]);
    }
}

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
    const string WonGame = "w5 D w2 2 X w13 D w2 8 0 10 O w3 4 5 6 O w3 9 O w3 1 X w11 D w2 0 X w11 D w2 0 X w11 D w2 7 X w11 D w2 1 O w3 11 X w5 " +
        "Y w1 N w8 D w2 10 1 2 O w3 6 X w11 D w2 5 X w12 D w2 11 X w11 D w2 5 X w11 D w2 5 X w6 Y w1 N w11 D w2 2 X w12 D w2 9 " +
        "O w3 6 O w3 3 O w3 2 X w11 D w2 8 X w11 D w2 10 X w11 D w2 6 O w3 1 X w11 D w2 1 X w11 D w2 0 X w11 D w2 0 O w3 1 X " +
        "w11 D w2 3 11 0 O w3 5 X w11 D w2 7 4 0 O w3 2 X w1 N w2 D w2 2 X w11 D w2 9 X w11 D w2 11 3 2 0 O w3 8 4 10 O w3 9 5 " +
        "1 O w3 6 X w11 D w2 0 X w12 D w2 7 X w11 D w2 0 X w11 D w2 0 X w11 D w2 0 X w11 D w2 0 X w11 D w2 1 X w9 N w6 D w2 6 " +
        "X w12 D w2 7 8 5 O w3 2 O w3 3 O w3 4 X w11 D w2 2 O w3 11 X w11 D w2 10 X w11 D w2 2 X w11 D w2 2 O w3 3 X w11 D w2 " +
        "2 X w11 D w2 0 1 2 O w3 6 X w11 D w2 9 X w11 D w2 1 X w6 S Y w1 N w9 D w2 11 X w11 D w2 11 X w11 D w2 10 9 6 O w3 4 5 " +
        "1 O w3 3 O w3 8 X w11 D w2 11 X w11 D w2 3 X w11 D w2 3 O w3 7 X w11 D w2 3 X w11 D w2 3 X w9 N w11 D w2 7 X w13 D w2 " +
        "11 X w11 D w2 7 X w11 D w2 11 X w11 D w2 4 X w11 D w2 8 X w11 D w2 10 6 0 O w3 4 O w3 5 O w3 3 O w3 9 O w3 1 O w3 11 " +
        "O w3 2 O w3 8 X w11 D w2 0 X w11 D w2 0 X w11 D w2 0 X w11 D w2 0 O w3 7 X w1 N w2 D w2 10 X w11 D w2 10 X w11 D w2 8 " +
        "X w11 D w2 2 X w11 D w2 2 X w11 D w2 2 X w11 D w2 2 X w11 D w2 8 3 4 O w3 10 9 6 O w3 11 7 0 O w3 5 O w3 2 X w11 D w2 " +
        "0 X w11 D w2 1 X w11 D w2 1 X w11 D w2 1 X w11 D w2 1 X w11 D w2 1 X w11 D w2 1 X w8 N w5 D w2 10 X w11 D w2 11 4 0 O " +
        "w3 9 7 10 O w3 3 O w3 8 X w11 D w2 5 X w13 D w2 3 O w3 6 X w11 D w2 1 X w11 D w2 1 X w11 D w2 1 O w3 0 X w11 D w2 2 X " +
        "w11 D w2 1 O w3 3 X w11 D w2 1 X w11 D w2 1 X w11 D w2 1 X w11 D w2 1 X w11 D w2 1 X w11 D w2 1 X w4 ";

    static string Commands(string tokens) => string.Join("\n", tokens.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(t =>
        t == "D" ? "click Deck" : t == "X" ? "click Discard" : t == "O" ? "click OpenHand" : t == "U" ? "click Uncheck" : t == "N" ? "click NewHand" : t == "Y" ? "click GoOutYes" : t == "S" ? "show" :
        t[0] == 'w' ? "wait " + t[1..] : "click Card_" + t));

    [Fact]
    public void PersonsCanasta_ScoresItsBonusOnTheTeamLabel()
    {
        // The won game looked at around the person's 32nd meld, in its seventh hand: that meld lays a 2
        // as the seventh card of the meld of 10s, a mixed canasta worth 300 besides the 2's 20.
        var t = new System.Collections.Generic.List<string>();
        var tokens = WonGame.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < 420; i++)
        {
            if (tokens[i] != "S") t.Add(tokens[i]);
            if (i == 416 || i == 419) t.Add("S");
        }
        var s = Shows(Run(Commands(string.Join(" ", t)), 3, LaterPrefs()).Out);
        Assert.Contains("OurTeam \"Our team(240)\"", s[0]);
        Assert.DoesNotContain("Element_2_6", s[0]);
        Assert.Contains("OurTeam \"Our team(560)\"", s[1]);
        Assert.Contains("Element_2_6", s[1]);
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
        // Game length 7, so the hands are played and 5000 ends the game.
        var prefs = LaterPrefs();
        System.IO.File.AppendAllText(prefs, "i\tGameLenght\t7\n");
        var (o, e) = Run(Commands(WonGame) + "\nwait 3\nshow\nclick NewGame\nwait 1\nshow\n" + Times(Turn, 20) + "show", 3, prefs);
        var s = Shows(o);
        // The partner asks whether it may go out, and the person says yes.
        Assert.Contains("  GoOutPanel [panel]\n    GoOutQuestion \"Your partner asks: may I go out?\"", s[0]);
        Assert.Contains("EndText \"You won!\"\n    Cup [cup_win]", s[1]);
        Assert.Contains("OurTotal \"5080\"\n    TheirTotal \"4110\"\n    NewGame\n", s[1]);
        Assert.Equal(4, s[1].Split("  Fireworks(Clone)\n    Burst0 [firework_").Length - 1);
        Assert.Contains("[analytics] game_finish_player_won score=5080", e);
        // New game: board and fireworks go, a fresh deal comes, and the next hand is the first row.
        Assert.DoesNotContain("ScoreBoard", s[2]);
        Assert.DoesNotContain("Fireworks", s[2]);
        Assert.Equal(11, Hand(s[2]).Length);
        Assert.Contains("OurScores \"165\"\n    TheirScores \"775\"\n    OurTotal \"165\"\n    TheirTotal \"775\"", s[3]);
    }
}

using System.IO;
using System.Linq;
using Xunit;
using static HostRun;

// Jobs: first launch shows the tutorial; the tutorial steps to its end and starts a game; skip
// tutorial (with the analytics events); a later launch deals a game.
public class GameStartTests
{
    [Fact]
    public void FirstLaunch_ShowsTutorial()
    {
        var prefs = NewPrefs();
        var s = Shows(Run("show", 1, prefs).Out)[0];
        Assert.Contains("TutorialText \"Welcome to Canasta!", s);
        Assert.Contains("  Skip\n", s);
        Assert.Empty(Hand(s));
        Assert.DoesNotContain("Tutorial", File.ReadAllText(prefs));
    }

    // Every step the tutorial asks for: Next, draw, select the aces, open, add an ace, discard.
    const string Tutorial = "click Next\nwait 3\nclick Next\nwait 1\nclick Next\nwait 1\nclick Next\nwait 1\nclick Deck\nwait 3\n" +
        "click Next\nwait 1\nclick Next\nwait 1\nclick Card_0\nclick Card_2\nclick Card_3\nwait 1\nclick OpenHand\nwait 3\n" +
        "click Next\nwait 1\nclick Next\nwait 1\nclick Next\nwait 1\nclick Next\nwait 1\nclick Card_11\nwait 1\nclick OpenHand\nwait 3\n" +
        "click Next\nwait 1\nclick Card_10\nwait 1\nclick Discard\nwait 3\nclick Next\nwait 1\nclick Next\nwait 1\nshow\nclick Next\nwait 5\nshow";

    [Fact]
    public void Tutorial_StepsToItsEnd_AndStartsAGame()
    {
        var prefs = NewPrefs();
        var (o, e) = Run(Tutorial, 1, prefs);
        var s = Shows(o);
        Assert.Contains("Next\n        Text \"Play\"", s[0]);
        Assert.DoesNotContain("TutorialPanel", s[1]);
        Assert.DoesNotContain("  Skip\n", s[1]);
        Assert.DoesNotContain("TutorialArrow", s[1]); Assert.DoesNotContain("TutorialHand", s[1]);
        Assert.Equal(11, Hand(s[1]).Length);
        // The discard slot and the pile, raised for the discard steps, are back in their places.
        Assert.Contains("  MiddleFade [fade] a=0\n  Discard [discard_slot] a=0\n  DiscardPile\n", s[1]);
        Assert.Contains("i\tTutorial\t1", File.ReadAllText(prefs));
        Assert.Contains("[analytics] tutorial_finished", e);
    }

    [Fact]
    public void SkipTutorial_StartsAGame_AndSendsAnalytics()
    {
        var prefs = NewPrefs();
        // Skipped with the aces selected, when the arrow and the hand point at Open Hand and our meld area is lit.
        var (o, e) = Run("click Next\nwait 3\nclick Next\nclick Next\nclick Next\nclick Deck\nclick Next\nclick Next\n" +
            "click Card_0\nclick Card_2\nclick Card_3\nwait 1\nclick Skip\nwait 2\nshow", 7, prefs);
        var s = Shows(o)[0];
        Assert.DoesNotContain("TutorialPanel", s);
        Assert.DoesNotContain("  Skip\n", s);
        Assert.DoesNotContain("TutorialArrow", s); Assert.DoesNotContain("TutorialHand", s);
        Assert.DoesNotContain("MeldsArea", s);
        Assert.Equal(11, Hand(s).Length);
        Assert.Contains("i\tTutorial\t1", File.ReadAllText(prefs));
        // Analytics: the skip, then the start of the game it leads to (Next started the tutorial's game).
        var events = e.Split('\n').Where(l => l.StartsWith("[analytics]")).TakeLast(2).ToArray();
        Assert.Equal(new[] { "[analytics] tutorial_skip", "[analytics] game_start" }, events);
    }

    [Fact]
    public void LaterLaunch_DealsAGame()
    {
        var s = Shows(Run("show", 3, LaterPrefs()).Out)[0];
        Assert.DoesNotContain("TutorialPanel", s);
        Assert.Equal(11, Hand(s).Length);
        foreach (var bot in new[] { "Bot1Count", "Bot2Count", "Bot3Count" }) Assert.Contains(bot + " \"11\"", s);
        Assert.Single(Pile(s));
        Assert.Contains("DeckCount \"63\"", s);
        Assert.Contains("OurTeam \"Our team(0)\"", s);
        Assert.Contains("Opponents \"Opponents(0)\"", s);
        Assert.Contains("OpenCounter \"0/50\"", s);
    }
}

// The holder of the card faces, kept across scenes: a second copy in a later scene is watched
// in-process, as the host loads one scene.
[Collection("statics")]
public class CardsHolderTests
{
    [Fact]
    public void SecondHolder_DestroysItself_AndTheFirstStaysTheInstance()
    {
        var first = new UnityEngine.GameObject("Managers").AddComponent<AllCardsHolder>();
        var second = new UnityEngine.GameObject("Managers").AddComponent<AllCardsHolder>();
        try
        {
            UnityEngine.Engine.Run(0.1f);
            Assert.True(AllCardsHolder.instance == first);
        }
        finally { UnityEngine.Object.DestroyImmediate(first.gameObject); UnityEngine.Object.DestroyImmediate(second.gameObject); AllCardsHolder.instance = null; }
    }
}

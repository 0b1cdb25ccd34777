using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static HostRun;

// Jobs: language choice (texts and bot names); sound, hand, game length and player name, kept
// across launches; the game length ends the game.
public class SettingsTests
{
    [Fact]
    public void LanguageChoice_ChangesTextsAndBotNames_AndIsKept()
    {
        var prefs = LaterPrefs();
        var s = Shows(Run("click Settings\nclick German\nwait 1\nshow", 3, prefs).Out)[0];
        Assert.Contains("OpenHand\n    Text \"Hand öffnen\"", s);
        Assert.Contains("SettingsTitle \"Einstellungen\"", s);
        Assert.Contains("OurTeam \"Unser Team(", s);
        var german = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", "botnames.de.txt"));
        foreach (Match m in Regex.Matches(s, "Bot\\dName \"(.*)\"")) Assert.Contains(m.Groups[1].Value, german);
        var later = Shows(Run("show", 3, prefs).Out)[0];
        Assert.Contains("OpenHand\n    Text \"Hand öffnen\"", later);
    }

    [Fact]
    public void LanguageChange_DrawsThreeDistinctBotNames_AndKeepsRedThreePoints()
    {
        // Seed 5: the opponents lay a red three (100) beside a 90-point meld before the change.
        var s = Shows(Run("wait 1\nclick Settings\nclick English\nshow", 5, LaterPrefs()).Out)[0];
        Assert.Contains("Opponents \"Opponents(190)\"", s);
        Assert.Equal(3, Regex.Matches(s, "Bot\\dName \"(.*)\"").Select(m => m.Groups[1].Value).Distinct().Count());
    }

    const string Chosen = "SoundOn [sound_on] a=0\n    SoundOff [sound_off]\n    HandLabel \"Playing hand\"\n    LeftHand [hand_left]\n    RightHand [hand_right] a=0.39\n" +
        "    LengthLabel \"Game length\"\n    1 [length_1]\n    3 [length_3]\n    5 [length_5]\n    7 [length_7_on]\n";

    [Fact]
    public void SoundHandLengthAndName_AreKeptAcrossLaunches()
    {
        var prefs = LaterPrefs();
        var s = Shows(Run("click Settings\nclick SoundOff\nclick LeftHand\nclick 7\ntype PlayerNameInput Bob\nclick SaveName\nwait 1\nshow", 3, prefs).Out)[0];
        Assert.Contains(Chosen, s);
        Assert.Contains("  PlayerName \"Bob\"", s);
        // The next launch reads the name back into the label and the input field.
        var later = Shows(Run("wait 1\nclick Settings\nshow", 3, prefs).Out)[0];
        Assert.Contains(Chosen, later);
        Assert.Contains("  PlayerName \"Bob\"", later);
        Assert.Contains("PlayerNameInput \"Bob\"", later);
    }

    [Fact]
    public void GameLength1_EndsTheGameAfterOneHand()
    {
        // Seed 3: a bot goes out on the person's 13th turn (see EndTests); the totals decide the game.
        var turn = "click Deck\nwait 2\nclick Card_0\nclick Discard\nwait 12\n";
        var (o, e) = Run("click Settings\nclick 1\nclick Close\nwait 6\n" + Times(turn, 13) + "show", 3, LaterPrefs());
        Assert.Contains("EndText \"You lost.\"\n    Cup [cup_lose]\n    OurScores \"85\"\n    TheirScores \"900\"\n    OurTotal \"85\"\n    TheirTotal \"900\"\n    NewGame\n", Shows(o)[0]);
        Assert.Contains("[analytics] game_finish_player_lose score=85", e);
    }
}

using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static HostRun;

// Jobs: language choice (texts and bot names); sound, hand, game length and player name, kept
// across launches.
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

    const string Chosen = "SoundOn [sound_on] a=0\n    SoundOff [sound_off]\n    HandLabel \"Playing hand\"\n    LeftHand [hand_left]\n    RightHand [hand_right] a=0.39\n" +
        "    LengthLabel \"Game length\"\n    1 [length_1]\n    3 [length_3]\n    5 [length_5]\n    7 [length_7_on]\n";

    [Fact]
    public void SoundHandLengthAndName_AreKeptAcrossLaunches()
    {
        var prefs = LaterPrefs();
        var s = Shows(Run("click Settings\nclick SoundOff\nclick LeftHand\nclick 7\ntype PlayerNameInput Bob\nclick SaveName\nwait 1\nshow", 3, prefs).Out)[0];
        Assert.Contains(Chosen, s);
        Assert.Contains("  PlayerName \"Bob\"", s);
        // Nothing in the game reads the name back at launch: it is kept in the prefs.
        Assert.Contains("PlayerName\tBob", File.ReadAllText(prefs));
        Assert.Contains(Chosen, Shows(Run("wait 1\nclick Settings\nshow", 3, prefs).Out)[0]);
    }
}

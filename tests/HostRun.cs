using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

// Runs the host in a process of its own (the game keeps static state), types the commands, returns what it printed.
public static class HostRun
{
    // A fresh prefs file path; pass the same path to Run twice for two launches on the same prefs.
    public static string NewPrefs() => Path.Combine(Path.GetTempPath(), "canasta-test-" + Guid.NewGuid().ToString("N") + ".prefs");

    // A prefs file of a later launch: the tutorial was done before.
    public static string LaterPrefs()
    {
        var p = NewPrefs();
        File.WriteAllText(p, "i\tTutorial\t1\n");
        return p;
    }

    public static (string Out, string Err) Run(string commands, int seed = 1, string prefs = null, string scene = "game")
    {
        prefs ??= NewPrefs();
        var psi = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
        foreach (var a in new[] { Path.Combine(AppContext.BaseDirectory, "host.dll"), "--seed", seed.ToString(), "--prefs", prefs, "--scene", scene }) psi.ArgumentList.Add(a);
        psi.Environment["LC_ALL"] = psi.Environment["LANG"] = "en_US.UTF-8";
        using var p = Process.Start(psi);
        var o = p.StandardOutput.ReadToEndAsync(); var e = p.StandardError.ReadToEndAsync();
        p.StandardInput.Write(commands.Replace("\r", "") + "\nquit\n");
        p.StandardInput.Close();
        if (!p.WaitForExit(60000)) { p.Kill(true); throw new TimeoutException("host did not finish in 60 s:\n" + commands); }
        p.WaitForExit();
        return (o.Result, e.Result);
    }

    // Tokens: D deck, X discard, O open hand, U uncheck, N new hand, Y yes to the partner's going out,
    // S show, a number taps Card_<number>, wS waits S seconds.
    public static string Commands(string tokens) => string.Join("\n", tokens.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(t =>
        t == "D" ? "click Deck" : t == "X" ? "click Discard" : t == "O" ? "click OpenHand" : t == "U" ? "click Uncheck" : t == "N" ? "click NewHand" : t == "Y" ? "click GoOutYes" : t == "S" ? "show" :
        t[0] == 'w' ? "wait " + t[1..] : "click Card_" + t));

    // The commands s, n times over.
    public static string Times(string s, int n) => string.Concat(Enumerable.Repeat(s, n));

    // The screens printed by each `show` of the game scene, in order.
    public static string[] Shows(string output) => Regex.Split(output, "^Managers\n", RegexOptions.Multiline).Skip(1).ToArray();

    // The sprites of the cards in the person's hand, in drawing order.
    public static string[] Hand(string show) => Regex.Matches(show, @"^    Card_\d+ \[(\w+)\]", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();

    // The sprites of the cards on the discard pile, bottom to top.
    public static string[] Pile(string show) => Regex.Matches(show, @"^    DropCard\w* \[(\w+)\]", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();

    // Every card on the table: the person's hand, the bots' and the deck's counts, both teams' melds, the pile, the red threes laid out.
    public static int Cards(string show) => Hand(show).Length + Pile(show).Length + Regex.Matches(show, @"Element_\d+_\d+ \[|RedThree\d \[red_three\]\n").Count
        + Regex.Matches(show, @"(?:Bot\dCount|DeckCount) ""(\d+)""").Sum(m => int.Parse(m.Groups[1].Value));
}

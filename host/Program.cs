// The start: builds the chosen scene, runs the frame loop and plays the commands read from standard
// input, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads the arguments, builds one scene, then runs commands against it until input ends.
/// </summary>
static class Program
{
    const string Usage = "usage: host [--scene game|texture|material|audio] [--seed N] [--prefs FILE]";

    /// <summary>
    /// Returns 2 after printing the usage line when an argument is bad. Otherwise it returns 0 once
    /// input ends or quit is read.
    /// </summary>
    static int Main(string[] args)
    {
        // The invariant culture makes float.Parse in wait and slide, and the alpha printed by
        // show, use "." whatever the machine's settings.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // UTF-8 without a byte order mark, so labels such as Türkçe print intact and nothing comes
        // before the first line.
        Console.OutputEncoding = new UTF8Encoding(false);
        string scene = "game", prefs = "canasta.prefs";
        // Arguments are read in pairs. An unknown flag, a missing value, or a --seed that is not
        // an integer prints the usage. For example, "--seed 7" seeds UnityEngine.Random with 7.
        for (int i = 0; i < args.Length; i += 2)
        {
            string v = i + 1 < args.Length ? args[i + 1] : null;
            if (v != null && args[i] == "--scene") scene = v;
            else if (v != null && args[i] == "--prefs") prefs = v;
            else if (args[i] == "--seed" && int.TryParse(v, out int seed)) UnityEngine.Random.InitState(seed);
            else { Console.Error.WriteLine(Usage); return 2; }
        }
        if (scene != "game" && !Examples.Contains(scene)) { Console.Error.WriteLine(Usage); return 2; }
        // The prefs path is set before any scene object is created.
        PlayerPrefs.FilePath = prefs;
        Engine.BeginScene();
        if (scene == "game") GameScene.Build(); else Example(scene);
        Engine.EndScene();
        // AfterWake runs only after EndScene, because it reaches components through
        // FindObjectOfType and GameManager.instance.
        if (scene == "game") GameScene.AfterWake();
        // One second of frames runs before the first command is read.
        Engine.Run(1f);

        for (string line; (line = Console.ReadLine()) != null;)
        {
            line = line.Trim();
            if (line == "" || line.StartsWith("#")) continue;
            int sp = line.IndexOf(' ');
            // Splits at the first space. "type PlayerNameInput hello world" gives cmd "type" and
            // arg "PlayerNameInput hello world".
            string cmd = sp < 0 ? line : line[..sp], arg = sp < 0 ? "" : line[(sp + 1)..].Trim();
            if (cmd == "quit") break;
            // An exception from a command prints its message and the loop goes on to the next
            // line.
            try { if (!Do(cmd, arg)) Console.WriteLine("unknown command: " + line); }
            catch (Exception e) { Console.WriteLine(cmd + ": " + e.Message); }
        }
        return 0;
    }

    static readonly string[] Examples = { "texture", "material", "audio" };

    // One object with a Playback of five blank frames and the example script pointing at it.
    static void Example(string scene)
    {
        // The five frames are 64 by 64 and played at 5 frames a second.
        var g = new GameObject("Example");
        var p = g.AddComponent<Playback>();
        p.frames = Enumerable.Range(0, 5).Select(k => new Texture2D(64, 64) { name = "frame_" + k }).ToArray();
        p.FPS = 5;
        // Only the audio example sets loop and starts the playback itself.
        if (scene == "texture") g.AddComponent<textureMode>().playback = p;
        else if (scene == "material") g.AddComponent<materialMode>().playback = p;
        else { p.loop = true; p.Play(); g.AddComponent<audioExample>().p = p; }
    }

    /// <summary>
    /// Returns false only for a command it does not know. Failures inside a command are thrown as
    /// exceptions.
    /// </summary>
    static bool Do(string cmd, string arg)
    {
        switch (cmd)
        {
            case "click":
                var g = Find(arg);
                // A scene object is clicked when one matches the name. Otherwise the name is taken
                // as a GUI label.
                if (g) Engine.Click(g); else Engine.GuiClick(arg);
                // Two frames are stepped before GuiDrawn is checked.
                Engine.Step(); Engine.Step();
                // With no scene object matched, the click counts only if a GUI button, or a
                // toggle, with that label was drawn.
                if (!g && !Engine.GuiDrawn.Any(d => d == "Button: " + arg || d.StartsWith("Toggle: " + arg + " = ")))
                    Console.WriteLine("click: nothing named " + arg);
                break;
            case "enter": Engine.PointerEnter(Need(arg)); Engine.Step(); break;
            case "exit": Engine.PointerExit(Need(arg)); Engine.Step(); break;
            case "type":
                int sp = arg.IndexOf(' ');
                string name = sp < 0 ? arg : arg[..sp];
                // The field name is the text up to the first space, and the rest becomes its text.
                // With no space, the field is cleared.
                var field = Need(name).GetComponent<InputField>() ?? throw new Exception(name + " is not an input field");
                field.text = sp < 0 ? "" : arg[(sp + 1)..];
                Engine.Step();
                break;
            case "slide":
                Engine.GuiSlide(float.Parse(arg)); Engine.Step(); Engine.Step();
                if (!Engine.GuiDrawn.Any(d => d.StartsWith("Slider: "))) Console.WriteLine("slide: no slider");
                break;
            case "wait": Engine.Run(float.Parse(arg)); break;
            case "show":
                foreach (var r in Engine.Roots()) Print(r, 0);
                foreach (var d in Engine.GuiDrawn) Console.WriteLine(d);
                break;
            default: return false;
        }
        return true;
    }

    /// <summary>
    /// Depth-first, parent before children, and an inactive object's whole subtree is skipped.
    /// </summary>
    static IEnumerable<GameObject> Walk(GameObject g)
    {
        if (!g.activeInHierarchy) yield break;
        yield return g;
        foreach (Transform t in g.transform) foreach (var x in Walk(t.gameObject)) yield return x;
    }

    // The active object of that name drawn last, i.e. the topmost one.
    static GameObject Find(string name) => Engine.Roots().SelectMany(Walk).LastOrDefault(g => g.name == name);
    /// <summary>
    /// Like Find, but throws instead of returning null.
    /// </summary>
    static GameObject Need(string name) => Find(name) ?? throw new Exception("nothing named " + name);

    // Objects that hold nothing but a transform or a sound (markers, holders) are left out.
    static bool Shown(GameObject g) => g.activeInHierarchy &&
        (g.GetComponents<Component>().Any(c => !(c is Transform || c is AudioSource)) || g.transform.Cast<Transform>().Any(t => Shown(t.gameObject)));

    /// <summary>
    /// Writes one indented line per shown object, two spaces per level, followed by its children.
    /// </summary>
    static void Print(GameObject g, int depth)
    {
        if (!Shown(g)) return;
        var s = new StringBuilder().Append(' ', 2 * depth).Append(g.name);
        var text = g.GetComponent<Text>(); var input = g.GetComponent<InputField>(); var img = g.GetComponent<Image>();
        var graphic = g.GetComponent<Graphic>(); var button = g.GetComponent<Button>();
        // Line breaks are escaped as \n so each object stays on one output line.
        if (text) s.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
        if (input) s.Append(" \"").Append(input.text).Append('"');
        if (img && img.sprite) s.Append(" [").Append(img.sprite.name).Append(']');
        var playback = g.GetComponent<Playback>();
        if (playback && playback.GetTexture()) s.Append(" [").Append(playback.GetTexture().name).Append(']');
        // Alpha is printed, rounded to two places, only when it differs from 1.
        if (graphic && graphic.color.a != 1) s.Append(" a=").Append(Math.Round(graphic.color.a, 2));
        if (button && !button.interactable) s.Append(" (disabled)");
        Console.WriteLine(s);
        foreach (Transform t in g.transform) Print(t.gameObject, depth + 1);
    }
}

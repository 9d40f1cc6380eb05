// The start: does the Unity player's part for the game's scenes, and plays them from commands typed one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Scenes.Register();
SceneManager.LoadScene(0);
Host.Frame();
for (string line; !Host.Quit && (line = Console.ReadLine()) != null;)
    Commands.Do(line);

public static class Commands
{
    public static void Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        var keys = words[0] == "hold" || words[0] == "press"
            ? words.Skip(1).SkipLast(words[0] == "hold" ? 1 : 0).Select(w => Enum.GetNames<KeyCode>().Contains(w) ? Enum.Parse<KeyCode>(w) : (KeyCode?)null).ToList()
            : new System.Collections.Generic.List<KeyCode?>();
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            if (keys.Contains(null)) Console.WriteLine("unknown key in: " + line);
            else if (words[0] == "wait" && words.Length == 2) Run(Number(1));
            else if (words[0] == "hold" && keys.Count > 0) Hold(keys, Number(words.Length - 1));
            else if (words[0] == "press" && keys.Count == 1) Hold(keys, Host.Step);
            else if (words[0] == "mouse" && words.Length == 3) Host.Pointer(Number(1), Number(2));
            else if (words[0] == "click" && words.Length == 2) Click(words[1]);
            else if (words[0] == "show" && words.Length == 1) Show();
            else Console.WriteLine("unknown command: " + line);
        }
        catch (FormatException)
        {
            Console.WriteLine("not a number in: " + line);
        }
    }

    // Runs the game for this many seconds of real time, in whole frames.
    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Host.Step); i++) Host.Frame();
    }

    // Holds the keys, then lets go; the frame after the release tells that they came up.
    static void Hold(System.Collections.Generic.List<KeyCode?> keys, float seconds)
    {
        keys.ForEach(k => Host.Hold(k.Value, true));
        Run(seconds);
        keys.ForEach(k => Host.Hold(k.Value, false));
        Run(Host.Step);
    }

    // A UI button: the public method of that name on the scene's behaviours, then the frame it lands in
    // and the next, in which a scene that it loads has started.
    static void Click(string method)
    {
        var targets = Host.Objects.SelectMany(g => g.GetComponents<MonoBehaviour>())
            .Select(b => (b, call: b.GetType().GetMethod(method, Type.EmptyTypes))).Where(t => t.call != null).ToList();
        if (targets.Count == 0) Console.WriteLine("no button calls " + method);
        targets.ForEach(t => t.call.Invoke(t.b, null));
        Run(2 * Host.Step);
    }

    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (var text in Host.Objects.SelectMany(g => g.GetComponents<Text>()).Where(t => t.color.a > 0 && !string.IsNullOrEmpty(t.text)))
            Console.WriteLine($"text {text.gameObject.name}: {text.text}");
        var status = UnityEngine.Object.FindObjectOfType<PlayerStatus>();
        if (!status) return;
        Console.WriteLine($"bars: HP {status.HPSlider.localScale.x * 100:0}% mana {status.ManaSlider.localScale.x * 100:0}% shield {status.SheildSlider.localScale.y * 100:0}%");
        var pause = UnityEngine.Object.FindObjectOfType<Pause>();
        var panel = status.GetComponent<Inventory>().UIPanel;
        var open = new[] { pause.pauseMenu, pause.pauseButton, UnityEngine.Object.FindObjectOfType<GameOver>().gameoverPanel, panel.gameObject };
        Console.WriteLine("open: " + string.Join(", ", open.Where(g => g.activeSelf).Select(g => g.name)));
        if (panel.gameObject.activeSelf)
            Console.WriteLine("items: " + string.Join(", ", panel.Cast<Transform>().Select(t => t.gameObject.name)));
        Console.WriteLine($"player: at {status.transform.position} facing {status.transform.eulerAngles.y:0}");
        Console.WriteLine("enemies: " + GameObject.FindGameObjectsWithTag("Enemy").Length);
    }
}

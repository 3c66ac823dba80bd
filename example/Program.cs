/*
 * Drives the scene from standard input: Main builds it with Scene.Load, runs one engine step, then
 * hands each line to Run until ReadLine returns null at end of input. Run splits the line on
 * spaces, echoes it trimmed after "> ", parses every word after the command as an
 * invariant-culture float and dispatches on the first word. Each command that changes state is
 * followed by Engine.Step, while wait hands its seconds to Engine.Run. Show prints one object per
 * line and recurses into active children, two more spaces of indent per level.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: loads the scene, runs frames at 60 a second and turns each typed line into a click,
/// a pointer event, a wait or a listing, until the input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scene.Load();
        // One step runs before the first command, so the scene has had a frame before any input
        // acts on it.
        Engine.Step();
        string line;
        while (null != (line = Console.ReadLine()))
        {
            Run(line);
        }
    }

    /// <summary>Runs one command: click NAME, press X Y, move X Y, release, wait S, show [NAME].</summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank or all-space lines are skipped without an echo.
        if (0 == words.Length) return;
        Console.WriteLine("> " + line.Trim());
        // Words that are not numbers become NaN instead of failing, so "press 3 x" yields [3, NaN]
        // and the NaN check below sends it to the usage text; click and show ignore this array.
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        switch (words[0])
        {
            case "click":
                // click needs exactly one name after it; a missing object or one without a Button
                // gets the message below.
                Button button = 2 == words.Length ? GameObject.Find(words[1])?.GetComponent<Button>() : null;
                if (null == button)
                {
                    Console.WriteLine("no active button named " + (2 == words.Length ? words[1] : "(none given)"));
                    return;
                }
                // Invoke runs the button's listeners directly, then one step lets the frame react.
                button.onClick.Invoke();
                Engine.Step();
                break;
            case "press":
            case "move":
                // press and move need exactly two numbers; anything else prints the usage.
                if (2 != numbers.Length || numbers.Any(float.IsNaN)) goto default;
                if ("press" == words[0]) Input.Press(numbers[0], numbers[1]);
                else Input.Move(numbers[0], numbers[1]);
                Engine.Step();
                break;
            case "release":
                Input.Release();
                Engine.Step();
                break;
            case "wait":
                if (1 != numbers.Length || float.IsNaN(numbers[0])) goto default;
                Engine.Run(numbers[0]);
                break;
            case "show":
                // With no name every root is listed; with one, a Find that gives null is filtered
                // out so the message below prints.
                GameObject[] shown = 1 == words.Length ? Engine.Roots.ToArray() : new[] { GameObject.Find(words[1]) }.Where(g => null != g).ToArray();
                if (0 == shown.Length) Console.WriteLine("no active object named " + words[1]);
                foreach (GameObject go in shown)
                {
                    Show(go, 0);
                }
                break;
            default:
                Console.WriteLine("commands: click NAME | press X Y | move X Y | release | wait S | show [NAME]");
                break;
        }
    }

    /// <summary>Prints the object and its active children, indented, with what they show and play.</summary>
    private static void Show(GameObject go, int depth)
    {
        Transform t = go.transform;
        // UI objects show their local position, all others their world position.
        string line = new string(' ', depth * 2) + go.name + (t is RectTransform ? " ui " + t.localPosition : " at " + t.position);
        // TMP text wins over legacy Text when an object has both.
        string text = go.GetComponent<TMP_Text>()?.text ?? go.GetComponent<Text>()?.text;
        if (null != text) line += " text=\"" + text + "\"";
        Sprite sprite = go.GetComponent<SpriteRenderer>()?.sprite ?? go.GetComponent<Image>()?.sprite;
        if (null != sprite) line += " sprite=" + sprite.name;
        AudioSource audio = go.GetComponent<AudioSource>();
        // With no clip set, the last one-shot clip names the sound.
        if (null != audio && null != (audio.clip ?? audio.lastOneShot))
        {
            line += " audio=" + (audio.clip ?? audio.lastOneShot).name + (audio.isPlaying ? " playing" : audio.paused ? " paused" : " stopped");
        }
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; ++i)
        {
            // An inactive child is skipped together with its whole subtree.
            if (t.GetChild(i).gameObject.activeSelf) Show(t.GetChild(i).gameObject, depth + 1);
        }
    }
}

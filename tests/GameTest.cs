using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the example's scene for each test, drives it with the example's own commands and
/// reads what the scene shows.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly TextWriter _console = Console.Out;
    private readonly string _data = Path.Combine(Path.GetTempPath(), "blockstack-test-" + Guid.NewGuid().ToString("N"));
    private readonly List<object> _listeners = new List<object>();
    protected readonly StringWriter Log = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable(Application.DataPathVariable, _data);
        Console.SetOut(Log);
        Launch("en-US");
    }

    public void Dispose()
    {
        foreach (object listener in _listeners) Singleton<MessageManager>.Instance.RemoveListener(listener);
        Engine.Reset();
        Console.SetOut(_console);
        if (Directory.Exists(_data)) Directory.Delete(_data, true);
        // The engine logs a script's exception and goes on, so a test fails on any error logged.
        Assert.DoesNotContain("Error:", Log.ToString());
    }

    /// <summary>Starts the program anew, as on a device with this language.</summary>
    protected static void Launch(string culture)
    {
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(culture);
        UnityEngine.Random.InitState(7);
        Scene.Load();
        Engine.Step();
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command);
    }

    protected static void Send(MessageID msgID, object data = null)
    {
        Singleton<MessageManager>.Instance.Send(msgID, null, data);
    }

    /// <summary>Everything sent with this id from now on, in order.</summary>
    protected List<object> Hear(MessageID msgID)
    {
        List<object> heard = new List<object>();
        MessageManager.Listener listener = (id, sender, data) => heard.Add(data);
        _listeners.Add(listener.Target);
        Singleton<MessageManager>.Instance.AddListener(msgID, listener);
        return heard;
    }

    protected static IEnumerable<GameObject> Tree(Transform root)
    {
        return new[] { root.gameObject }.Concat(Enumerable.Range(0, root.childCount).SelectMany(i => Tree(root.GetChild(i))));
    }

    /// <summary>The first object of that name in the scene, active or not.</summary>
    protected static GameObject Obj(string name)
    {
        return Engine.Roots.SelectMany(r => Tree(r.transform)).First(o => o.name == name);
    }

    protected static T Get<T>(string name) { return Obj(name).GetComponent<T>(); }

    protected static string TextOf(string name) { return Get<TMPro.TMP_Text>(name).text; }

    protected static Transform Bar { get { return Obj("ControlBar").transform; } }

    protected static Rigidbody2D Falling()
    {
        return Engine.Roots.Where(g => "Block" == g.name).Select(g => g.GetComponent<Rigidbody2D>()).LastOrDefault(b => RigidbodyType2D.Dynamic == b.bodyType);
    }

    protected static List<Transform> Stack()
    {
        return Tree(Bar).Where(g => "Block" == g.name).Select(g => g.transform).OrderBy(t => t.position.y).ToList();
    }

    protected static float ScreenX(float worldX) { return (worldX / 3.6f + 1) * 360; }

    /// <summary>
    /// Taps where the bar puts the top of the stack under the falling block, off by offset, then
    /// runs frames until the block lands or falls past the bar.
    /// </summary>
    protected static Transform Catch(float offset = 0)
    {
        Rigidbody2D block = Falling();
        List<Transform> stack = Stack();
        float under = 0 == stack.Count ? Bar.position.x : stack.Last().position.x;
        float barX = Bar.position.x + block.transform.position.x + offset - under;
        Do(FormattableString.Invariant($"press {ScreenX(barX)} 300"), "release");
        for (int i = 0; i < 600 && RigidbodyType2D.Dynamic == block.bodyType && block.transform.position.y > Scene.BarY - 2; ++i)
        {
            Engine.Step();
        }
        return block.transform;
    }

    /// <summary>Starts a game, stacks one perfect block, then misses: the game ends with 20 points.</summary>
    protected static void PlayToGameOver()
    {
        Do("click StartButton");
        Catch();
        Catch(0.9f);
        Do("wait 1.5");
    }
}

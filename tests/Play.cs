using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the start's scenes by a player's means: frames, typed commands, the camera turned. Each
/// test loads its scene afresh; what the stand-ins print is read from the log.
/// </summary>
public abstract class Play : IDisposable
{
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected Play()
    {
        Console.SetOut(log);
        Scenes.Register();
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadSceneAsync(scene);
        Engine.RunFrame(Program.FrameLength);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Program.Command(command);
    }

    protected string Screen()
    {
        int start = log.ToString().Length;
        Do("screen");
        return log.ToString().Substring(start);
    }

    protected static Tray TrayOf(string name)
    {
        return GameObject.Find(name).GetComponent<Tray>();
    }

    protected static bool Glows(Component item, int glowType)
    {
        return item.transform.Find("Glow" + glowType).gameObject.activeSelf;
    }

    /// <summary>
    /// The current order, set to known dishes.
    /// </summary>
    protected static void Ordered(int drink, string[] udon, string[] sushi)
    {
        GameManager.Instance.currentOrder.drink = drink;
        GameManager.Instance.currentOrder.udon = new System.Collections.Generic.List<string>(udon);
        GameManager.Instance.currentOrder.sushi = new System.Collections.Generic.List<string>(sushi);
    }

    /// <summary>
    /// A dish or tray that no part of the game makes yet, made as the test's own input.
    /// </summary>
    protected static T Make<T>(string typeName, string info, params Item[] contents) where T : Item, new()
    {
        GameObject made = new GameObject(typeName);
        made.AddComponent<SphereCollider>().radius = 0.1f;
        T item = made.AddComponent<T>();
        Scenes.Set(item, "typeName", typeName, "info", info);
        Tray tray = item as Tray;
        if (tray != null)
        {
            Scenes.Set(tray, "capacity", 10);
            foreach (Item content in contents)
                tray.PlaceObject(content);
        }
        return item;
    }
}

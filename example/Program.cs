// The start: does the engine's part. It registers the scenes (Scenes.cs), loads "Menu", then reads
// typed commands until input ends, running one frame after each.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// A UI button, pressed with "click NAME".
public class Button : MonoBehaviour
{
    /// <summary>
    /// Click calls this directly; every button that Scenes.MakeButton creates gets one.
    /// </summary>
    public Action onClick;
}

public static class Program
{
    /// <summary>
    /// Length of every simulated frame in seconds: each command runs one frame, and "wait 1" runs
    /// ten.
    /// </summary>
    public const float FrameLength = 0.1f;

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadSceneAsync("Menu");
        // LoadSceneAsync only records the scene name, so this first frame builds Menu before any
        // command is read.
        Engine.RunFrame(FrameLength);
        string line;
        while ((line = Console.ReadLine()) != null)
            Command(line);
    }

    public static void Command(string line)
    {
        // Splits into the command word and the whole rest, so an argument containing spaces stays
        // one piece.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        float seconds;
        // A wait whose number does not parse falls through to the unknown-command message below.
        if (words[0] == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            // The 0.001 margin keeps float rounding from adding a frame: wait 0.3 runs frames at
            // passed 0, 0.1 and 0.2, three in all. Zero or negative seconds run no frame, and the
            // return skips the usual one.
            for (float passed = 0f; passed < seconds - 0.001f; passed += FrameLength)
                Engine.RunFrame(FrameLength);
            return;
        }
        if (words[0] == "click")
            Click(argument);
        else if (words[0] == "look")
            Look(argument);
        else if (words[0] == "screen")
            Screen();
        else if (words[0] != "")
            Console.WriteLine("Unknown command: " + line.Trim() + " (click NAME, look NAME, wait SECONDS, screen)");
        // Every other command, including an empty line, ends with one frame so that its effects
        // are processed.
        Engine.RunFrame(FrameLength);
    }

    // An active object by name, or by a path of direct children such as "OrderTable0/Tray(Clone)".
    private static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        GameObject found = GameObject.Find(names[0]);
        for (int i = 1; i < names.Length && found != null; i++)
        {
            Transform child = found.transform.Find(names[i]);
            // The parent is already active, so the child's own activeSelf decides whether it is
            // active in the hierarchy.
            found = child == null || !child.gameObject.activeSelf ? null : child.gameObject;
        }
        return found;
    }

    private static void Click(string name)
    {
        GameObject buttonObject = Find(name);
        Button button = buttonObject == null ? null : buttonObject.GetComponent<Button>();
        if (button == null)
            Console.WriteLine("No active button: " + name);
        else
            button.onClick();
    }

    private static void Look(string name)
    {
        GameObject target = Find(name);
        // Camera.main is the object tagged MainCamera; Scenes gives that tag only to Player in the
        // Game scene, so look finds nothing in Menu.
        Transform camera = Camera.main == null ? null : Camera.main.transform;
        if (target == null || camera == null)
            Console.WriteLine("Nothing to look at: " + name);
        else
            camera.forward = (target.transform.position - camera.position).normalized;
    }

    private static void Screen()
    {
        Console.WriteLine("Scene: " + Scenes.current);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            Console.WriteLine("  Text " + text.name + ": " + text.text + (text.color.Equals(Color.red) ? " (red)" : ""));
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>())
            Console.WriteLine("  Image " + image.name + ": " + (image.sprite == null ? "none" : image.sprite.name));
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
            Console.WriteLine("  Button " + button.name);
    }
}

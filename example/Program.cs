// The start: does the engine's part. It loads the scene, runs frames in game time, and turns
// typed lines into taps and key presses, printing the screen as text after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Console.Write(Start(Environment.GetEnvironmentVariable("GAME_DATA_DIR")));
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                Console.Write(Run(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e);
            }
        }
    }

    /// <summary>Loads the scene with saves in dataDir (null: the default folder) and shows its first second.</summary>
    public static string Start(string dataDir)
    {
        Host.Reset(dataDir);
        GameScene.Load();
        Wait(1);
        return Screen();
    }

    /// <summary>One command, then one second of frames, then the screen.</summary>
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string said = "";
        if (words.Length >= 3 && words[0] == "tap")
            said = Tap(words[1], words[2], words.Skip(3).Select(w => (object)int.Parse(w)).ToArray());
        else if (words.Length == 2 && words[0] == "key")
            Host.ReleaseKey(Enum.Parse<KeyCode>(words[1]));
        else if (words.Length == 2 && words[0] == "wait")
            Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
        else
            return "commands: tap OBJECT METHOD [NUMBER] | key Escape | key Menu | wait SECONDS\n";
        Wait(1);
        return said + Screen();
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < seconds * Application.targetFrameRate && !Host.QuitRequested; i++) Host.Frame();
    }

    /// <summary>A tap on the active object of that name, as the scene's button wiring would make it.</summary>
    private static string Tap(string name, string method, object[] args)
    {
        GameObject target = GameObject.Find(name);
        if (!target) return "no active object named " + name + "\n";
        Button button = target.GetComponent<Button>();
        if (button && !button.enabled) return "tap refused: the Button of " + name + " is disabled\n";
        for (Transform t = target.transform; t != null; t = t.parent)
        {
            foreach (MonoBehaviour behaviour in t.gameObject.GetComponents<MonoBehaviour>())
            {
                MethodInfo info = behaviour.GetType().GetMethod(method, args.Select(a => a.GetType()).ToArray());
                if (info == null) continue;
                info.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
                return "";
            }
        }
        return "no public method " + method + " on " + name + " or its parents\n";
    }

    /// <summary>The active objects as an indented tree, then what was logged since the last screen.</summary>
    public static string Screen()
    {
        var text = new StringBuilder();
        foreach (GameObject root in Host.Roots) Draw(root, 0, text);
        foreach (string line in Host.TakeLog()) text.Append("log: ").AppendLine(line);
        if (Host.QuitRequested) text.AppendLine("Application.Quit: the game ends");
        return text.AppendLine("----").ToString();
    }

    private static void Draw(GameObject go, int depth, StringBuilder text)
    {
        if (!go.activeSelf) return;
        text.Append(' ', depth * 2).Append(go.name);
        foreach (Component component in go.GetComponents<Component>())
        {
            if (component is Text label) text.Append(" \"").Append(label.text).Append('"');
            if (component is Image image)
            {
                text.Append(" [").Append(image.sprite ? image.sprite.name : "no sprite").Append(']');
                if (!image.color.Equals(new Color(1, 1, 1))) text.Append(" colour ").Append(image.color);
            }
            if (component is Button button && !button.enabled) text.Append(" (button disabled)");
            if (component is AudioSource source && source.isPlaying)
                text.Append(" playing ").Append(source.clip.name).Append(" at ").Append(source.volume.ToString(CultureInfo.InvariantCulture));
        }
        if (!go.transform.localScale.Equals(new Vector3(1, 1, 1))) text.Append(" scale ").Append(go.transform.localScale);
        text.AppendLine();
        for (int i = 0; i < go.transform.childCount; i++) Draw(go.transform.GetChild(i).gameObject, depth + 1, text);
    }
}

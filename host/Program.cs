using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using ConnectionCheckStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: loads SplashScreen, runs frames and takes typed lines from standard input:
///   call &lt;object&gt; &lt;method&gt; [argument]   SendMessage, as a tap on a button wired to that method
///   click &lt;object&gt;                      the listeners the scripts added to a button's onClick
///   key &lt;key&gt;                           a key down for one frame (e.g. key escape)
///   touch &lt;x&gt; &lt;y&gt;                       a touch held for a second at that world point (the plane follows it)
///   type &lt;object&gt; &lt;text&gt;               the text of an InputField, or a Slider's value
///   wait &lt;seconds&gt;                      runs frames
///   load &lt;scene&gt;                        loads a scene by name (e.g. DriveTool)
///   texts                               the active Text components, as "path: text"
///   scene                               the active scene's name
///   where &lt;object&gt;                      the active objects of that name and their positions
///   quit                                ends, as does the end of input
/// Every line is followed by half a second of frames. Saved data goes to --data DIR, else to
/// GAME_DATA, else to a folder under the user's local application data. --online lets the store's
/// connection check through (else "Connection failed!").
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // A fixed culture, so that texts and saved dates read the same on every machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        int at = Array.IndexOf(args, "--data");
        string data = at >= 0 && at + 1 < args.Length ? args[at + 1] : Environment.GetEnvironmentVariable("GAME_DATA");
        Application.persistentDataPath = data ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameHost");
        Directory.CreateDirectory(Application.persistentDataPath);
        if (Array.IndexOf(args, "--online") >= 0)
        {
            Online();
        }

        Scenes.Register();
        SceneManager.LoadScene("SplashScreen");
        Run(0.5f);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] word = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 0)
            {
                continue;
            }
            if (word[0] == "quit")
            {
                break;
            }
            try
            {
                Console.WriteLine(Command(word));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            Run(0.5f);
        }
    }

    static string Command(string[] word)
    {
        switch (word[0])
        {
            case "call":
                GameObject target = Find(word[1]);
                if (word.Length > 3)
                {
                    target.SendMessage(word[2], Argument(target, word[2], word[3]));
                }
                else
                {
                    target.SendMessage(word[2]);
                }
                return "called " + word[2] + " on " + word[1];
            case "click":
                Find(word[1]).GetComponent<Button>().onClick.Invoke();
                return "clicked " + word[1];
            case "type":
                var field = Find(word[1]);
                var slider = field.GetComponent<Slider>();
                if (slider)
                {
                    slider.value = float.Parse(word[2]);
                    return "slid " + word[1] + " to " + slider.value;
                }
                field.GetComponent<InputField>().text = word.Length > 2 ? string.Join(" ", word, 2, word.Length - 2) : "";
                return "typed into " + word[1];
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), word[1], true));
                Engine.Step();
                return "pressed " + word[1];
            case "touch":
                // The plane follows a held touch; world x y, held for a second.
                var point = new Vector3(float.Parse(word[1]), float.Parse(word[2]), 0f);
                for (int i = 0; i < 60; i++)
                {
                    Input.PressMouse(Camera.main.WorldToScreenPoint(point));
                    Engine.Step();
                }
                return "touched " + word[1] + " " + word[2];
            case "wait":
                Run(float.Parse(word[1]));
                return "waited " + word[1];
            case "load":
                SceneManager.LoadScene(word[1]);
                return "loading " + word[1];
            case "texts":
                foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
                {
                    if (text.enabled)
                    {
                        Console.WriteLine(SceneBuilder.Path(text.gameObject) + ": " + (text.text ?? "").Replace("\n", "\\n"));
                    }
                }
                return "ok";
            case "scene":
                return SceneManager.GetActiveScene().name;
            case "where":
                foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
                {
                    if (t.name == word[1])
                    {
                        Console.WriteLine(SceneBuilder.Path(t.gameObject) + " " + t.position);
                    }
                }
                return "ok";
            default:
                return "unknown command: " + word[0];
        }
    }

    /// <summary>
    /// Starts the stand-in for the host the store's connection check asks (stubs/ConnectionCheck);
    /// frames then take real time, as on a device, so the answer arrives.
    /// </summary>
    public static void Online()
    {
        ConnectionCheckServer.Start();
        var clock = new GameObject("RealTimeFrames");
        clock.AddComponent<RealTimeFrames>();
        UnityEngine.Object.DontDestroyOnLoad(clock);
    }

    static GameObject Find(string name)
    {
        var go = SceneBuilder.Find(name);
        if (!go)
        {
            throw new ArgumentException("no object named " + name);
        }
        return go;
    }

    /// <summary>
    /// The typed argument in the type of the method's parameter, as a button passes it: a number,
    /// a flag, an object by name, or the text as it is.
    /// </summary>
    static object Argument(GameObject target, string method, string text)
    {
        foreach (var behaviour in target.GetComponents<MonoBehaviour>())
        {
            var m = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var p = m == null ? null : m.GetParameters();
            if (p == null || p.Length != 1)
            {
                continue;
            }
            Type type = p[0].ParameterType;
            if (type == typeof(GameObject))
            {
                return Find(text);
            }
            return Convert.ChangeType(text, type);
        }
        return text;
    }

    /// <summary>
    /// Frames for the given seconds; a script's exception is reported and play goes on, as in Unity.
    /// </summary>
    static void Run(float seconds)
    {
        try
        {
            Engine.RunFor(seconds);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
        }
    }
}

// The example: a console program that plays the engine's part for the game's scripts. It registers the scenes
// (Scenes.cs), loads the first one, and runs the commands read from standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>Options: --data FOLDER (where saved data goes), --seed N (repeatable random draws).</summary>
    public static int Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data")
                Application.persistentDataPath = args[i + 1];
            else if (args[i] == "--seed")
                UnityEngine.Random.InitState(int.Parse(args[i + 1]));
        }
        Scenes.Register();
        SceneManager.LoadScene("Loading");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("Unreadable command: " + line);
            }
        }
        return 0;
    }

    /// <summary>
    /// One command: wait SECONDS, click PATH, type PATH TEXT, key KEY, lan ADDRESS NAME, show. Each but wait and
    /// show is followed by one frame, as input is handled within a frame.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string path = words.Length > 1 ? words[1] : "";
        string rest = words.Length > 2 ? words[2] : "";
        switch (words[0])
        {
            case "wait":
                Engine.Run(float.Parse(path, CultureInfo.InvariantCulture));
                return;
            case "show":
                foreach (Transform root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
                    Show(root, root.name);
                return;
            case "click":
                Button button = Find(path)?.GetComponent<Button>();
                if (button == null)
                    Console.WriteLine("No button at " + path);
                else if (button.interactable)
                    Catch(button.onClick.Invoke);
                break;
            case "type":
                InputField field = Find(path)?.GetComponent<InputField>();
                if (field == null)
                    Console.WriteLine("No input field at " + path);
                else
                    Catch(() => field.text = rest);
                break;
            case "key":
                Input.Press(Enum.Parse<KeyCode>(path, true));
                break;
            case "lan":
                NetworkDiscovery.Receive(path, rest);
                break;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                return;
        }
        Engine.Step();
    }

    // As the event system does, an exception in a handler is logged and the game goes on.
    static void Catch(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// The active object whose path ends with PATH (names joined by /); PATH#N takes the Nth of several.
    /// </summary>
    public static Transform Find(string path)
    {
        string[] parts = path.Split('#');
        int nth = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        return Object.FindObjectsOfType<Transform>().Where(t => ("/" + PathOf(t)).EndsWith("/" + parts[0])).Skip(nth - 1).FirstOrDefault();
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    // Each active Text as PATH: text, each Button as PATH [button], and each Image that shows something.
    static void Show(Transform t, string path)
    {
        if (!t.gameObject.activeSelf)
            return;
        Text text = t.GetComponent<Text>();
        if (text != null)
            Console.WriteLine(path + ": " + text.text + (text.color.Equals(Color.white) ? "" : " (" + text.color + ")"));
        Button button = t.GetComponent<Button>();
        if (button != null)
            Console.WriteLine(path + (button.interactable ? " [button]" : " [button, not interactable]"));
        Image image = t.GetComponent<Image>();
        if (image != null && image.enabled)
        {
            string shown = (image.sprite != null ? ", " + image.sprite.name : "") + (image.color.Equals(Color.white) ? "" : ", " + image.color)
                + (image.fillAmount < 1 ? ", fill " + image.fillAmount.ToString("0.00") : "")
                + (image.transform.rotation.eulerAngles.z != 0 ? ", turned " + image.transform.rotation.eulerAngles.z : "");
            if (shown != "")
                Console.WriteLine(path + " [image" + shown + "]");
        }
        for (int i = 0; i < t.childCount; i++)
            Show(t.GetChild(i), path + "/" + t.GetChild(i).name);
    }
}

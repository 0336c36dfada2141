// The console player: does the Unity player's part and no more. It builds the scenes (Scenes.cs),
// loads "Loading", then reads one command a line: click NAME, click NAME DX DY, key escape,
// wait SECONDS, look, quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Where a tap is pressed: the middle of the screen.
    /// </summary>
    static readonly Vector3 pointer = new Vector3(540, 960, 0);

    public static void Main()
    {
        Start();
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Execute(line);
        }
    }

    /// <summary>
    /// Loads the first scene and runs it to its Start.
    /// </summary>
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("Loading");
        PlayerLoop.Frame();
        PlayerLoop.Frame();
    }

    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds;
        if (words.Length > 1 && words[0] == "click")
        {
            Click(words.Skip(1).ToArray());
        }
        else if (line.Trim() == "key escape")
        {
            Input.keyDown = KeyCode.Escape;
            PlayerLoop.Frame();
        }
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            for (int i = 0; i < Math.Round(seconds * PlayerLoop.framesPerSecond); i++)
            {
                PlayerLoop.Frame();
            }
        }
        else if (line.Trim() == "look")
        {
            Console.WriteLine(Look());
        }
        else if (words.Length > 0)
        {
            Console.WriteLine("commands: click NAME, click NAME DX DY, key escape, wait SECONDS, look, quit");
        }
    }

    /// <summary>
    /// A press and a release on the last made active button of that name, in one frame; the
    /// release is moved by DX,DY pixels when they are given (a drag).
    /// </summary>
    static void Click(string[] words)
    {
        int dx = 0, dy = 0;
        if (words.Length > 2 && int.TryParse(words[words.Length - 2], out dx) && int.TryParse(words[words.Length - 1], out dy))
        {
            words = words.Take(words.Length - 2).ToArray();
        }
        else
        {
            dx = 0;
        }
        string name = string.Join(" ", words);
        Button button = Object.FindObjectsOfType<Button>().LastOrDefault(found => found.gameObject.name == name);
        if (button == null)
        {
            Console.WriteLine("no active button: " + name);
            return;
        }
        Input.mousePosition = pointer;
        Input.mouseDown = true;
        PlayerLoop.Frame(() =>
        {
            Input.mousePosition = new Vector3(pointer.x + dx, pointer.y + dy, 0);
            if (button.gameObject.activeInHierarchy)
            {
                button.onClick.Invoke();
            }
        });
    }

    /// <summary>
    /// The active texts with what they say, and the active buttons by name.
    /// </summary>
    public static string Look()
    {
        return string.Join("\n", Object.FindObjectsOfType<Text>().Select(text => text.gameObject.name + ": " + text.text.Replace("\n", " "))
            .Append("buttons: " + string.Join(", ", Object.FindObjectsOfType<Button>().Select(button => button.gameObject.name))));
    }
}

/*
 * Main points scene loads at Scenes.Build, queues the menu scene and runs one frame at once, so
 * the menu's objects exist before the first command is read. Each later line is echoed after "> "
 * and becomes a call: send reaches scripts at once through SendMessage, plane and status feed the
 * ARCore session, and touch, move and key set input. Only frame moves the engine on. RunFrame
 * keeps the frame count and the last printed listing between calls.
 */
using System;
using System.Globalization;
using System.Linq;
using GoogleARCore;
using UnityEngine;
using UnityEngine.SceneManagement;

// The host's part: runs the engine's frames from the menu scene on, and plays the app's native screens and the
// device from commands read on standard input, one a line (see README).
public static class Program
{
    /// <summary>
    /// Frames run so far, printed as each frame's number.
    /// </summary>
    private static int s_frame;
    /// <summary>
    /// The last listing printed; because it starts empty, a scene with no objects is never listed.
    /// </summary>
    private static string s_lastScene = string.Empty;

    public static void Main()
    {
        Engine.SceneBuilder = Scenes.Build;
        // LoadScene only records the name, and the RunFrame below is what builds the menu through
        // SceneBuilder, so the builder must be set first.
        SceneManager.LoadScene(Scenes.Menu);
        RunFrame();

        string line;
        // HasQuit is tested before reading, so no further line is consumed once a script has
        // called Application.Quit.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            switch (words[0])
            {
                case "send":
                    // Splitting into at most four parts keeps the spaces inside the argument:
                    // "send Menu Show a b" passes "a b". With no argument, the empty string is
                    // sent.
                    string[] message = line.Trim().Split(' ', 4);
                    GameObject target = GameObject.Find(message[1]);
                    if (target == null)
                    {
                        Console.WriteLine("  no object " + message[1]);
                    }
                    else
                    {
                        target.SendMessage(message[2], message.Length > 3 ? message[3] : string.Empty);
                    }
                    break;
                case "plane":
                    Session.AddPlane(new Vector3(Number(words[1]), Number(words[2]), Number(words[3])), Number(words[4]), Number(words[5]));
                    break;
                case "touch":
                case "move":
                    TouchPhase phase = words[0] == "touch" ? TouchPhase.Began : TouchPhase.Moved;
                    // Each pair of numbers after the word is one touch, and all touches share the
                    // phase; an odd last number is dropped, as "touch 10 20 30" gives (3 - 1) / 2
                    // = 1 touch.
                    Input.SetTouches(Enumerable.Range(0, (words.Length - 1) / 2)
                        .Select(i => new Touch { position = new Vector2(Number(words[1 + 2 * i]), Number(words[2 + 2 * i])), phase = phase })
                        .ToArray());
                    break;
                case "key":
                    Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "status":
                    Session.Status = Enum.Parse<SessionStatus>(words[1]);
                    break;
                case "frame":
                    // With no count one frame runs, and the loop stops early once a script quits.
                    int count = words.Length > 1 ? int.Parse(words[1]) : 1;
                    for (int i = 0; i < count && !Engine.HasQuit; i++)
                    {
                        RunFrame();
                    }
                    break;
                default:
                    Console.WriteLine("  unknown command");
                    break;
            }
        }
    }

    private static float Number(string word)
    {
        // The invariant culture reads "0.5" the same whatever the machine's locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // Runs a frame and prints its log and the scene's objects, these only when they changed; an object with a
    // Renderer says whether it is drawn, and its mesh's vertices.
    private static void RunFrame()
    {
        Engine.RunFrame();
        s_frame++;
        Console.WriteLine("frame " + s_frame);
        foreach (string entry in Engine.Log)
        {
            Console.WriteLine("  " + entry);
        }
        // Cleared so that each entry is printed only for the frame that added it.
        Engine.Log.Clear();

        // Facing is the rotation applied to (0, 0, 1); an object with a Renderer but no MeshFilter
        // lists no vertices.
        string scene = string.Join(Environment.NewLine, Engine.SceneObjects.Select(o => string.Format(
            "  {0} {1} at {2} facing {3} scale {4}{5}{6}",
            o.name,
            o.activeSelf ? "active" : "inactive",
            o.transform.position,
            o.transform.rotation * new Vector3(0f, 0f, 1f),
            o.transform.localScale,
            o.transform.parent == null ? string.Empty : " under " + o.transform.parent.gameObject.name,
            o.GetComponent<Renderer>() == null ? string.Empty : (o.GetComponent<Renderer>().enabled ? ", drawn" : ", hidden")
                + string.Concat((o.GetComponent<MeshFilter>() == null ? new Vector3[0] : o.GetComponent<MeshFilter>().mesh.vertices).Select(v => " " + v)))));
        if (scene != s_lastScene)
        {
            Console.WriteLine(scene);
            s_lastScene = scene;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the game: builds the scene and runs one frame for each line typed. A line names the keys
/// held (KeyCode names) and axis values (Vertical=1); "*N" repeats it for N frames; "collide:Tag" or
/// "trigger:Tag" makes the player meet a new object with that tag in the line's first frame, and
/// "collide:@Name" or "trigger:@Name" one of the scene's own objects. "state" prints the player's
/// state; a line starting with # is a comment.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        int player = args.Length == 2 && args[0] == "--player" ? int.Parse(args[1]) : 1;
        Start(Console.Out, player);
        Feed(Console.In);
    }

    public static void Start(TextWriter output, int player)
    {
        Engine.Out = output;
        Engine.Start("Main", () => MainScene.Build(player));
    }

    /// <summary>Runs the frames that the typed lines ask for, until they end or the game quits.</summary>
    public static void Feed(TextReader input)
    {
        string line;
        while (!Engine.Quitting && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.StartsWith("#"))
            {
                continue;
            }
            if (line == "state")
            {
                PrintState();
                continue;
            }
            List<KeyCode> keys = new List<KeyCode>();
            Dictionary<string, float> axes = new Dictionary<string, float>();
            int frames = 1;
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = word.Split(new[] { '=', ':' });
                if (word.StartsWith("*"))
                {
                    frames = int.Parse(word.Substring(1));
                }
                else if (parts[0] == "collide" || parts[0] == "trigger")
                {
                    Engine.Contact(MainScene.Current.Player, Other(parts[1]), parts[0] == "trigger");
                }
                else if (parts.Length == 2)
                {
                    axes[parts[0]] = float.Parse(parts[1], CultureInfo.InvariantCulture);
                }
                else
                {
                    keys.Add(Enum.Parse<KeyCode>(word));
                }
            }
            for (int i = 0; i < frames && !Engine.Quitting; i++)
            {
                Engine.Frame(keys, axes);
            }
        }
    }

    /// <summary>The scene's object named after the @, or a new object with the tag at the player's place.</summary>
    static GameObject Other(string name)
    {
        if (name.StartsWith("@"))
        {
            return Engine.Objects.First(o => o.name == name.Substring(1));
        }
        GameObject other = new GameObject(name) { tag = name };
        other.transform.position = MainScene.Current.Player.transform.position;
        other.AddComponent<BoxCollider>();
        return other;
    }

    static void PrintState()
    {
        PlayerController pc = MainScene.Current.PC;
        Engine.Print("state: position " + pc.transform.position + " rotation " + pc.transform.eulerAngles
            + " velocity " + pc.GetComponent<Rigidbody>().velocity + " IsOnGround " + pc.IsOnGround
            + " baseAn " + Parameters(pc.baseAn) + " superAn " + Parameters(pc.superAn));
    }

    static string Parameters(Animator animator)
    {
        return "{" + string.Join(", ", animator.values.Select(p => p.Key + "=" + string.Format(CultureInfo.InvariantCulture, "{0}", p.Value))) + "}";
    }
}

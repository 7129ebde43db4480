using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's stand-in keeps its state static, as the engine does: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scene and types lines into it, as the README's start command does.</summary>
static class Game
{
    public const string ToSelect = "Space\n\nUpArrow\n\nSpace\n\n";
    public const string ToMatch = ToSelect + "E\n";
    static StringWriter output;
    static int read;

    public static MainScene Scene => MainScene.Current;
    public static PlayerController PC => MainScene.Current.PC;
    public static Rigidbody Body => MainScene.Current.Player.GetComponent<Rigidbody>();

    /// <summary>Starts afresh and types the lines; returns what was printed.</summary>
    public static string Start(string lines, int player = 1)
    {
        output = new StringWriter();
        read = 0;
        Program.Start(output, player);
        return Feed(lines);
    }

    /// <summary>Types more lines; returns what they printed.</summary>
    public static string Feed(string lines)
    {
        Program.Feed(new StringReader(lines));
        string all = output.ToString();
        string added = all.Substring(read);
        read = all.Length;
        return added;
    }

    public static int[] Shown(GameObject[] objects)
    {
        return Enumerable.Range(0, objects.Length).Where(i => objects[i].activeSelf).ToArray();
    }

    public static string[] Texts(TMPro.TextMeshProUGUI[] labels)
    {
        return labels.Select(l => l.text).ToArray();
    }
}

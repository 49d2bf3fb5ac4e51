// The start: does the Unity player's part on a console. Loads PlayerPrefs from the storage file,
// loads the scene, then reads one command a line, runs one second of frames after each and prints
// the screen. On quit, on Application.Quit or at the end of input the app quits.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Loads the storage file and the scene, and runs the first second.</summary>
    public static void Start(string storage)
    {
        PlayerPrefs.Load(storage);
        Engine.LoadScene(Scene.Build);
        Engine.Run(1);
    }

    /// <summary>Carries out one command, then runs one second; returns an error, or null.</summary>
    public static string Do(string command)
    {
        string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w[0])
            {
                case "click":
                    Button button = Array.Find(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.name == w[1]);
                    if (button == null)
                        return "no active button " + w[1];
                    button.onClick.Invoke();
                    break;
                case "drag":
                    Drag(int.Parse(w[1]), int.Parse(w[2]));
                    break;
                case "key":
                    Input.PressKey(Enum.Parse<KeyCode>(w[1]));
                    break;
                case "tap":
                    var at = new Vector3(float.Parse(w[1]), float.Parse(w[2]));
                    Input.Press(at);
                    Engine.Frame();
                    Input.Release(at);
                    break;
                case "wait":
                    Engine.Run(float.Parse(w[1]));
                    break;
                case "pause":
                case "resume":
                    Engine.Pause(w[0] == "pause");
                    break;
                default:
                    return "commands: click NAME, drag T C, key K, tap X Y, wait S, pause, resume, quit";
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is NullReferenceException)
        {
            return "cannot do \"" + command + "\": " + e.Message;
        }
        Engine.Run(1);
        return null;
    }

    /// <summary>
    /// Drags tray piece onto board cell: pressed on the piece, moved, released where the game
    /// draws the held rings over the cell (it adds GameConfig.MovOffset to the finger).
    /// </summary>
    public static void Drag(int piece, int cell)
    {
        Vector3 from = Camera.main.WorldToScreenPoint(PlayerGroup.instance.ringGroups[piece].transform.position);
        Vector3 to = Camera.main.WorldToScreenPoint(GameGroup.instance.ringGroups[cell].transform.position) - GameConfig.MovOffset;
        Input.Press(from);
        Engine.Frame();
        Input.Move(to);
        Engine.Frame();
        Input.Release(to);
        Engine.Frame();
    }

    /// <summary>The active texts and buttons, and the board's cells and the tray's pieces.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder("-- screen --\n");
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
            if (t.text.Length > 0)
                sb.Append("text ").Append(t.name).Append(": ").Append(t.text.Replace("\n", " / ")).Append('\n');
        sb.Append("buttons:");
        foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
            sb.Append(' ').Append(b.name);
        sb.Append('\n');
        if (GameGroup.instance != null && GameGroup.instance.gameObject.activeInHierarchy)
            for (int i = 0; i < GameGroup.instance.ringGroups.Count; i++)
                sb.Append("cell ").Append(i).Append(':').Append(Rings(GameGroup.instance.ringGroups[i])).Append('\n');
        if (PlayerGroup.instance != null && PlayerGroup.instance.gameObject.activeInHierarchy)
            for (int i = 0; i < 3; i++)
                sb.Append("piece ").Append(i).Append(':').Append(Rings(PlayerGroup.instance.ringGroups[i])).Append('\n');
        return sb.ToString();
    }

    static string Rings(RingGroup rg)
    {
        var sb = new StringBuilder();
        foreach (Ring r in rg.GetRings())
            sb.Append(' ').Append("SML"[r.size]).Append(' ').Append(r.color).Append(' ').Append(r.GetComponent<SpriteRenderer>().sprite?.name).Append(';');
        return sb.Length == 0 ? " -" : sb.ToString().TrimEnd(';');
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Host.Start(args.Length > 0 ? args[0] : "PlayerPrefs.txt");
        Console.Write(Host.Screen());
        string line;
        while (!Engine.quitting && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length == 0)
                continue;
            Console.WriteLine("> " + line.Trim());
            string error = Host.Do(line);
            if (error != null)
                Console.WriteLine(error);
            Console.Write(Host.Screen());
        }
        Engine.Quit();
    }
}

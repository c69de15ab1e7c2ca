// Stand-in for the Unity engine's player: it registers the scenes and prefabs that the engine's
// editor would have made (Scenes.cs, Prefabs.cs), loads the boot scene with "Main", and runs the
// frame loop on typed commands read one a line from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using com.wonder.unionsdk;

public static class Player
{
    const string HELP = "commands: frames N | wait S | press X Y | drag X Y [N] | release | click OBJECT METHOD | ad complete|fail | show | quit";

    /// <summary>
    /// Outside the repository, so that the next start continues the saved game.
    /// </summary>
    public static string DefaultPrefsFile
    {
        get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "repair-game", "playerprefs.json"); }
    }

    /// <summary>
    /// Starts the game as the engine does: the boot scene's "Main" starts on the first frame.
    /// </summary>
    public static void Boot(string prefsFile)
    {
        Engine.Reset(prefsFile);
        Scenes.Register();
        Prefabs.Register();
        Engine.LoadSceneNow(Scenes.BOOT);
    }

    static void Main(string[] args)
    {
        Boot(args.Length > 0 ? args[0] : DefaultPrefsFile);
        System.Console.WriteLine(HELP);
        string line;
        while ((line = System.Console.ReadLine()) != null && Execute(line))
        {
        }
    }

    /// <summary>
    /// Runs one typed command; false after quit. Pointer commands run a frame for each step.
    /// </summary>
    public static bool Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    break;
                case "frames":
                    Engine.Frames(int.Parse(words[1]));
                    break;
                case "wait":
                    Engine.Frames((int)Math.Round(Number(words[1]) / Time.deltaTime));
                    break;
                case "press":
                    Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                    Input.SetMouseButton(0, true);
                    Engine.Frame();
                    break;
                case "drag":
                    Drag(new Vector3(Number(words[1]), Number(words[2]), 0), words.Length > 3 ? int.Parse(words[3]) : 1);
                    break;
                case "release":
                    Input.SetMouseButton(0, false);
                    Engine.Frame();
                    break;
                case "click":
                    Click(words[1], words[2]);
                    break;
                case "ad":
                    UnionSdkUtils.rewardVideoFails = words[1] == "fail";
                    break;
                case "show":
                    foreach (GameObject root in Engine.Roots())
                    {
                        Show(root.transform, "");
                    }
                    break;
                case "quit":
                    return false;
                default:
                    System.Console.WriteLine(HELP);
                    break;
            }
        }
        catch (Exception error) when (error is FormatException || error is IndexOutOfRangeException)
        {
            System.Console.WriteLine(HELP);
        }
        return true;
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Holds the pointer and moves it to the point in even steps, one a frame.
    /// </summary>
    static void Drag(Vector3 to, int steps)
    {
        Vector3 from = Input.mousePosition;
        Input.SetMouseButton(0, true);
        for (int i = 1; i <= steps; i++)
        {
            Input.mousePosition = Vector3.Lerp(from, to, (float)i / steps);
            Engine.Frame();
        }
    }

    /// <summary>
    /// What a UI button does: calls the method on the components of the active object.
    /// </summary>
    static void Click(string objectName, string method)
    {
        GameObject target = GameObject.Find(objectName);
        if (target == null)
        {
            System.Console.WriteLine("no active object " + objectName);
            return;
        }
        target.SendMessage(method);
        Engine.Frame();
    }

    static void Show(Transform node, string indent)
    {
        if (!node.gameObject.activeSelf)
        {
            return;
        }
        string line = indent + node.name + " " + node.position;
        foreach (Component component in node.gameObject.GetComponents<Component>())
        {
            if (component is UnityEngine.UI.Text text)
            {
                line += " text=\"" + text.text + "\"";
            }
            else if (component is Animator animator)
            {
                line += " animator=" + animator.playingState + "@" + animator.playingTime.ToString("0.##", CultureInfo.InvariantCulture);
            }
            else if (component is Renderer renderer && renderer.sharedMaterial != null)
            {
                line += " material=" + renderer.sharedMaterial.name;
            }
        }
        System.Console.WriteLine(line);
        for (int i = 0; i < node.childCount; i++)
        {
            Show(node.GetChild(i), indent + "  ");
        }
    }
}

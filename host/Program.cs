// The start of the game on this desktop build: opens the first scene (LoadScene) on the engine
// stand-in, runs frames and takes typed commands, one per line. See README.md for the commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>Frames run after each input, so that its animations and scene loads finish.</summary>
    public const int StepFrames = 150;

    public static void Main(string[] args)
    {
        // The save folder defaults to "save", taken relative to the current directory; Start turns
        // it into a full path.
        Start(args.Length > 0 ? args[0] : "save");
        string line;
        // The loop ends on whichever comes first: the game quitting, input running out (ReadLine
        // gives null), or Command returning false for "quit". The quit check comes first, so no
        // further line is read once the game has quit.
        while (!Application.isQuit && (line = Console.ReadLine()) != null && Command(line)) { }
    }

    public static void Start(string saveFolder)
    {
        // Resolved against the current directory once, here, so later reads of persistentDataPath
        // always see the same absolute folder.
        Application.persistentDataPath = Path.GetFullPath(saveFolder);
        // CreateDirectory does nothing when the folder already exists, so restarting on an old
        // save folder keeps its files.
        Directory.CreateDirectory(Application.persistentDataPath);
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadScene");
        // The first scene gets the same StepFrames as any command, so its loading has run before
        // the first command is read.
        Frames(StepFrames);
    }

    /// <summary>Runs one typed command; false on quit.</summary>
    public static bool Command(string line)
    {
        // Splits into at most two parts, the command word and the rest, so a path with spaces
        // reaches the argument whole: "click Canvas/Play Button" gives "click" and "Canvas/Play
        // Button".
        string[] parts = line.Trim().Split(new[] { ' ' }, 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        try
        {
            switch (parts[0])
            {
                // A blank or all-space line trims to "", which splits into one empty part and does
                // nothing.
                case "": break;
                case "click": Click(arg); break;
                case "toggle": Toggle(arg); break;
                // Key names match KeyCode ignoring case, so "key escape" works; an unknown name
                // makes Enum.Parse throw, and the error is printed below.
                case "key": Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); Frames(StepFrames); break;
                case "swipe": Swipe(arg); break;
                // Press and release of mouse button 0 are set for the same frame, at whatever
                // mousePosition the last swipe left.
                case "tap": Input.mouseDown[0] = Input.mouseUp[0] = true; Frames(StepFrames); break;
                // A non-number throws and is reported; zero or a negative count runs no frame.
                case "frames": Frames(int.Parse(arg)); break;
                case "show": Show(arg); break;
                case "quit": return false;
                default: Console.WriteLine("unknown command: " + parts[0]); break;
            }
        }
        catch (Exception e)
        {
            // Any failure, including the exceptions thrown by Find, Click, Toggle and Swipe, is
            // printed and the loop goes on; only "quit" returns false.
            Console.WriteLine("error: " + e.Message);
        }
        return true;
    }

    public static void Frames(int n)
    {
        // Stops early once the game has quit, so the rest of a long run is skipped.
        for (int i = 0; i < n && !Application.isQuit; i++) Engine.Frame();
    }

    /// <summary>The object at a path from a root, active or not.</summary>
    public static GameObject Find(string path)
    {
        // Only the first slash splits: the first part names the starting object, and the rest is
        // looked up under it with Transform.Find.
        string[] parts = path.Split(new[] { '/' }, 2);
        // Several objects, active or not, may share the first name; each is tried in turn, and the
        // first one under which the rest of the path exists wins.
        foreach (GameObject root in Engine.AllObjects().Where(g => g.name == parts[0]).ToList())
        {
            // With no slash, the object whose name matched is itself the result.
            Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
            if (t != null) return t.gameObject;
        }
        // Reached when no candidate holds the path; Command prints this as an error.
        throw new Exception("nothing at " + path);
    }

    static void Click(string path)
    {
        GameObject go = Find(path);
        Button button = go.GetComponent<Button>();
        if (button == null) throw new Exception(path + " is no button");
        // Refuses what a player could not press: an object that is inactive in the hierarchy, or a
        // button that is not interactable or is disabled.
        if (!go.activeInHierarchy || !button.interactable || !button.enabled) throw new Exception(path + " can't be clicked now");
        // The listeners are invoked directly, with no pointer event behind the click.
        button.onClick.Invoke();
        Frames(StepFrames);
    }

    static void Toggle(string path)
    {
        GameObject go = Find(path);
        UnityEngine.UI.Toggle toggle = go.GetComponent<UnityEngine.UI.Toggle>();
        // The same checks as Click apply, except that a disabled Toggle component is not refused.
        if (toggle == null || !go.activeInHierarchy || !toggle.interactable) throw new Exception(path + " can't be toggled now");
        toggle.isOn = !toggle.isOn;
        Frames(StepFrames);
    }

    /// <summary>Presses the mouse, drags it 100 pixels the given way over one frame, and lets go.</summary>
    static void Swipe(string way)
    {
        Vector3 start = new Vector3(540, 960, 0);
        // Any other direction throws before the mouse is touched, so a mistyped swipe leaves input
        // unchanged.
        Vector3 move = way == "left" ? Vector3.left : way == "right" ? Vector3.right : way == "up" ? Vector3.up : way == "down" ? Vector3.down : throw new Exception("swipe left|right|up|down");
        Input.mousePosition = start;
        // First frame: the press, held at the start point.
        Input.mouseDown[0] = Input.mouseHeld[0] = true;
        Engine.Frame();
        // Second frame: still held, the mouse is 100 pixels along the direction; "left" gives
        // (440, 960, 0).
        Input.mousePosition = start + move * 100;
        Engine.Frame();
        Input.mouseHeld[0] = false;
        // The release is seen in the first frame that Frames runs.
        Input.mouseUp[0] = true;
        Frames(StepFrames);
    }

    /// <summary>Prints whether the object is active, then each object under it with a text, button or toggle.</summary>
    static void Show(string path)
    {
        GameObject go = Find(path);
        // activeInHierarchy is true only when the object and all its parents are active.
        Console.WriteLine(path + (go.activeInHierarchy ? " (active)" : " (inactive)"));
        Print(go.transform, "");
    }

    static void Print(Transform t, string prefix)
    {
        // Enumerating a Transform yields its direct children only.
        foreach (Transform child in t)
        {
            string rel = prefix + child.name;
            // activeSelf marks only objects that are switched off themselves; objects below them
            // are never reached, because the recursion stops there.
            string line = child.gameObject.activeSelf ? "" : " inactive";
            Button button = child.GetComponent<Button>();
            if (button != null) line += button.interactable ? " button" : " button(off)";
            UnityEngine.UI.Toggle toggle = child.GetComponent<UnityEngine.UI.Toggle>();
            if (toggle != null) line += toggle.isOn ? " toggle(on)" : " toggle(off)";
            Text text = child.GetComponent<Text>();
            // Newlines are escaped so that each object's report stays on one console line.
            if (text != null) line += " \"" + text.text.Replace("\n", "\\n") + "\"";
            // Objects with nothing to report (active, with no button, toggle or text) print no
            // line but are still searched below.
            if (line.Length > 0) Console.WriteLine("  " + rel + ":" + line);
            // The path prefix grows with each level, so a grandchild prints as "Panel/Title".
            if (child.gameObject.activeSelf) Print(child, rel + "/");
        }
    }
}

// The Unity player's part: boots the game, runs frames and hands the player's commands to it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class GameHost
{
    /// <summary>
    /// Every report goes to this writer: pop-ups, command echoes and errors. It is a public field,
    /// so output can be pointed elsewhere before Boot.
    /// </summary>
    public static TextWriter Out = Console.Out;

    /// <summary>
    /// Holds the last text seen for each pop-up kind. This lets a pop-up print once when it appears
    /// or changes, not on every frame. Boot clears it.
    /// </summary>
    private static readonly Dictionary<string, string> shownMessages = new Dictionary<string, string>();

    /// <summary>Builds the boot scene and runs the first second, in which the game starts itself.</summary>
    public static void Boot()
    {
        // Resets the loop and the quit flag and forgets old pop-ups first, so Boot can run again
        // from a clean state. Scenes must be registered before the boot scene is built.
        EngineLoop.Reset();
        Application.quitRequested = false;
        shownMessages.Clear();
        Scenes.Register();
        SceneManager.onLoaded = (name, mode) => Out.WriteLine("scene loaded: " + name + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
        SceneManager.Build(Scenes.Boot, LoadSceneMode.Single);
        // Runs one simulated second so the boot objects' startup code can move the game on by
        // itself.
        Run(1f);
    }

    /// <summary>Runs frames for the simulated seconds, reporting message pop-ups as they show.</summary>
    public static void Run(float seconds)
    {
        // The frame count is the ceiling of seconds over the step. The 1E-03 keeps float error
        // from adding a frame: with a step of 0.05, one second gives 20 frames even if the
        // division comes out a little above 20. A zero or negative time still runs one frame.
        int frames = Math.Max(1, (int)Math.Ceiling(seconds / EngineLoop.FrameStep - 1E-03));
        // Stops early once the game asks to quit.
        for (int i = 0; i < frames && !Application.quitRequested; i++)
        {
            EngineLoop.Frame();
            WatchMessages();
        }
    }

    private static void WatchMessages()
    {
        GameManager gm = Single.Instance.gameManager;
        // Before the GameManager exists there are no pop-ups to watch.
        if (gm == null) return;
        Watch("message", gm.briefMessageObj, gm.briefTitleLabel, gm.briefTextLabel);
        Watch("system message", gm.systemMessageObj, gm.systemTitleLabel, gm.systemTextLabel);
        Watch("guide", gm.guideMessageObj, gm.guideMessageLabel, null);
        Watch("talk", gm.talkEventWidgetObj, gm.talkNameLabel, gm.talkTextLabel);
        foreach (UI_Question q in Live<UI_Question>())
        {
            // A question whose nowQtype is -1 is treated as closed. Passing a null gate makes its
            // text empty.
            Watch("question", q.nowQtype == -1 ? null : q.gameObject, q.q_label, null);
        }
    }

    private static void Watch(string kind, GameObject gate, UILabel title, UILabel body)
    {
        // The text is empty unless the gate is active in the hierarchy and has a title. A body is
        // appended after ": ".
        string text = gate != null && gate.activeInHierarchy && title != null ? (title.text + (body != null ? ": " + body.text : "")) : "";
        shownMessages.TryGetValue(kind, out string shown);
        // Trimming spaces and colons keeps a pop-up with blank labels (just ": ") from printing.
        // Comparing with the stored text suppresses repeats.
        if (text.Trim(' ', ':').Length > 0 && text != shown)
        {
            Out.WriteLine(kind + ": " + text);
        }
        // The text is stored even when empty. So the same text shown again after the pop-up hid is
        // printed again.
        shownMessages[kind] = text;
    }

    /// <summary>Runs one command line and prints what it did.</summary>
    public static void Execute(string line)
    {
        // The line splits into at most three words, and the third keeps the rest of the line,
        // spaces included. For example, "type X.y hello world" types "hello world".
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "tap": Tap(words); break;
                case "type": TypeText(words); break;
                case "touch": Touch(words); break;
                case "wait":
                    // The invariant culture makes "0.5" parse the same way under any locale.
                    float seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
                    Out.WriteLine("wait " + words[1] + " s");
                    Run(seconds);
                    break;
                case "show": Show(words.Length > 1 ? words[1] : null); break;
                case "load": Load(words); break;
                case "key": Key(words); break;
                default: Out.WriteLine("unknown command: " + words[0] + " (tap, type, touch, wait, show, load, key)"); break;
            }
        }
        catch (HostError e)
        {
            // A HostError is reported as a single line, and the host keeps reading commands.
            Out.WriteLine(e.Message);
        }
    }

    private class HostError : Exception
    {
        public HostError(string message) : base(message) { }
    }

    private static Type FindType(string name)
    {
        // Looks in the game's assembly, then in the engine's. Assembly.GetType needs the full type
        // name, and only Component types are accepted.
        foreach (Assembly a in new[] { typeof(GameManager).Assembly, typeof(GameObject).Assembly })
        {
            Type t = a.GetType(name);
            if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
        }
        throw new HostError("no such component type: " + name);
    }

    private static List<T> Live<T>() where T : class
    {
        List<T> found = new List<T>();
        foreach (Component c in Live(typeof(T))) found.Add(c as T);
        return found;
    }

    /// <summary>The live components of a type, those on active objects first.</summary>
    private static List<Component> Live(Type type)
    {
        // Active components come first, so Target and the other lookups prefer a component on an
        // active object.
        List<Component> active = new List<Component>(), inactive = new List<Component>();
        foreach (GameObject g in EngineLoop.AllObjects())
        {
            foreach (Component c in g.GetComponents(type)) (g.activeInHierarchy ? active : inactive).Add(c);
        }
        active.AddRange(inactive);
        return active;
    }

    private static Component Target(string typeAndMember, out string member)
    {
        // Splits at the last dot, so the type part may itself contain dots. For example,
        // "A.B.Click" gives type "A.B" and member "Click".
        int dot = typeAndMember.LastIndexOf('.');
        if (dot < 0) throw new HostError("write Type.Member: " + typeAndMember);
        member = typeAndMember.Substring(dot + 1);
        Type type = FindType(typeAndMember.Substring(0, dot));
        List<Component> live = Live(type);
        if (live.Count == 0) throw new HostError("no live " + type.Name + " in this scene");
        return live[0];
    }

    /// <summary>tap Type.Method [int]: the button calls that public handler, as NGUI does.</summary>
    private static void Tap(string[] words)
    {
        if (words.Length < 2) throw new HostError("tap Type.Method [int]");
        Component target = Target(words[1], out string name);
        // The optional third word must be an integer. It is passed as the handler's single
        // argument.
        object[] args = words.Length > 2 ? new object[] { int.Parse(words[2].Trim()) } : new object[0];
        MethodInfo method = null;
        foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
        {
            ParameterInfo[] ps = m.GetParameters();
            // Only public instance methods with the right name and arity match. With an argument,
            // the single parameter must be int. If several overloads match, the last one found
            // wins.
            if (m.Name == name && ps.Length == args.Length && (args.Length == 0 || ps[0].ParameterType == typeof(int))) method = m;
        }
        if (method == null) throw new HostError("no button handler " + words[1] + (args.Length > 0 ? "(int)" : "()"));
        Out.WriteLine("tap " + words[1] + (args.Length > 0 ? " " + args[0] : ""));
        try
        {
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            // Invoke wraps the handler's own exceptions. They are logged, so a failing handler
            // does not end the command.
            EngineLoop.Log(e);
        }
        // One frame lets the tap's effects settle before the next command.
        Run(EngineLoop.FrameStep);
    }

    /// <summary>type Type.field text: types into an input label.</summary>
    private static void TypeText(string[] words)
    {
        if (words.Length < 2) throw new HostError("type Type.field text");
        Component target = Target(words[1], out string name);
        // Non-public fields are searched too, so a private label field can be typed into.
        FieldInfo field = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        UILabel label = field == null ? null : field.GetValue(target) as UILabel;
        if (label == null) throw new HostError("no input label " + words[1]);
        // With no text given, the label is cleared.
        label.text = words.Length > 2 ? words[2] : "";
        Out.WriteLine("typed \"" + label.text + "\" into " + words[1]);
    }

    /// <summary>touch name | touch x z: taps a world object or the ground (an object tagged Land).</summary>
    private static void Touch(string[] words)
    {
        if (words.Length < 2) throw new HostError("touch name | touch x z");
        // Two words that both parse as floats are taken as a ground point. For example, "touch 3
        // -4" touches the Land object at (3, 0, -4). Otherwise the words are joined back into a
        // name, as in "touch Wounded Guard".
        string[] xz = words.Length > 2 ? new[] { words[1], words[2] } : null;
        if (xz != null && float.TryParse(xz[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(xz[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float z))
        {
            GameObject ground = GameObject.FindGameObjectWithTag("Land");
            if (ground == null) throw new HostError("no ground in this scene");
            Input.Touch(ground, new Vector3(x, 0f, z));
            Out.WriteLine("touch ground at " + x + ", " + z);
        }
        else
        {
            string name = words.Length > 2 ? words[1] + " " + words[2] : words[1];
            GameObject hit = null;
            foreach (GameObject g in EngineLoop.AllObjects())
            {
                // The first active object whose name matches wins. The "(Clone)" suffix lets
                // instantiated copies be found by their prefab's name.
                if (g.activeInHierarchy && (g.name == name || g.name == name + "(Clone)")) { hit = g; break; }
            }
            if (hit == null) throw new HostError("nothing named " + name + " to touch");
            Input.Touch(hit, hit.transform.position);
            Out.WriteLine("touch " + hit.name);
        }
        Run(EngineLoop.FrameStep);
    }

    /// <summary>load scene: loads a scene of the table by name, as the Unity player can.</summary>
    private static void Load(string[] words)
    {
        if (words.Length < 2) throw new HostError("load <scene>");
        // A null result means no scene is registered under that name.
        if (SceneManager.LoadSceneAsync(words[1], LoadSceneMode.Single) == null) throw new HostError("no scene named " + words[1]);
        Run(EngineLoop.FrameStep);
    }

    /// <summary>key name: presses a key of the device (Escape, the back key) for one frame.</summary>
    private static void Key(string[] words)
    {
        // Enum.TryParse here is case-sensitive, so the key must be written as its KeyCode name.
        if (words.Length < 2 || !Enum.TryParse(words[1], out KeyCode key)) throw new HostError("key Escape");
        Input.PressKey(key);
        Out.WriteLine("key " + key);
        Run(EngineLoop.FrameStep);
    }

    /// <summary>show [Type]: the scene's name, the texts of the active labels and the pictures the active
    /// 2D sprites show (of that component, and how full its active bars are).</summary>
    private static void Show(string typeName)
    {
        Out.WriteLine("scene: " + string.Join(" + ", SceneManager.loadedScenes));
        // The player line is printed only when the GameManager and its player character exist.
        GameObject player = Single.Instance.gameManager == null ? null : Single.Instance.gameManager.playerCharacter;
        if (player != null)
        {
            Vector3 p = player.transform.position;
            Out.WriteLine("  player at " + p.x.ToString("F1", CultureInfo.InvariantCulture) + ", " + p.z.ToString("F1", CultureInfo.InvariantCulture));
        }
        // With a type name, only widgets under some live component of that type are listed.
        // Progress bars are listed only in that case.
        IEnumerable<Component> roots = typeName == null ? null : Live(FindType(typeName));
        foreach (UILabel label in Live<UILabel>())
        {
            // Inactive labels and empty texts are skipped, so only what is on screen is printed.
            if (!label.gameObject.activeInHierarchy || string.IsNullOrEmpty(label.text)) continue;
            if (roots != null && !Under(label.transform, roots)) continue;
            Out.WriteLine("  " + label.name + ": " + label.text);
        }
        foreach (UI2DSprite picture in Live<UI2DSprite>())
        {
            if (!picture.gameObject.activeInHierarchy || picture.sprite2D == null) continue;
            if (roots != null && !Under(picture.transform, roots)) continue;
            Out.WriteLine("  " + picture.name + ": " + picture.sprite2D.name);
        }
        if (roots == null) return;
        foreach (UIProgressBar bar in Live<UIProgressBar>())
        {
            if (!bar.gameObject.activeInHierarchy || !Under(bar.transform, roots)) continue;
            // The bar's value is shown as a whole percent. For example, 0.456 prints as 46%.
            Out.WriteLine("  " + bar.transform.parent.name + "/" + bar.name + ": " + Mathf.RoundToInt(bar.value * 100f) + "%");
        }
    }

    private static bool Under(Transform t, IEnumerable<Component> roots)
    {
        // Walks from the widget itself up through each parent. It returns true as soon as any
        // root's transform is on that path.
        for (; t != null; t = t.parent)
            foreach (Component r in roots)
                if (r.transform == t) return true;
        return false;
    }
}

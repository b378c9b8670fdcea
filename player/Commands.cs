// Stand-in for the Unity player (the host): the input device and the commands read from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The player's command interpreter: one command a line, as shared/DESIGN.md lists them. Each
/// command is followed by at least one frame. Tests drive the game through it the same way.
///
///   ui OBJECT[#N] METHOD [ARG]   call public METHOD (ARG parsed to its parameter) on OBJECT's component
///                                (refused when the control that fires it is hidden or not interactable)
///   type OBJECT[#N] TEXT         set the text of OBJECT's TMP_InputField
///   set OBJECT[#N] VALUE         set OBJECT's Toggle (on/off/true/false), Slider or TMP_Dropdown value
///   point X Z                    move the mouse over world point (X, Z)
///   click [X Z]                  (point, then) left button down for one frame
///   hover OBJECT[#N] | hover -   the pointer enters that UI object / leaves
///   key ACTION [X Y] [SECONDS]   press an input action for one frame, or hold it
///   wait SECONDS                 run frames for that many seconds of unscaled time
///   show [OBJECT[#N]]            print active texts, toggles, sliders, input fields, dropdowns
///   quit                         end
///
/// OBJECT is a GameObject name (the N-th active one, from 0, in creation order); when no active
/// object has that exact name, clones named OBJECT(Clone) are matched. A name with '/' matches the
/// end of the hierarchy path that `show` prints (e.g. SettingsMenu/MasterSlider). Arguments with
/// spaces can be put in double quotes; the last argument of ui and type is the rest of the line.
/// Blank lines and lines starting with '//' or ';' are ignored.
/// </summary>
public static class Commands
{
    /// <summary>True once `quit` ran or the game called Application.Quit.</summary>
    public static bool Ended
    {
        get { return quit || EngineHost.QuitRequested; }
    }

    private static bool quit;

    /// <summary>Forgets a previous `quit` (Game.Boot calls it).</summary>
    public static void Reset()
    {
        quit = false;
    }

    /// <summary>
    /// Runs one command line and the frames after it. Returns false when the program should end
    /// (quit, or Application.Quit was called).
    /// </summary>
    public static bool Run(string line, TextWriter output)
    {
        if (output == null)
        {
            output = Console.Out;
        }
        if (line == null)
        {
            return !Ended;
        }
        string trimmed = line.Trim();
        if (trimmed.Length == 0 || trimmed.StartsWith("//") || trimmed.StartsWith(";"))
        {
            return !Ended;
        }

        string command;
        string rest;
        SplitFirst(trimmed, out command, out rest);
        command = command.ToLowerInvariant();

        bool framesRun = false;
        try
        {
            switch (command)
            {
                case "ui":
                    EngineHost.Frame(() => RunEvent(() => Ui(rest, output), output));
                    framesRun = true;
                    break;
                case "type":
                    TypeText(rest, output);
                    break;
                case "set":
                    SetValue(rest, output);
                    break;
                case "point":
                    Point(rest, output);
                    break;
                case "click":
                    Click(rest, output);
                    // the frame that sees the click
                    EngineHost.Frame();
                    framesRun = true;
                    break;
                case "hover":
                    Hover(rest, output);
                    break;
                case "key":
                    Key(rest, output);
                    break;
                case "wait":
                    framesRun = Wait(rest, output);
                    break;
                case "show":
                    Show(rest, output);
                    break;
                case "quit":
                case "exit":
                    quit = true;
                    return false;
                default:
                    output.WriteLine("error: unknown command '" + command + "' (ui, type, set, point, click, hover, key, wait, show, quit)");
                    break;
            }
        }
        catch (Exception e)
        {
            Fault(e, output);
        }

        if (!framesRun && !EngineHost.QuitRequested)
        {
            try
            {
                EngineHost.Frame();
            }
            catch (Exception e)
            {
                Report(e, output);
            }
        }
        output.Flush();
        return !Ended;
    }

    // A UI event: a command's fault is printed, a script's exception reported; the frame goes on.
    static void RunEvent(Action uiEvent, TextWriter output)
    {
        try
        {
            uiEvent();
        }
        catch (Exception e)
        {
            Fault(e, output);
        }
    }

    // A command's fault is printed as an error line; any other exception is reported as Unity
    // does with an exception in an event handler (the invoked method's own, unwrapped), and the
    // program keeps running.
    static void Fault(Exception e, TextWriter output)
    {
        if (e is CommandException)
        {
            output.WriteLine("error: " + e.Message);
            return;
        }
        Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e, output);
    }

    // Logged as the engine logs a script's exception (message on the output, the trace on
    // standard error, the exception kept in EngineHost.Errors); the program goes on.
    static void Report(Exception e, TextWriter output)
    {
        EngineHost.Errors.Add(e);
        output.WriteLine(e.GetType().Name + ": " + e.Message);
        Console.Error.WriteLine(e.ToString());
    }

    // ---------------------------------------------------------------- commands

    static void Ui(string rest, TextWriter output)
    {
        string objectName, methodName, arg;
        SplitFirst(rest, out objectName, out rest);
        SplitFirst(rest, out methodName, out arg);
        if (objectName.Length == 0 || methodName.Length == 0)
        {
            throw new CommandException("usage: ui OBJECT[#N] METHOD [ARG]");
        }
        arg = Unquote(arg);
        bool hasArg = arg.Length > 0;

        GameObject go = FindObject(objectName);
        MonoBehaviour target = null;
        MethodInfo method = null;
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            if (mb == null)
            {
                continue;
            }
            foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (m.Name != methodName || IsEngineMethod(m) || m.ContainsGenericParameters)
                {
                    continue;
                }
                int count = m.GetParameters().Length;
                if ((hasArg && count == 1) || (!hasArg && count == 0))
                {
                    target = mb;
                    method = m;
                    break;
                }
            }
            if (method != null)
            {
                break;
            }
        }
        if (method == null)
        {
            throw new CommandException(PathOf(go.transform) + " has no component with a public method " + methodName
                + (hasArg ? "(one argument)" : "()") + Signatures(go, methodName));
        }

        // The control whose event this is (when the scene says so) must be usable: a button that
        // is not interactable, or hidden, sends no click.
        Selectable source = EventSourceOf(target, methodName);
        if (source != null)
        {
            if (!source.gameObject.activeInHierarchy || !source.enabled)
            {
                throw new CommandException(PathOf(source.transform) + " is not active (" + methodName + " not called)");
            }
            if (!source.interactable)
            {
                throw new CommandException(PathOf(source.transform) + " is not interactable (" + methodName + " not called)");
            }
        }

        object[] args = new object[0];
        if (hasArg)
        {
            Type parameterType = method.GetParameters()[0].ParameterType;
            args = new object[] { ParseArg(arg, parameterType) };
        }
        method.Invoke(target, args);
    }

    static void TypeText(string rest, TextWriter output)
    {
        string objectName, text;
        SplitFirst(rest, out objectName, out text);
        if (objectName.Length == 0)
        {
            throw new CommandException("usage: type OBJECT[#N] TEXT");
        }
        GameObject go = FindObject(objectName);
        TMP_InputField field = go.GetComponent<TMP_InputField>();
        if (field == null)
        {
            throw new CommandException(PathOf(go.transform) + " has no TMP_InputField");
        }
        field.text = Unquote(text);
    }

    static void SetValue(string rest, TextWriter output)
    {
        string objectName, value;
        SplitFirst(rest, out objectName, out value);
        value = Unquote(value);
        if (objectName.Length == 0 || value.Length == 0)
        {
            throw new CommandException("usage: set OBJECT[#N] VALUE");
        }
        GameObject go = FindObject(objectName);

        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null)
        {
            toggle.isOn = ParseBool(value);
            return;
        }
        Slider slider = go.GetComponent<Slider>();
        if (slider != null)
        {
            slider.value = ParseFloat(value);
            return;
        }
        TMP_Dropdown dropdown = go.GetComponent<TMP_Dropdown>();
        if (dropdown != null)
        {
            dropdown.value = ParseInt(value);
            return;
        }
        throw new CommandException(PathOf(go.transform) + " has no Toggle, Slider or TMP_Dropdown");
    }

    static void Point(string rest, TextWriter output)
    {
        string[] parts = Tokens(rest);
        if (parts.Length != 2)
        {
            throw new CommandException("usage: point X Z");
        }
        PointAt(ParseFloat(parts[0]), ParseFloat(parts[1]));
    }

    // Queues the click (the caller then runs its frame).
    static void Click(string rest, TextWriter output)
    {
        string[] parts = Tokens(rest);
        if (parts.Length == 2)
        {
            PointAt(ParseFloat(parts[0]), ParseFloat(parts[1]));
        }
        else if (parts.Length != 0)
        {
            throw new CommandException("usage: click [X Z]");
        }
        Input.QueueClick();
    }

    /// <summary>
    /// The mouse over world point (x, z): the stand-in's camera looks straight down, so the screen
    /// point of (x, y, z) is (x, z).
    /// </summary>
    public static void PointAt(float x, float z)
    {
        Input.SetMousePosition(new Vector3(x, z, 0f));
    }

    static void Hover(string rest, TextWriter output)
    {
        string objectName = Unquote(rest.Trim());
        if (objectName.Length == 0)
        {
            throw new CommandException("usage: hover OBJECT[#N] | hover -");
        }
        if (objectName == "-")
        {
            EventSystem.Hover(null);
            return;
        }
        EventSystem.Hover(FindObject(objectName));
    }

    static void Key(string rest, TextWriter output)
    {
        string[] parts = Tokens(rest);
        if (parts.Length < 1 || parts.Length > 4)
        {
            throw new CommandException("usage: key ACTION [X Y] [SECONDS]");
        }
        Vector2 value = new Vector2(1f, 0f);
        float seconds = 0f;
        if (parts.Length == 2)
        {
            seconds = ParseFloat(parts[1]);
        }
        else if (parts.Length >= 3)
        {
            value = new Vector2(ParseFloat(parts[1]), ParseFloat(parts[2]));
            if (parts.Length == 4)
            {
                seconds = ParseFloat(parts[3]);
            }
        }
        InputState.Press(parts[0], value, seconds);
    }

    // Returns true when at least one frame ran.
    static bool Wait(string rest, TextWriter output)
    {
        string[] parts = Tokens(rest);
        if (parts.Length != 1)
        {
            throw new CommandException("usage: wait SECONDS");
        }
        float seconds = ParseFloat(parts[0]);
        if (seconds < EngineHost.FrameStep)
        {
            return false;
        }
        EngineHost.RunSeconds(seconds);
        return true;
    }

    static void Show(string rest, TextWriter output)
    {
        string objectName = Unquote(rest.Trim());
        GameObject root = objectName.Length > 0 ? FindObject(objectName) : null;
        foreach (string line in ShowLines(root))
        {
            output.WriteLine(line);
        }
    }

    /// <summary>
    /// `path: value` for every active text (empty ones left out), toggle (on/off), slider (its
    /// value), input field ([text]) and dropdown (#value) under root (root included), or in the
    /// whole scene when root is null, in creation order.
    /// </summary>
    public static List<string> ShowLines(GameObject root)
    {
        List<string> lines = new List<string>();
        foreach (GameObject go in EngineHost.SceneObjects)
        {
            if (go == null || !go.activeInHierarchy)
            {
                continue;
            }
            if (root != null && !IsUnder(go.transform, root.transform))
            {
                continue;
            }
            string path = PathOf(go.transform);
            foreach (TMP_Text t in go.GetComponents<TMP_Text>())
            {
                if (t.enabled && !string.IsNullOrEmpty(t.text))
                {
                    lines.Add(path + ": " + Escape(t.text));
                }
            }
            foreach (TMP_InputField f in go.GetComponents<TMP_InputField>())
            {
                if (f.enabled)
                {
                    lines.Add(path + ": [" + Escape(f.text) + "]");
                }
            }
            foreach (Toggle t in go.GetComponents<Toggle>())
            {
                if (t.enabled)
                {
                    lines.Add(path + ": " + (t.isOn ? "on" : "off"));
                }
            }
            foreach (Slider s in go.GetComponents<Slider>())
            {
                if (s.enabled)
                {
                    lines.Add(path + ": " + s.value.ToString("0.###", CultureInfo.InvariantCulture));
                }
            }
            foreach (TMP_Dropdown d in go.GetComponents<TMP_Dropdown>())
            {
                if (d.enabled)
                {
                    lines.Add(path + ": #" + d.value.ToString(CultureInfo.InvariantCulture));
                }
            }
        }
        return lines;
    }

    // ---------------------------------------------------------------- objects

    /// <summary>
    /// The N-th (from 0) active GameObject named NAME, written NAME or NAME#N; when no active object
    /// has that name, the clones NAME(Clone). A NAME holding '/' matches the end of the hierarchy
    /// path. Throws a CommandException when there is none.
    /// </summary>
    public static GameObject FindObject(string spec)
    {
        string name = spec;
        int index = 0;
        int hash = spec.LastIndexOf('#');
        if (hash > 0 && hash < spec.Length - 1)
        {
            int n;
            if (int.TryParse(spec.Substring(hash + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out n) && n >= 0)
            {
                name = spec.Substring(0, hash);
                index = n;
            }
        }

        List<GameObject> matches = Matching(name);
        if (matches.Count == 0 && !name.EndsWith("(Clone)"))
        {
            matches = Matching(name + "(Clone)");
        }
        if (matches.Count == 0)
        {
            throw new CommandException("no active object named " + name);
        }
        if (index >= matches.Count)
        {
            throw new CommandException("no active object " + name + "#" + index + " (" + matches.Count + " active with that name)");
        }
        return matches[index];
    }

    static List<GameObject> Matching(string name)
    {
        List<GameObject> found = new List<GameObject>();
        bool byPath = name.IndexOf('/') >= 0;
        foreach (GameObject go in EngineHost.SceneObjects)
        {
            if (go == null || !go.activeInHierarchy)
            {
                continue;
            }
            if (byPath)
            {
                string path = PathOf(go.transform);
                if (path == name || path.EndsWith("/" + name))
                {
                    found.Add(go);
                }
            }
            else if (go.name == name)
            {
                found.Add(go);
            }
        }
        return found;
    }

    public static string PathOf(Transform t)
    {
        StringBuilder sb = new StringBuilder(t.gameObject.name);
        for (Transform p = t.parent; p != null; p = p.parent)
        {
            sb.Insert(0, p.gameObject.name + "/");
        }
        return sb.ToString();
    }

    static bool IsUnder(Transform t, Transform root)
    {
        for (Transform p = t; p != null; p = p.parent)
        {
            if (p == root)
            {
                return true;
            }
        }
        return false;
    }

    // " (there is Type.Method(Int32 difficulty))" when the name exists with other parameters.
    static string Signatures(GameObject go, string methodName)
    {
        List<string> found = new List<string>();
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            if (mb == null)
            {
                continue;
            }
            foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (m.Name == methodName && !IsEngineMethod(m))
                {
                    List<string> ps = new List<string>();
                    foreach (ParameterInfo p in m.GetParameters())
                    {
                        ps.Add(p.ParameterType.Name + " " + p.Name);
                    }
                    found.Add(mb.GetType().Name + "." + m.Name + "(" + string.Join(", ", ps) + ")");
                }
            }
        }
        return found.Count == 0 ? "" : " (there is " + string.Join(", ", found) + ")";
    }

    static readonly Dictionary<string, Func<Component, Selectable>> eventSources = new Dictionary<string, Func<Component, Selectable>>();

    /// <summary>
    /// Says which control fires T.method, as a Button's OnClick wiring in the scene would: `ui`
    /// then refuses the call while that control is hidden or not interactable. Methods without a
    /// source are called unconditionally.
    /// </summary>
    public static void EventSource<T>(string method, Func<T, Selectable> source) where T : Component
    {
        eventSources[typeof(T).FullName + "." + method] = delegate(Component c) { return source((T)c); };
    }

    static Selectable EventSourceOf(Component target, string method)
    {
        for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            Func<Component, Selectable> source;
            if (eventSources.TryGetValue(t.FullName + "." + method, out source))
            {
                return source(target);
            }
        }
        return null;
    }

    // Methods of the engine's own classes (MonoBehaviour, Component, Object...) are not UI events.
    static bool IsEngineMethod(MethodInfo m)
    {
        Type declaring = m.DeclaringType;
        return declaring == null
            || declaring.Assembly == typeof(MonoBehaviour).Assembly
            || declaring.Assembly == typeof(object).Assembly;
    }

    // ---------------------------------------------------------------- parsing

    static object ParseArg(string text, Type type)
    {
        if (type == typeof(string))
        {
            return text;
        }
        if (type == typeof(bool))
        {
            return ParseBool(text);
        }
        if (type.IsEnum)
        {
            try
            {
                return Enum.Parse(type, text, true);
            }
            catch (ArgumentException)
            {
                throw new CommandException("'" + text + "' is not a member of " + type.Name + " (" + string.Join(", ", Enum.GetNames(type)) + ")");
            }
        }
        if (type == typeof(float) || type == typeof(double))
        {
            return Convert.ChangeType(ParseFloat(text), type, CultureInfo.InvariantCulture);
        }
        if (type == typeof(int) || type == typeof(byte) || type == typeof(short) || type == typeof(long)
            || type == typeof(uint) || type == typeof(sbyte) || type == typeof(ushort) || type == typeof(ulong))
        {
            try
            {
                return Convert.ChangeType(long.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                throw new CommandException("'" + text + "' is not a " + type.Name);
            }
        }
        throw new CommandException("cannot pass an argument of type " + type.Name + " from a command");
    }

    static bool ParseBool(string text)
    {
        switch (text.ToLowerInvariant())
        {
            case "on":
            case "true":
            case "1":
            case "yes":
                return true;
            case "off":
            case "false":
            case "0":
            case "no":
                return false;
        }
        throw new CommandException("'" + text + "' is not on/off/true/false");
    }

    static float ParseFloat(string text)
    {
        float f;
        if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
        {
            throw new CommandException("'" + text + "' is not a number");
        }
        return f;
    }

    static int ParseInt(string text)
    {
        int i;
        if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
        {
            throw new CommandException("'" + text + "' is not a whole number");
        }
        return i;
    }

    // First token (quoted or not) and the rest of the line, trimmed.
    static void SplitFirst(string text, out string first, out string rest)
    {
        text = text.TrimStart();
        if (text.StartsWith("\""))
        {
            int close = text.IndexOf('"', 1);
            if (close > 0)
            {
                first = text.Substring(1, close - 1);
                rest = text.Substring(close + 1).Trim();
                return;
            }
        }
        int space = 0;
        while (space < text.Length && !char.IsWhiteSpace(text[space]))
        {
            ++space;
        }
        first = text.Substring(0, space);
        rest = text.Substring(space).Trim();
    }

    static string[] Tokens(string text)
    {
        List<string> tokens = new List<string>();
        string first;
        text = text.Trim();
        while (text.Length > 0)
        {
            SplitFirst(text, out first, out text);
            tokens.Add(first);
        }
        return tokens.ToArray();
    }

    static string Unquote(string text)
    {
        text = text.Trim();
        if (text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\""))
        {
            return text.Substring(1, text.Length - 2);
        }
        return text;
    }

    static string Escape(string text)
    {
        if (text == null)
        {
            return "";
        }
        return text.Replace("\r", "").Replace("\n", "\\n");
    }

    /// <summary>A command that cannot be carried out (printed as an error line).</summary>
    public class CommandException : Exception
    {
        public CommandException(string message) : base(message)
        {
        }
    }
}

using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: dotnet run --project host -- [SCENE] [WIDTHxHEIGHT], then one command a line.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string scene = "MainMenu";
        int width = 1280, height = 800;
        foreach (string arg in args)
        {
            string[] size = arg.Split('x');
            if (size.Length == 2 && int.TryParse(size[0], out int w) && int.TryParse(size[1], out int h))
            {
                width = w;
                height = h;
            }
            else
                scene = arg;
        }
        Console.Write(Host.Start(scene, width, height));
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.Write(Host.Run(line));
        PlayerPrefs.Save();
    }
}

/// <summary>
/// Does the engine player's part: loads a scene, runs frames, feeds the input a person types and
/// prints what the game logged, and the scene when it changes. Screen points are in pixels from
/// the top-left.
/// </summary>
public static class Host
{
    static bool registered;

    // An input's frame and one more, in which what it changed settles (Update reads what OnGUI set).
    // A touch takes one frame, so that Began, Moved and Ended can follow each other as on a device.
    const int Settle = 2;

    public static string Start(string scene, int width = 1280, int height = 800)
    {
        if (!registered)
            Scenes.Register();
        registered = true;
        Engine.Reset();
        Screen.SetResolution(width, height, true);
        Application.LoadLevel(scene);
        return Frames(3);
    }

    /// <summary>
    /// Runs frames, and after a frame that changed the scene at least two more, so that the new
    /// scene has started, and what its Start began (a web request, a forwarding load) has run.
    /// </summary>
    static string Frames(int count)
    {
        StringBuilder output = new StringBuilder();
        int sinceChange = 2;
        for (int i = 0, extra = 0; i < count || (sinceChange < 2 && extra++ < 10); i++)
        {
            string before = Application.loadedLevelName;
            Engine.Frame();
            bool changed = Application.loadedLevelName != before;
            sinceChange = changed ? 0 : sinceChange + 1;
            foreach (string entry in Engine.Log)
                output.AppendLine(entry);
            Engine.Log.Clear();
            if (changed)
                output.AppendLine("scene " + Application.loadedLevelName);
        }
        return output.ToString();
    }

    public static string Run(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return string.Empty;
        string rest = string.Join(" ", w.Skip(w[0] == "set" || w[0] == "send" ? 3 : 1));
        try
        {
            switch (w[0])
            {
                case "click": GUI.Click(F(w[1]), F(w[2])); return Frames(Settle);
                case "type": GUI.Type(rest); return Frames(Settle);
                case "hold": Input.Hold(F(w[1]), F(w[2])); return Frames(Settle);
                case "release": Input.Release(); return Frames(Settle);
                case "key": Input.PressKey(Enum.Parse<KeyCode>(w[1], true)); return Frames(Settle);
                case "touch":
                    bool moved = w.Length >= 6;
                    Input.SetTouch(Enum.Parse<TouchPhase>(w[1], true), F(w[2]), F(w[3]), moved ? F(w[4]) : 0, moved ? F(w[5]) : 0,
                                   w.Length == 5 ? int.Parse(w[4]) : w.Length == 7 ? int.Parse(w[6]) : 1);
                    return Frames(1);
                case "hit": return Hit(Find(w[1]), w[2]);
                case "send": Find(w[1]).SendMessage(w[2], w.Length > 3 ? Arg(rest) : null); return Frames(Settle);
                case "set": Set(Find(w[1]), w[2], rest); return string.Empty;
                case "inspect": return Inspect(Find(w[1]));
                case "wait": return Frames((int)Math.Round(F(w[1]) / Engine.FrameTime));
                case "show": return string.Concat(GUI.screen.Select(d => d + "\n"));
                case "prefs": return string.Concat(PlayerPrefs.All.Select(p => p.Key + "=" + p.Value + "\n"));
                case "load": Application.LoadLevel(w[1]); return Frames(Settle);
                default: return "unknown command " + w[0] + ": click X Y, type TEXT, hold X Y, release, key K, touch PHASE X Y [DX DY] [TAPS], hit OBJECT TAG, "
                              + "send OBJECT METHOD [ARG], set OBJECT FIELD VALUE, inspect OBJECT, wait SECONDS, show, prefs, load SCENE, quit\n";
            }
        }
        catch (Exception e) when (!(e is TargetInvocationException))
        {
            return "error: " + e.Message + "\n";
        }
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null)
            throw new ArgumentException("no object " + name);
        return found;
    }

    /// <summary>A number, the name of an object (passed as that GameObject), or else text.</summary>
    static object Arg(string s)
    {
        if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
            return i;
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
            return f;
        return (object)GameObject.Find(s) ?? s;
    }

    /// <summary>A collider tagged TAG touches the object, unless the object's own collider is off.</summary>
    static string Hit(GameObject target, string tag)
    {
        Collider own = target.GetComponent<Collider>();
        if (own != null && !own.enabled)
            return target.name + "'s collider is off: no collision\n";
        GameObject other = new GameObject(tag);
        other.tag = tag;
        target.SendMessage("OnCollisionEnter", new Collision(other.AddComponent<Collider>()), SendMessageOptions.DontRequireReceiver);
        return Frames(Settle);
    }

    /// <summary>Sets a field (or property) of the first component that has one by that name, as the inspector does.</summary>
    static void Set(GameObject target, string member, string value)
    {
        foreach (Component c in target.GetComponents<Component>())
        {
            FieldInfo field = Scenes.Field(c.GetType(), member);
            PropertyInfo property = field == null ? c.GetType().GetProperty(member) : null;
            Type type = field != null ? field.FieldType : property?.PropertyType;
            if (type == null)
                continue;
            object parsed = type == typeof(Vector3) ? Vector(value) : type.IsEnum ? Enum.Parse(type, value, true)
                          : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            if (field != null)
                field.SetValue(c, parsed);
            else
                property.SetValue(c, parsed);
            return;
        }
        throw new ArgumentException(target.name + " has no " + member);
    }

    static Vector3 Vector(string value)
    {
        float[] v = value.Split(',').Select(F).ToArray();
        return new Vector3(v[0], v[1], v[2]);
    }

    static string Inspect(GameObject target)
    {
        StringBuilder s = new StringBuilder(target.name + " tag " + target.tag + " position " + target.transform.position
                                            + " angles " + target.transform.eulerAngles + "\n");
        foreach (Component c in target.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            s.Append("  " + c.GetType().Name);
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                if (t != typeof(MonoBehaviour))
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                        s.Append(" " + f.Name + "=" + Text(f.GetValue(c)));
            s.AppendLine();
        }
        return s.ToString();
    }

    static string Text(object v)
    {
        if (v == null)
            return "null";
        if (v is string s)
            return "\"" + s + "\"";
        if (v is IEnumerable e)
            return "[" + string.Join(", ", e.Cast<object>().Select(Text)) + "]";
        return Convert.ToString(v, CultureInfo.InvariantCulture);
    }
}

// The start: launches the game's scene and reads a player's commands, one a line, until the input
// ends, and then quits the game: tap OBJECT.METHOD [ARG], set OBJECT.FIELD VALUE, key NAME, wait SECONDS, show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Edit mode is on only when an argument is exactly "--edit"; the game quits only once ReadLine
    /// returns null at the end of input.
    /// </summary>
    public static void Main(string[] args)
    {
        Engine.Launch(Scene.Build, args.Contains("--edit"));
        string line;
        while ((line = Console.ReadLine()) != null)
            Run(line);
        Application.Quit();
    }

    /// <summary>
    /// The line is split at its first space only, so "set Obj.field 2.5" gives "set" and "Obj.field
    /// 2.5", and a blank line gives the empty command, which does nothing. Each failure is printed
    /// instead of ending the loop, and the inner message is used when reflection wrapped the
    /// exception.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        try
        {
            switch (words[0])
            {
                case "tap": tap(rest); break;
                case "set": set(rest); break;
                // The key is only queued here and counts as held during the next frame that runs,
                // so it needs a following wait to act.
                case "key": Engine.Press(Enum.Parse<KeyCode>(rest)); break;
                // The invariant culture makes "0.5" mean half a second whatever the machine's
                // locale.
                case "wait": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "show": show(); break;
                case "": break;
                default: throw new ArgumentException("unknown command");
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("can't do '" + line + "': " + (e.InnerException ?? e).Message);
        }
    }

    // OBJECT.MEMBER [VALUE], where OBJECT, an active object's name, may hold spaces.
    static (Component[] components, string member, string value) target(string rest)
    {
        // Tries each dot from left to right and keeps the first one whose left part names an
        // active object, so "Main Camera.setDefaultZoom" splits after "Main Camera"; -1 means that
        // no prefix matched.
        int dot = Enumerable.Range(0, rest.Length).FirstOrDefault(i => rest[i] == '.' && GameObject.Find(rest.Substring(0, i)) != null, -1);
        if (dot < 0) throw new ArgumentException("no such active object");
        // The value is everything past the member's first space, spaces included; with no space it
        // is null, which tap reads as a call with no argument.
        string[] parts = rest.Substring(dot + 1).Split(' ', 2);
        return (GameObject.Find(rest.Substring(0, dot)).GetComponents<Component>(), parts[0], parts.Length > 1 ? parts[1] : null);
    }

    static object convert(string value, Type type)
    {
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    static void tap(string rest)
    {
        var (components, member, value) = target(rest);
        foreach (var c in components)
        {
            // Components are tried in the object's order, and only the first public method with
            // that name is called: it must take one parameter when a value was given, or none
            // otherwise.
            var m = c.GetType().GetMethods().FirstOrDefault(m => m.Name == member && m.GetParameters().Length == (value == null ? 0 : 1));
            if (m != null)
            {
                m.Invoke(c, value == null ? null : new[] { convert(value, m.GetParameters()[0].ParameterType) });
                return;
            }
        }
        throw new ArgumentException("no method " + member);
    }

    static void set(string rest)
    {
        var (components, member, value) = target(rest);
        // Only public fields are seen. With no value given, the field becomes null if it holds a
        // reference, and the conversion throws for a value type.
        var c = components.FirstOrDefault(c => c.GetType().GetField(member) != null) ?? throw new ArgumentException("no field " + member);
        c.GetType().GetField(member).SetValue(c, convert(value, c.GetType().GetField(member).FieldType));
    }

    static void show()
    {
        var ui = UnityEngine.Object.FindObjectOfType<UImanager>();
        GameObject popup = ui.current_popup != null && ui.current_popup.activeSelf ? ui.current_popup : null;
        Console.WriteLine("screen: " + ui.current_panel?.name + ", popup: " + (popup?.name ?? "none"));
        var tutorial = UnityEngine.Object.FindObjectOfType<TutorialKit>();
        // The panel, the popup and the tutorial panel are each listed only if present and active
        // in the hierarchy; active Images print only their parent and name.
        foreach (var g in new[] { ui.current_panel, popup, tutorial?.panel }.Where(g => g != null && g.activeInHierarchy))
        {
            foreach (var t in g.GetComponentsInChildren<Text>().Where(t => t.gameObject.activeInHierarchy))
                Console.WriteLine("  " + t.transform.parent.name + "/" + t.name + ": " + t.text);
            foreach (var i in g.GetComponentsInChildren<Image>().Where(i => i.gameObject.activeInHierarchy))
                Console.WriteLine("  [" + i.transform.parent.name + "/" + i.name + "]");
        }
        board(UnityEngine.Object.FindObjectOfType<GameManager>());
    }

    // While a level runs: the hero's path, nearest node and skin, the nodes that hold a coin and
    // the node nearest each trap shown, by the names Path gives its nodes.
    static void board(GameManager gm)
    {
        if (!(gm.isGamePhase(GameManager.Phase.ARCADE) || gm.isGamePhase(GameManager.Phase.ENDLESS) || gm.isGamePhase(GameManager.Phase.PAUSE)) || gm.hero.path == null)
            return;
        string list(IEnumerable<string> names) => names.Any() ? string.Join(", ", names) : "none";
        // Orders the nodes by distance to the point and names the closest; an empty set makes
        // First throw, which Run reports.
        string nearest(Vector3 at, IEnumerable<Node> nodes) => nodes.OrderBy(n => Vector3.Distance(n.transform.position, at)).First().name;
        var all = gm.level.current_level.GetComponentsInChildren<Path>().SelectMany(p => p.node);
        Console.WriteLine("  board: hero (" + gm.hero.sprite.GetComponent<SpriteRenderer>().sprite.name + ") on " + gm.hero.path.name + " at " + nearest(gm.hero.transform.position, gm.hero.path.node)
            + "; coins " + list(gm.spawner.coinnode.Select(n => n.name))
            + "; traps " + list(gm.spawner.activetraps.Where(t => t.gameObject.activeSelf).Select(t => nearest(t.transform.position, all))));
    }
}

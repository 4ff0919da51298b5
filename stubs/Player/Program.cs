// The console player: loads a scene by name (default Title), runs frames, reads typed commands and prints the
// screen as text. Commands: show, click NAME [X Y], tap, key NAME, hold NAME SECONDS, type NAME TEXT, drag NAME X Y,
// wait SECONDS, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    // Simulated seconds run after each command, so what it started can happen.
    public const float Settle = 0.5f;

    public static int Main(string[] args)
    {
        Scenes.Install();
        Start(args.Length > 0 ? args[0] : "Title");
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string result = Command(line);
            if (result == "quit") break;
            if (!string.IsNullOrEmpty(result)) Console.WriteLine(result);
        }
        return 0;
    }

    public static void Start(string scene)
    {
        Engine.LoadSceneNow(scene);
        Engine.Run(3f);
    }

    // Carries out one command line; returns what to print (or "quit").
    public static string Command(string line)
    {
        string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return null;
        try
        {
            switch (w[0].ToLowerInvariant())
            {
                case "show": return Show();
                case "quit": return "quit";
                case "wait": Engine.Run(Seconds(w[1])); return null;
                case "tap":
                    // Unity's Input.mousePosition is read-only, and Unity's Input has no Press or
                    // Release. This player's Input lets the pointer be placed and a key be held
                    // for one engine step.
                    Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
                    Input.Press(KeyCode.Mouse0); Engine.Step(); Input.Release(KeyCode.Mouse0); break;
                case "key": { KeyCode k = Key(w[1]); Input.Press(k); Engine.Step(); Input.Release(k); break; }
                case "hold": { KeyCode k = Key(w[1]); Input.Press(k); Engine.Run(Seconds(w[2])); Input.Release(k); break; }
                case "click": return Click(line.Trim().Substring(5).Trim()) ?? Settled();
                case "type": return Type(w[1], w.Length > 2 ? w[2] : string.Empty) ?? Settled();
                case "drag":
                    {
                        string[] d = line.Trim().Split(' ');
                        return Drag(d[1], Seconds(d[2]), Seconds(d[3])) ?? Settled();
                    }
                default: return "unknown command: " + w[0];
            }
        }
        catch (IndexOutOfRangeException) { return "missing argument: " + line; }
        catch (Exception e) when (e is FormatException || e is ArgumentException) { return e.Message; }
        return Settled();
    }

    static string Settled() { Engine.Run(Settle); return null; }
    static float Seconds(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
    static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

    static IEnumerable<GameObject> Active() { return Engine.AllObjects().Where(g => g.activeInHierarchy); }
    static bool Named(GameObject g, string name)
    {
        string path = Engine.PathOf(g.transform);
        return g.name == name || path == name || path.EndsWith("/" + name);
    }
    static string Path(GameObject g) { return Engine.PathOf(g.transform); }

    public static string Show()
    {
        List<string> lines = new List<string> { "scene: " + Engine.SceneName };
        foreach (GameObject g in Active())
            foreach (Text t in g.GetComponents<Text>())
                if (t.enabled && t.text.Length > 0) lines.Add(Path(g) + ": " + t.text.Replace("\n", " / "));
        foreach (GameObject g in Active())
            foreach (InputField f in g.GetComponents<InputField>()) lines.Add(Path(g) + ": [" + f.text + "]");
        List<string> buttons = Active().Where(g => g.GetComponents<Button>().Any(b => b.enabled && b.interactable)).Select(Path).ToList();
        lines.Add("buttons: " + string.Join(", ", buttons));
        return string.Join(Environment.NewLine, lines);
    }

    // Presses an active, interactable button or pointer-click handler found by object name or path; "NAME X Y"
    // presses it at X, Y from its centre.
    public static string Click(string name)
    {
        string[] w = name.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Vector2 at = Input.mousePosition;
        if (w.Length == 3)
        {
            name = w[0];
            at = new Vector2(Screen.width / 2f + Seconds(w[1]), Screen.height / 2f + Seconds(w[2]));
        }
        foreach (GameObject g in Active().Where(g => Named(g, name)))
        {
            Button b = g.GetComponents<Button>().FirstOrDefault();
            if (b != null && !(b.enabled && b.interactable)) continue;
            IPointerClickHandler[] handlers = g.GetComponents<IPointerClickHandler>();
            if (handlers.Length == 0) continue;
            Vector2 point = at;
            if (w.Length == 3) point += (Vector2)g.transform.position;
            // Unity's PointerEventData has no parameterless constructor and takes an EventSystem.
            // Here the click handlers are also called directly, with no raycast deciding what lies
            // under the point.
            PointerEventData e = new PointerEventData { position = point, pointerPress = g };
            foreach (IPointerClickHandler h in handlers) h.OnPointerClick(e);
            return null;
        }
        return "nothing to click: " + name;
    }

    // Fills an InputField and ends the edit.
    public static string Type(string name, string text)
    {
        InputField f = Active().Where(g => Named(g, name)).Select(g => g.GetComponents<InputField>().FirstOrDefault()).FirstOrDefault(x => x != null);
        if (f == null) return "no input field: " + name;
        f.text = text;
        f.onEndEdit.Invoke(f.text);
        return null;
    }

    public static string Drag(string name, float x, float y)
    {
        GameObject g = Active().FirstOrDefault(o => Named(o, name) && o.GetComponents<IDragHandler>().Length > 0);
        if (g == null) return "nothing to drag: " + name;
        // The pointer is pressed on the object and moves by X, Y.
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0) + g.transform.position;
        PointerEventData e = new PointerEventData { position = Input.mousePosition, delta = new Vector2(x, y), pointerPress = g };
        foreach (IBeginDragHandler h in g.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(e);
        Input.mousePosition += new Vector3(x, y, 0);
        e.position = Input.mousePosition;
        foreach (IDragHandler h in g.GetComponents<IDragHandler>()) h.OnDrag(e);
        foreach (IEndDragHandler h in g.GetComponents<IEndDragHandler>()) h.OnEndDrag(e);
        return null;
    }
}

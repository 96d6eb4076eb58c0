// The host's player: the scene table, the frame loop in game time, the typed touches, and what `show` prints.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public class Player
{
    /// <summary>One frame: the game runs at 30 frames a second of game time.</summary>
    public const float Frame = 1f / 30;

    static GameServer server;

    /// <summary>The game's web server runs on this machine; every request of the game goes there.</summary>
    static void StartServer()
    {
        if (server != null || !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("BUBBLE_SERVER"))) return;
        server = new GameServer(System.IO.Path.Combine(Resources.Root, "Levels"), System.IO.Path.Combine(AppContext.BaseDirectory, "GameServer", "users.json"));
        Environment.SetEnvironmentVariable("BUBBLE_SERVER", server.Url);
    }

    public void Start(string scene)
    {
        StartServer();
        Engine.Reset();
        Application.platform = RuntimePlatform.Android;
        SceneTable.Register();
        Engine.LoadScene(scene, false);
        Run(2);
    }

    public void Run(int frames)
    {
        for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Step(Frame);
    }

    public void Wait(float seconds) { Run(Math.Max(1, (int)Math.Ceiling(seconds / Frame - 1e-3))); }

    /// <summary>Runs one typed command and returns what it prints.</summary>
    public string Command(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        string arg = w.Length > 1 ? w[1].Trim() : "";
        switch (w[0])
        {
            case "tap": return Tap(arg);
            case "click":
                string[] xy = arg.Split(' ');
                Click(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                return "";
            case "key":
                KeyCode key;
                if (!Enum.TryParse(arg, true, out key)) return "no key " + arg + "\n";
                Input.Press(key); Run(1); Input.Release(key); Run(1);
                return "";
            case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); return "";
            case "type": return Type(arg);
            case "show": return Show();
            default: return "commands: tap NAME[#N], click X Y, key NAME, type NAME TEXT, wait SECONDS, show, quit\n";
        }
    }

    /// <summary>A touch on a control, as NGUI's camera sends OnClick to the object under it.</summary>
    public string Tap(string name)
    {
        int hash = name.LastIndexOf('#'), nth = 1;
        bool numbered = hash > 0 && int.TryParse(name.Substring(hash + 1), out nth);
        if (numbered) name = name.Substring(0, hash);
        else nth = 1;
        GameObject go = Controls().Where(c => c.name == name).Skip(nth - 1).FirstOrDefault();
        if (go == null && numbered) return "nothing to tap named " + name + "#" + nth + "\n";
        go = go ?? GameObject.Find(name);
        if (go == null || !IsControl(go))
        {
            GUI.Pressed = name;
            Engine.Broadcast("OnGUI");
            bool pressed = GUI.Pressed == null;
            GUI.Pressed = null;
            if (pressed) { Run(1); return ""; }
            return "nothing to tap named " + name + "\n";
        }
        try { go.SendMessage("OnClick"); }
        catch (Exception e) { Debug.Log("[exception] " + e.GetType().Name + ": " + e.Message); }
        Run(1);
        return "";
    }

    /// <summary>Types into an input: the text goes to the label named NAME.</summary>
    public string Type(string arg)
    {
        int space = arg.IndexOf(' ');
        GameObject go = space > 0 ? GameObject.Find(arg.Substring(0, space)) : null;
        UILabel label = go == null ? null : go.GetComponent<UILabel>();
        if (label == null) return "no input named " + arg + "\n";
        label.text = arg.Substring(space + 1);
        return "";
    }

    /// <summary>Presses the mouse at screen pixel (x, y), holds it a few frames, and lets go.</summary>
    public void Click(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.Press(KeyCode.Mouse0);
        Run(3);
        Input.Release(KeyCode.Mouse0);
        Run(1);
    }

    static bool IsControl(GameObject go)
    {
        if (!go.activeInHierarchy) return false;
        Collider c = go.GetComponent<Collider>();
        if (c != null && !c.enabled) return false;
        if (go.GetComponent<UIButtonMessage>() != null) return true;
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            if (mb.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null) return true;
        return false;
    }

    public static IEnumerable<GameObject> Controls() { return Engine.Objects().Where(IsControl); }

    public static string Path(GameObject go)
    {
        string p = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
        return p;
    }

    /// <summary>The scene, the open panels, every label's text, the board and the controls that can be tapped.</summary>
    public string Show()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("scene: ").Append(Engine.CurrentScene).Append('\n');
        GameObject[] all = Engine.Objects().Where(o => o.activeInHierarchy).ToArray();
        sb.Append("panels: ").Append(string.Join(", ", all.Where(o => o.GetComponent<UIPanel>() != null).Select(o => o.name))).Append('\n');
        string last = null;
        foreach (GameObject o in all)
        {
            UILabel l = o.GetComponent<UILabel>();
            tk2dTextMesh t = o.GetComponent<tk2dTextMesh>();
            string text = l != null ? l.text : t != null ? t.text : null;
            if (string.IsNullOrEmpty(text)) continue;
            // labels of one name in a row (the map's 72 stages) share a line
            if (o.name == last) sb.Length--; else sb.Append("label ").Append(o.name).Append(':');
            sb.Append(' ').Append(text.Replace("\n", " / ")).Append('\n');
            last = o.name;
        }
        GUI.Drawn.Clear();
        Engine.Broadcast("OnGUI");
        if (GUI.Drawn.Count > 0) sb.Append("gui: ").Append(string.Join(" | ", GUI.Drawn)).Append('\n');
        sb.Append(Board.Show());
        sb.Append("controls: ").Append(string.Join(", ", Controls().Select(c => c.name).Distinct())).Append('\n');
        return sb.ToString();
    }
}

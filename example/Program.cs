// The start: builds the first scene ("menu"), then reads one command a line from standard input
// until input ends or the game quits: click NAME, type NAME TEXT, axis NAME VALUE, wait SECONDS, show.
// PlayerPrefs are read from their file at the start and written to it at the end.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Program
{
    public static void Main()
    {
        Host.Reset();
        Host.KeepPrefs();
        Scenes.Register();
        Host.Open("menu");
        Host.Frame();
        string line;
        while (!Host.QuitAsked && (line = Console.ReadLine()) != null) Commands.Run(line);
        PlayerPrefs.Save();
    }
}

public static class Commands
{
    public static void Run(string line)
    {
        string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        string arg = string.Join(" ", w.Skip(1));
        int cut = arg.LastIndexOf(' ');
        float value;
        switch (w[0])
        {
            case "click": Click(arg); break;
            case "type" when w.Length == 3: Type(w[1], w[2]); break;
            case "axis" when cut > 0 && float.TryParse(arg.Substring(cut + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value):
                CrossPlatformInputManager.SetAxis(arg.Substring(0, cut), value);
                // "Mouse X" is the look pad: touching it marks the deathmatch player active, releasing it not.
                if (arg.Substring(0, cut) == "Mouse X") UnityEngine.Object.FindObjectOfType<PlayerIOController>()?.SetActive(value != 0);
                break;
            case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out value): Host.Run(value); break;
            case "show": Console.Write(Show()); break;
            default: Console.WriteLine("commands: click NAME | type NAME TEXT | axis NAME VALUE | wait SECONDS | show"); break;
        }
    }

    /// <summary>Runs a frame, then presses the active button with that name, or whose label reads so.</summary>
    public static void Click(string name)
    {
        Host.Frame();
        Button b = Host.Active.Select(g => g.GetComponent<Button>())
            .FirstOrDefault(x => x != null && x.enabled && (x.name == name || x.GetComponentInChildren<Text>()?.text == name));
        if (b == null) { Console.WriteLine("no active button " + name); return; }
        b.onClick.Invoke();
    }

    public static void Type(string name, string text)
    {
        Host.Frame();
        InputField f = Host.Active.Where(g => g.name == name).Select(g => g.GetComponent<InputField>()).FirstOrDefault(x => x != null);
        if (f == null) { Console.WriteLine("no active input field " + name); return; }
        f.text = text;
    }

    /// <summary>The screen as text: each active UI object, indented, with its text and image; in a level, what is around.</summary>
    public static string Show()
    {
        var s = new StringBuilder();
        foreach (GameObject g in Host.Active.Where(g => g.transform.parent == null)) Show(g.transform, 0, s);
        GameObject me = GameObject.Find("FPSController");
        if (me == null) return s.ToString();
        // In a level, the stand-in for the view: what the player could see or hit, nearest first.
        Transform eye = me.transform;
        foreach (GameObject g in Host.Active.Where(g => g != me && g.GetComponent<Collider>()?.enabled == true)
            .OrderBy(g => Vector3.Distance(g.transform.position, eye.position)))
        {
            Vector3 to = Quaternion.Inverse(eye.rotation) * (g.transform.position - eye.position);
            double bearing = Math.Round(Math.Atan2(to.x, to.z) * Mathf.Rad2Deg);
            s.Append(g.name).Append(": ").Append(Vector3.Distance(g.transform.position, eye.position).ToString("0.0", CultureInfo.InvariantCulture))
                .Append(" m, ").Append(bearing == 0 ? "ahead" : Math.Abs(bearing) + "° " + (bearing > 0 ? "right" : "left")).Append('\n');
        }
        return s.ToString();
    }

    static void Show(Transform t, int depth, StringBuilder s)
    {
        if (!t.gameObject.activeSelf) return;
        if (t is RectTransform)
        {
            Text text = t.GetComponent<Text>();
            InputField field = t.GetComponent<InputField>();
            Image image = t.GetComponent<Image>();
            bool drawn = image != null && image.enabled;
            s.Append(new string(' ', 2 * depth)).Append(t.name)
                .Append(t.GetComponent<Button>() != null ? " [button]" : "")
                .Append(drawn && image.sprite != null ? " (" + image.sprite.name + ")" : "")
                .Append(drawn && image.fillAmount < 1 ? " " + Math.Round(image.fillAmount * 100) + "% full" : "")
                .Append(text != null && text.enabled ? ": " + text.text : "")
                .Append(field != null ? " = " + field.text : "").Append('\n');
        }
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1, s);
    }
}

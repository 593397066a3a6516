// The stand-in player: builds the game or the editor scene, then runs frames and takes typed
// commands from standard input, one a line (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        string scene = args.Length > 0 ? args[0] : "game";
        SystemLanguage language;
        if (Enum.TryParse(CultureInfo.CurrentUICulture.Parent.EnglishName, out language)) Application.systemLanguage = language;
        if (scene == "editor") Scene.BuildEditor();
        else if (scene == "game") Scene.BuildGame(args.Length > 1 ? args[1] : Path.Combine(Environment.CurrentDirectory, "save"));
        else
        {
            Console.Error.WriteLine("usage: player game [SAVE_FOLDER] | player editor");
            return 2;
        }
        Engine.Frame();
        Console.WriteLine(Show());
        string line;
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                string output = Command(line);
                if (output == null) break;
                if (output.Length > 0) Console.WriteLine(output);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e));
            }
        }
        return 0;
    }

    /// <summary>Runs one command; null means quit.</summary>
    public static string Command(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        switch (w[0])
        {
            case "show": return Show();
            case "call": return call(w[1], w.Skip(2).ToArray());
            case "press": find(w[1]).GetComponent<Button>().Press(); return "";
            case "set": return set(find(w[1]), string.Join(" ", w.Skip(2)));
            case "send": find(w[1]).SendMessage(w[2]); return "";
            case "touch": Input.BeginTouch(w[1] == "left" ? Screen.width * 0.25f : Screen.width * 0.75f, Screen.height / 2f); return "";
            case "release": Input.EndTouches(); return "";
            case "cancel": Input.EndTouches(TouchPhase.Canceled); return "";
            case "mouse": Input.SetMouse(float.Parse(w[1]), float.Parse(w[2]), w.Length > 3 ? int.Parse(w[3]) : -1); return "";
            case "key": Input.HoldKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]), int.Parse(w[2])); Engine.Frames(int.Parse(w[2])); return "";
            case "scroll": Input.Scroll(float.Parse(w[1])); return "";
            case "frames": Engine.Frames(int.Parse(w[1])); return "";
            case "pause": case "resume":
                foreach (GameObject o in Engine.Objects.ToList()) o.SendMessage("OnApplicationPause", w[0] == "pause");
                return "";
            case "quit": return null;
        }
        return "unknown command: " + w[0];
    }

    static GameObject find(string name)
    {
        return Engine.Objects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).First();
    }

    /// <summary>Types into an input field, or turns a toggle on or off.</summary>
    static string set(GameObject target, string value)
    {
        InputField field = target.GetComponent<InputField>();
        if (field != null) field.text = value;
        else target.GetComponent<Toggle>().isOn = value == "on";
        return "";
    }

    /// <summary>A button press wired to a public method of the scene's component of that type.</summary>
    static string call(string target, string[] args)
    {
        string[] parts = target.Split('.');
        Type type = typeof(GameManager).Assembly.GetType(parts[0]);
        Component c = Engine.FindAll<Component>().First(x => x.GetType() == type);
        MethodInfo m = type.GetMethods().First(x => x.Name == parts[1] && x.GetParameters().Length == args.Length);
        object[] values = m.GetParameters().Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i]) : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        object result = m.Invoke(c, values);
        return result == null ? "" : result.ToString();
    }

    /// <summary>What a player would see: active screens, what the active objects show and the stats.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("screens: " + string.Join(", ", Scene.Screens.Where(s => s.activeInHierarchy).Select(s => s.name)));
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
            foreach (string line in shows(o))
                sb.AppendLine("  " + (o.name == "Text" || o.name == "Stars" ? o.transform.parent.name : o.name) + ": " + line);
        if (GameManager.Instance != null)
        {
            StatsManager s = GameManager.Stats;
            sb.AppendFormat("state {0}{1} energy {2}/{3} rubies {4} broken {5} record {6} | points {7} run rubies {8} run broken {9} | hero {10}",
                GameManager.Instance.IsGame, GameManager.Instance.IsPause ? " (paused)" : "", s.Energy, s.MaxEnergy, s.Ruby, s.BrokenRuby,
                s.Record, s.Points, s.CurrentRuby, s.CurrentBrokenRuby, RunControl.Instance.HeroTransform.position);
        }
        foreach (string e in Engine.Errors) sb.AppendLine().Append("error: " + e.Split('\n')[0]);
        Engine.Errors.Clear();
        return sb.ToString().TrimEnd();
    }

    /// <summary>An object's text, its image's sprite and a fill below 1, the stars shown among its
    /// children and a button that is not interactable, a line each.</summary>
    static IEnumerable<string> shows(GameObject o)
    {
        Text t = o.GetComponent<Text>();
        if (t != null && t.enabled && !string.IsNullOrEmpty(t.text)) yield return t.text.Replace("\n", " ");
        Image i = o.GetComponent<Image>();
        if (i != null && i.enabled)
        {
            if (i.sprite != null) yield return "sprite " + i.sprite.name;
            if (i.fillAmount < 1) yield return "fill " + i.fillAmount.ToString("0.##");
        }
        int stars = Enumerable.Range(0, o.transform.childCount).Select(o.transform.GetChild).Count(star);
        if (stars > 0) yield return "stars " + stars;
        Button b = o.GetComponent<Button>();
        if (b != null && !b.interactable) yield return "not interactable";
    }

    /// <summary>A star (Star0, Star1 ...) is shown when active and its image, if it has one, enabled.</summary>
    static bool star(Transform s)
    {
        Image i = s.GetComponent<Image>();
        return Regex.IsMatch(s.name, "^Star[0-9]$") && s.gameObject.activeSelf && (i == null || i.enabled);
    }
}

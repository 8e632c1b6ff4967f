// The part Unity plays: starts the run, loads scenes through their builders, runs frames and takes typed input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player
{
    readonly StringBuilder output = new StringBuilder();
    EventTrigger pressed;
    bool dragging;
    Vector3 pointer;

    public bool Quit { get { return UnityEngine.Application.quitting; } }

    // A new run: the prefs file and the system language are its settings.
    public Player(string prefsPath, string language = "English", int seed = 0)
    {
        Engine.Reset();
        Singleton.instance = null;
        PlayerPrefs.path = prefsPath;
        PlayerPrefs.Reload();
        UnityEngine.Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), language);
        UnityEngine.Application.report = line => output.AppendLine(line);
        UnityEngine.Random.InitState(seed);
        SceneManager.builder = Scenes.Make;
    }

    // Creates the object the Intro scene keeps for the whole run, then opens the scene.
    public string Start(string scene = "01.Intro")
    {
        Engine.BeginBuild();
        GameObject keep = new GameObject("Singleton");
        keep.AddComponent<Singleton>();
        keep.AddComponent<AudioSource>().loop = true;
        Engine.EndBuild(new[] { keep });
        SceneManager.Load(scene);
        Engine.Frame();
        return Take();
    }

    string Take()
    {
        string s = output.ToString();
        output.Clear();
        return s;
    }

    void Frames(int n)
    {
        for (int i = 0; i < n && !Quit; i++) Engine.Frame();
    }

    public string Do(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        switch (w[0])
        {
            case "wait": Frames((int)Math.Round(Num(w[1]) * 60)); break;
            case "click": Click(w[1], w.Length > 2 ? w[2] : null); Frames(1); break;
            case "press": Press(new Vector3(Num(w[1]), Num(w[2]), 0)); break;
            case "move": Move(new Vector3(Num(w[1]), Num(w[2]), 0)); break;
            case "release": Release(); break;
            case "tap": Press(Where(w[1])); Release(); break;
            case "drag":
                Vector3 from = Where(w[1]), to = Where(w[2]);
                Press(from);
                // The drag begins where the pointer passes the EventSystem's drag threshold (10 pixels).
                Move(Vector3.MoveTowards(from, to, 10f));
                for (int i = 1; i <= 10; i++) Move(from + (to - from) * (i / 10f));
                Release();
                break;
            // A key or a press is read in the frame's Update; a window that it opens starts in the next frame,
            // before any other input can reach it.
            case "key": Input.PressKey(KeyCode.Escape); Frames(2); break;
            case "slide": Named(w[1]).GetComponent<Slider>().value = Num(w[2]); Frames(1); break;
            case "screen": Screen(); break;
            case "where": Vector3 at = Where(w[1]); output.AppendLine(w[1] + " " + at.x.ToString(CultureInfo.InvariantCulture) + " " + at.y.ToString(CultureInfo.InvariantCulture)); break;
            case "quit": UnityEngine.Application.Quit(); break;
            default: output.AppendLine("unknown command: " + w[0]); break;
        }
        return Take();
    }

    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static GameObject Named(string name)
    {
        GameObject go = Engine.Roots().SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject)
            .FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        if (go == null) throw new ArgumentException("no active object named " + name);
        return go;
    }
    static Vector3 Where(string name) { return Named(name).transform.position; }

    // A button: the public method on the scene's active component of that type, as Unity's button calls it.
    void Click(string target, string arg)
    {
        string[] p = target.Split('.');
        Type type = typeof(Singleton).Assembly.GetType(p[0]);
        MonoBehaviour script = type == null ? null : Engine.Roots().SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>())
            .FirstOrDefault(b => type.IsInstanceOfType(b) && b.isActiveAndEnabled);
        if (script == null) { output.AppendLine("no active " + p[0]); return; }
        MethodInfo m = type.GetMethods().FirstOrDefault(x => x.Name == p[1] && x.GetParameters().Length == (arg == null ? 0 : 1));
        if (m == null || !(p[1].StartsWith("OnClick") || p[1].StartsWith("OnTab"))) { output.AppendLine("no button " + target + ": only the OnClick… and OnTab… handlers are buttons"); return; }
        // Unity's button fires only while it is on screen and enabled.
        GameObject[] button;
        string handler = target + (arg == null ? "" : " " + arg);
        if (Scenes.buttons.TryGetValue(handler, out button) && !button.Any(b => b.activeInHierarchy && (b.GetComponent<Button>() == null || b.GetComponent<Button>().enabled)))
        {
            output.AppendLine("the button of " + handler + " is not on screen");
            return;
        }
        object[] args = null;
        if (arg != null)
        {
            Type pt = m.GetParameters()[0].ParameterType;
            object v = pt == typeof(float) ? (object)Num(arg) : int.Parse(arg);
            MethodInfo conv = pt.GetMethod("op_Implicit", new[] { v.GetType() });
            args = new[] { conv != null ? conv.Invoke(null, new[] { v }) : Convert.ChangeType(v, pt) };
        }
        m.Invoke(script, args);
    }

    void Press(Vector3 at)
    {
        pointer = at;
        Input.SetPointer(at, true);
        pressed = Engine.ObjectsAt(at).Select(o => o.GetComponent<EventTrigger>()).FirstOrDefault(t => t != null);
        dragging = false;
        if (pressed != null && pressed.pointerDown != null) pressed.pointerDown();
        Frames(2);
    }

    void Move(Vector3 to)
    {
        pointer = to;
        Input.SetPointer(to, true);
        if (pressed != null && !dragging && pressed.beginDrag != null) { dragging = true; pressed.beginDrag(); }
        if (pressed != null && pressed.drag != null) pressed.drag();
        Frames(1);
    }

    void Release()
    {
        Input.SetPointer(pointer, false);
        if (pressed != null && pressed.pointerUp != null) pressed.pointerUp();
        pressed = null;
        Frames(1);
    }

    // What the screen would show: the scene, its active objects with their texts, slider values and pictures, the music and sounds heard.
    void Screen()
    {
        output.AppendLine("scene " + SceneManager.GetActiveScene().name + (Time.timeScale == 0f ? " (paused)" : ""));
        foreach (GameObject root in Engine.Roots()) Show(root.transform, 0);
    }
    void Show(Transform t, int depth)
    {
        if (!t.gameObject.activeSelf) return;
        string line = new string(' ', depth * 2) + t.gameObject.name;
        Text text = t.gameObject.GetComponent<Text>();
        if (text != null && text.text != "") line += " \"" + text.text.Replace("\n", "\\n") + "\"";
        Slider slider = t.gameObject.GetComponent<Slider>();
        if (slider != null) line += " [" + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + "]";
        Image image = t.gameObject.GetComponent<Image>();
        if (image != null && image.sprite != null) line += " <" + image.sprite.name + ">";
        foreach (AudioSource a in t.gameObject.GetComponents<AudioSource>())
        {
            // The volume heard, when not full: the source's own times the listener's (unless it ignores it).
            float v = a.volume * (a.ignoreListenerVolume ? 1f : AudioListener.volume);
            string volume = v == 1f ? "" : " at volume " + v.ToString("0.##", CultureInfo.InvariantCulture);
            if (a.isPlaying && a.loop && a.clip != null) line += " (playing " + a.clip.name + volume + ")";
            foreach (var heard in a.Sounding().GroupBy(c => c.name))
                line += " (sound " + heard.Key + (heard.Count() > 1 ? " x" + heard.Count() : "") + volume + ")";
        }
        output.AppendLine(line);
        foreach (Transform c in t) Show(c, depth + 1);
    }
}

// Scene data, as Unity's scene files hold it: the objects that a scene's scripts name, their components,
// and every public field wired. A field that a scene does not set itself gets an object named after the field
// (under its script's object), the scene's one instance of a game script, or an array as long as the code indexes it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The scene's event triggers: what a pointer does on the object (Unity's EventTrigger entries).
public class EventTrigger : MonoBehaviour
{
    public Action pointerDown, pointerUp, beginDrag, drag;
}

public class Build
{
    public readonly GameObject canvas;
    // Lengths of the array fields, by field name.
    public readonly Dictionary<string, int> lengths = new Dictionary<string, int>();

    // Objects the scene shares between scripts, by field name ("Type.field" first): a GameObject or an array of them;
    // a field of a component type gets that component of the object.
    public readonly Dictionary<string, object> shared = new Dictionary<string, object>();

    // The button objects of the handlers that the scripts hide, disable or put inside a part of a window, by handler
    // ("Type.Method", or "Type.Method arg" for one handler behind several buttons): a person presses the handler
    // only while one of them is on screen and enabled.
    public readonly Dictionary<string, GameObject[]> buttons = new Dictionary<string, GameObject[]>();

    public Build(string sceneName)
    {
        canvas = new GameObject(sceneName);
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1080, 1920);
    }

    public GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float w = 100, float h = 100)
    {
        GameObject go = new GameObject(name);
        // False keeps x and y local to the parent rather than in world space.
        go.transform.SetParent((parent ?? canvas).transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
        return go;
    }

    public T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    // A collider on the object, the size of its rectangle.
    public BoxCollider2D Collider(GameObject go, bool trigger = false)
    {
        BoxCollider2D c = go.AddComponent<BoxCollider2D>();
        // The size is copied once, so resizing the rectangle later does not resize the collider.
        c.size = ((RectTransform)go.transform).sizeDelta;
        c.isTrigger = trigger;
        return c;
    }

    // An animation clip on the object's Animator (added if missing): see Animator.AddClip.
    public Animator Clip(GameObject go, string when, float length, string method)
    {
        Animator a = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
        a.AddClip(when, length, method);
        return a;
    }

    public Animator Clip(GameObject go, string when, float length, Action animate)
    {
        Animator a = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
        a.AddClip(when, length, animate);
        return a;
    }

    public void Button(string handler, params GameObject[] objects)
    {
        // A later call for the same handler replaces the earlier objects.
        buttons[handler] = objects;
    }

    public T Find<T>() where T : Component
    {
        return canvas.GetComponentInChildren<T>();
    }

    // The sound player every script's SC_Sounds names: SoundsController with its 28 AudioSources.
    public SoundsController Sounds()
    {
        GameObject go = Obj("Sounds");
        for (int i = 0; i < 28; i++) go.AddComponent<AudioSource>();
        return go.AddComponent<SoundsController>();
    }

    // A popup window: its controller on it, inactive until the game opens it.
    public T Window<T>(string name) where T : MonoBehaviour
    {
        GameObject go = Obj(name);
        go.AddComponent<Image>();
        // The object is deactivated before the controller is added, so Unity runs the controller's
        // Awake only once the window is activated.
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    public GameObject Named(string name)
    {
        // The search includes the canvas itself. With duplicate names, the first in hierarchy
        // order wins; the result is null when nothing matches.
        return canvas.GetComponentsInChildren<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
    }

    // Fills every null public field of every game script in the scene.
    public void Wire()
    {
        // Loops until a pass finds no script it has not yet wired. Make reuses any existing
        // instance of a game type, so each type adds at most one script and the loop ends.
        for (HashSet<MonoBehaviour> done = new HashSet<MonoBehaviour>(); ;)
        {
            // a script that wiring adds may stand anywhere in the hierarchy: each one not yet wired, once
            List<MonoBehaviour> scripts = canvas.GetComponentsInChildren<MonoBehaviour>().Where(IsGame).Where(done.Add).ToList();
            if (scripts.Count == 0) break;
            // The script list is taken in full before wiring starts, so objects that WireFields
            // adds do not disturb this pass. New scripts among them are wired on the next pass.
            foreach (MonoBehaviour s in scripts) WireFields(s);
        }
    }

    /// <summary>
    /// Only scripts from the game's own assembly, the one holding Singleton, are wired. Engine and
    /// UI components are skipped.
    /// </summary>
    static bool IsGame(Component c) { return c.GetType().Assembly == typeof(Singleton).Assembly; }

    void WireFields(MonoBehaviour s)
    {
        foreach (FieldInfo f in s.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // A field that is already set is left alone, but an empty array counts as unset.
            // Value-type fields box to non-null, so they are never touched.
            if (f.GetValue(s) != null && !(f.GetValue(s) is Array && ((Array)f.GetValue(s)).Length == 0)) continue;
            object given;
            if (shared.TryGetValue(s.GetType().Name + "." + f.Name, out given) || shared.TryGetValue(f.Name, out given))
            {
                if (f.FieldType.IsArray && given is GameObject[])
                {
                    GameObject[] g = (GameObject[])given;
                    Array a = Array.CreateInstance(f.FieldType.GetElementType(), g.Length);
                    for (int i = 0; i < g.Length; i++) a.SetValue(Of(g[i], f.FieldType.GetElementType()), i);
                    f.SetValue(s, a);
                    continue;
                }
                // A shared value whose shape does not match the field (array against single, or
                // the reverse) falls through to the default made below.
                if (!f.FieldType.IsArray && given is GameObject) { f.SetValue(s, Of((GameObject)given, f.FieldType)); continue; }
            }
            if (f.FieldType.IsArray)
            {
                Type e = f.FieldType.GetElementType();
                if (!Wirable(e)) continue;
                int n;
                // An array field needs a length under "Type.field" or the bare field name. Without
                // one, the whole wiring throws.
                if (!lengths.TryGetValue(s.GetType().Name + "." + f.Name, out n) && !lengths.TryGetValue(f.Name, out n)) throw new Exception("no length for " + s.GetType().Name + "." + f.Name);
                Array a = Array.CreateInstance(e, n);
                // Elements are named after the field with a 1-based index: a length of 3 for
                // "GO_Item" gives GO_Item1, GO_Item2, GO_Item3. For a game script element type,
                // every slot gets the same single instance.
                for (int i = 0; i < n; i++) a.SetValue(Make(s, e, f.Name + (i + 1)), i);
                f.SetValue(s, a);
            }
            else if (Wirable(f.FieldType)) f.SetValue(s, Make(s, f.FieldType, f.Name));
        }
    }

    static object Of(GameObject go, Type t)
    {
        if (t == typeof(GameObject)) return go;
        // An existing component of the requested type is reused; one is added only when none fits.
        return go.GetComponent<Component>() == null ? null : go.GetComponents<Component>().FirstOrDefault(t.IsInstanceOfType) ?? go.AddComponent(t);
    }

    static bool Wirable(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

    object Make(MonoBehaviour owner, Type t, string name)
    {
        // A game script field gets the scene's one instance of that type, found anywhere under the
        // canvas. Only when none exists is a new object, named after the type, made at the canvas
        // root. Objects from Sounds or Window must therefore exist before Wire, or a bare instance
        // is made here instead.
        if (typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly == typeof(Singleton).Assembly)
        {
            Component found = canvas.GetComponentsInChildren<Component>().FirstOrDefault(t.IsInstanceOfType);
            return found ?? Obj(t.Name).AddComponent(t);
        }
        // A field named GO_Window means the owner's own object, not a child.
        if (name == "GO_Window" && owner.GetComponent<Image>() == null) owner.gameObject.AddComponent<Image>();
        if (name == "GO_Window") return owner.gameObject;
        GameObject go = Obj(name, owner.gameObject);
        if (t == typeof(GameObject)) { go.AddComponent<Image>(); return go; }
        // A GameObject holds only one Transform, so a Transform field gets the new child's own
        // Transform rather than an added component.
        if (t == typeof(Transform) || t == typeof(RectTransform)) return go.transform;
        return go.AddComponent(t);
    }
}

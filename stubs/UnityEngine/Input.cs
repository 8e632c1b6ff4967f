// Stand-in for Unity's input, camera and 2D physics queries (the engine is a host: plain stand-in).
// player/ feeds the pointer and keys; a collider is the rectangle of its position and size.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, Escape }

    public static class Input
    {
        static bool held, down, up;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition;
        public static bool multiTouchEnabled;

        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        // Set by the player before a frame; down, up and keys last that one frame.
        public static void SetPointer(Vector3 position, bool pressed)
        {
            mousePosition = position;
            if (pressed && !held) down = true;
            if (!pressed && held) up = true;
            held = pressed;
        }
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        internal static void EndOfFrame() { down = false; up = false; keysDown.Clear(); }
    }

    public class Camera : Behaviour
    {
        static readonly Camera main_ = new Camera();
        public static Camera main { get { return main_; } }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal readonly HashSet<Collider2D> touching = new HashSet<Collider2D>();
        internal int checkedFrame = -1;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(100, 100);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        // The active colliders whose rectangle holds the point, topmost first.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            return Engine.ObjectsAt(origin)
                .Select(o => o.GetComponent<Collider2D>())
                .Where(c => c != null && c.isActiveAndEnabled)
                .Select(c => new RaycastHit2D { collider = c }).ToArray();
        }

        // OnTriggerEnter2D, to both objects, when a trigger's rectangle starts to overlap another collider's. A contact
        // ends when either collider is disabled or inactive, so it begins again when they overlap after coming back.
        internal static void CheckContacts()
        {
            List<BoxCollider2D> all = Engine.objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.GetComponents<BoxCollider2D>()).Where(c => c.enabled).ToList();
            HashSet<Collider2D> live = new HashSet<Collider2D>(all);
            foreach (BoxCollider2D a in all.Where(c => c.isTrigger))
            {
                if (a.checkedFrame != Time.frameCount - 1) a.touching.Clear();
                a.checkedFrame = Time.frameCount;
                a.touching.RemoveWhere(b => !live.Contains(b));
                foreach (BoxCollider2D b in all)
                {
                    if (a == b) continue;
                    bool overlap = Overlaps(a, b);
                    if (overlap && a.touching.Add(b))
                    {
                        Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                        if (!b.isTrigger) Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else if (!overlap) a.touching.Remove(b);
                }
            }
        }
        static bool Overlaps(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            return System.Math.Abs(pa.x - pb.x) * 2 < a.size.x + b.size.x && System.Math.Abs(pa.y - pb.y) * 2 < a.size.y + b.size.y;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject;
    }
}

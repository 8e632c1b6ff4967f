// Stand-in for Unity's Animator, audio and Resources (the engine is a host: plain stand-in, no renderer, no sound).
// Art is not rebuilt: Resources gives blank placeholders named after their path. An Animator's clips are data
// that player/ gives it; a clip's event is sent to the Animator's object when the clip ends, as Unity fires it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class Animator : Behaviour
    {
        class Clip { public string when; public float length; public string method; public Action animate; public float left = -1f; }

        // Normal: clips play on scaled time (stopped while Time.timeScale is 0); UnscaledTime: they play on regardless.
        public AnimatorUpdateMode updateMode = AnimatorUpdateMode.Normal;

        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly List<Clip> clips = new List<Clip>();

        public bool isInitialized { get { return gameObject.activeInHierarchy; } }

        public int GetInteger(string name) { int v; ints.TryGetValue(name, out v); return v; }
        public bool GetBool(string name) { bool v; bools.TryGetValue(name, out v); return v; }
        public void SetInteger(string name, int value) { if (GetInteger(name) != value || !ints.ContainsKey(name)) { ints[name] = value; Changed(name, value.ToString()); } }
        public void SetBool(string name, bool value) { if (GetBool(name) != value || !bools.ContainsKey(name)) { bools[name] = value; Changed(name, value ? "true" : "false"); } }

        // A clip that plays when its object is enabled (when = "enable") or when a parameter takes a value
        // (when = "iAction=3", "bDance=true"); after length seconds its event method (if any) is sent.
        public void AddClip(string when, float length, string method)
        {
            clips.Add(new Clip { when = when, length = length, method = method });
        }
        // A clip that animates objects (their active state) instead of firing an event.
        public void AddClip(string when, float length, Action animate)
        {
            clips.Add(new Clip { when = when, length = length, animate = animate });
        }

        void Changed(string name, string value)
        {
            foreach (Clip c in clips.Where(c => c.when.StartsWith(name + "=")))
                c.left = c.when == name + "=" + value ? c.length : -1f;
        }
        internal void Restart()
        {
            foreach (Clip c in clips) c.left = -1f;
            foreach (Clip c in clips.Where(c => c.when == "enable")) c.left = c.length;
            foreach (var p in ints) Changed(p.Key, p.Value.ToString());
            foreach (var p in bools) Changed(p.Key, p.Value ? "true" : "false");
        }
        internal void Tick()
        {
            if (!isActiveAndEnabled) return;
            foreach (Clip c in clips.Where(c => c.left >= 0f).ToList())
            {
                c.left -= updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
                if (c.left >= 0f) continue;
                if (c.method != null) Engine.Send(gameObject, c.method);
                if (c.animate != null) c.animate();
            }
        }
    }

    public class AudioSource : Behaviour
    {
        float startedAt, pausedAt = -1f;
        bool playing;
        // The one-shots sounding, each with its end (unscaled time): they overlap, as Unity mixes them.
        readonly List<KeyValuePair<AudioClip, float>> shots = new List<KeyValuePair<AudioClip, float>>();

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool ignoreListenerVolume;

        // Plays for its clip's length (on unscaled time), for ever when it loops.
        public bool isPlaying
        {
            get
            {
                if (pausedAt >= 0f) return false;
                if (Sounding().Any()) return true;
                return playing && clip != null && (loop || Time.unscaledTime - startedAt < clip.length);
            }
        }
        public void Play() { playing = true; pausedAt = -1f; startedAt = Time.unscaledTime; }
        public void Stop() { playing = false; pausedAt = -1f; shots.Clear(); }
        public void Pause() { if (isPlaying) pausedAt = Time.unscaledTime; }
        public void UnPause()
        {
            if (pausedAt < 0f) return;
            startedAt += Time.unscaledTime - pausedAt;
            for (int i = 0; i < shots.Count; i++) shots[i] = new KeyValuePair<AudioClip, float>(shots[i].Key, shots[i].Value + Time.unscaledTime - pausedAt);
            pausedAt = -1f;
        }
        public void PlayOneShot(AudioClip shot)
        {
            shots.RemoveAll(s => s.Value <= Time.unscaledTime);
            if (shot != null) shots.Add(new KeyValuePair<AudioClip, float>(shot, Time.unscaledTime + shot.length));
        }
        // The one-shots heard now (the player's screen lists them).
        public IEnumerable<AudioClip> Sounding()
        {
            return pausedAt >= 0f ? Enumerable.Empty<AudioClip>() : shots.Where(s => s.Value > Time.unscaledTime).Select(s => s.Key).ToList();
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public static class Resources
    {
        public static Object Load(string path, Type type)
        {
            Object o = (Object)Activator.CreateInstance(type);
            o.name = path;
            return o;
        }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        // A sheet of placeholder sprites, named path_0, path_1, ...
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Enumerable.Range(0, 128).Select(i => Load<T>(path + "_" + i)).ToArray();
        }
    }
}

// Stand-in for UnityEngine.SceneManagement (the engine is a host: plain stand-in). A scene is built by the
// builder that player/ registers; loading one ends the current scene's objects but those kept by DontDestroyOnLoad.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // Set by the player: makes the named scene's objects (between Engine.BeginBuild and EndBuild).
        public static Action<string> builder;
        static string activeScene = "";
        static string pending;
        static AsyncOperation loading;

        public static Scene GetActiveScene() { return new Scene { name = activeScene }; }

        // As in Unity, the load happens at the end of the frame.
        public static void LoadScene(string sceneName) { pending = sceneName; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            loading = new AsyncOperation { sceneName = sceneName };
            return loading;
        }

        internal static void Reset() { pending = null; loading = null; activeScene = ""; }

        internal static void EndOfFrame()
        {
            if (loading != null)
            {
                AsyncOperation op = loading;
                op.progress = op.progress + 0.1f >= 0.9f - 1e-4f ? 0.9f : op.progress + 0.1f;
                if (op.progress == 0.9f && op.allowSceneActivation)
                {
                    loading = null;
                    Load(op.sceneName);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            if (pending != null)
            {
                string name = pending;
                pending = null;
                Load(name);
            }
        }

        // Ends the current scene and builds the named one now (the player also calls it to start).
        public static void Load(string sceneName)
        {
            foreach (GameObject root in Engine.Roots().Where(r => !r.kept)) Engine.DestroyNow(root);
            activeScene = sceneName;
            var before = Engine.objects.ToList();
            Engine.BeginBuild();
            builder(sceneName);
            Engine.EndBuild(Engine.objects.Except(before));
        }
    }
}

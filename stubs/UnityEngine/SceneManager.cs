// Stand-in for UnityEngine.SceneManagement (the engine is not here): scenes are builders that the host
// registers by name (build index = order of registration); loading one destroys the objects of the old scene
// but those kept by DontDestroyOnLoad, then runs its builder. Awake and OnEnable of the objects it makes wait
// until the builder has returned, as in a loaded scene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static Scene active = new Scene("");

        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(s => s.name == sceneName), sceneName);

        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, "#" + sceneBuildIndex);

        /// The scene loads at the end of this frame, or of the next one when called between frames.
        static void LoadScene(int index, string what)
        {
            if (Check(index, what)) loads.Add(new AsyncOperation { scene = index, now = true });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        /// Progress rises a tenth each frame up to 0.9, where it stays until allowSceneActivation; then the scene
        /// loads and isDone turns true.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            int index = scenes.FindIndex(s => s.name == sceneName);
            if (!Check(index, sceneName)) return null;
            var op = new AsyncOperation { scene = index, additive = mode == LoadSceneMode.Additive };
            loads.Add(op);
            return op;
        }

        static bool Check(int index, string what)
        {
            if (index >= 0 && index < scenes.Count) return true;
            Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been registered.");
            return false;
        }

        /// Moves the pending loads on; run at the end of a frame.
        internal static void EndOfFrame()
        {
            foreach (AsyncOperation op in loads.ToArray())
            {
                if (!op.now && (op.progress < 0.9f || !op.allowSceneActivation))
                {
                    op.progress = Math.Min(0.9f, op.progress + 0.1f);
                    continue;
                }
                loads.Remove(op);
                Load(op.scene, op.additive);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        static void Load(int index, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject g in GameObject.all.ToArray())
                    if (!g.destroyed && !g.transform.parent && !g.asset && !g.keep) Object.DestroyNow(g);
                active = new Scene(scenes[index].name);
            }
            Engine.Hold();
            try
            {
                scenes[index].build();
            }
            finally
            {
                Engine.Release();
            }
            Object.Flush();
        }

        internal static void Reset()
        {
            loads.Clear();
            active = new Scene("");
        }
    }
}

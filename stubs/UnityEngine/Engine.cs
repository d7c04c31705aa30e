// Stand-in for the Unity player loop (the engine is not here): the host and tests run frames with Step, as
// Unity would; Reset clears the scenes for the next test; Prefab makes an asset object outside the scenes.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static int hold;
        static readonly List<GameObject> held = new List<GameObject>();

        /// One frame: Start for new behaviours, physics, Update, due Invokes, coroutines, LateUpdate,
        /// WaitForEndOfFrame, then the queued Destroys and scene loads.
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            foreach (MonoBehaviour b in MonoBehaviour.all.ToArray())
            {
                if (!b.isOn || b.started) continue;
                b.started = true;
                if (b.Call("Start") is System.Collections.IEnumerator routine) b.StartCoroutine(routine);
            }
            Physics2D.Simulate(Time.deltaTime);
            Send("Update");
            MonoBehaviour.RunInvokes();
            Coroutine.Run(false);
            Send("LateUpdate");
            Coroutine.Run(true);
            Object.Flush();
            SceneManager.EndOfFrame();
            Input.EndFrame();
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in MonoBehaviour.all.ToArray()) if (b.isOn && b.started) b.Call(message);
        }

        /// Frames of 1/60 s until that much unscaled time has passed.
        public static void RunFor(float seconds)
        {
            for (int i = (int)System.Math.Ceiling(seconds * 60f - 0.001f); i > 0; i--) Step();
        }

        /// Destroys every object in the scenes, DontDestroyOnLoad ones too, without messages; clears coroutines,
        /// Invokes, pending loads, the active scene, Time and the PlayerPrefs cache. Prefabs and registered
        /// scenes and assets stay.
        public static void Reset()
        {
            foreach (GameObject g in GameObject.all.ToArray())
            {
                if (g.IsAsset) continue;
                foreach (Component c in g.comps) c.destroyed = true;
                g.destroyed = true;
                GameObject.all.Remove(g);
            }
            MonoBehaviour.all.RemoveAll(b => b.destroyed);
            MonoBehaviour.invokes.Clear();
            Coroutine.all.Clear();
            Object.ClearQueue();
            SceneManager.Reset();
            Time.Reset();
            PlayerPrefs.Forget();
            hold = 0;
            held.Clear();
        }

        /// A GameObject that is an asset: in no scene, sent no messages, not found by Find; Instantiate copies it
        /// into the active scene.
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

        /// Awake and OnEnable wait while a scene is built or an object copied.
        internal static void Hold() => hold++;

        internal static void Release()
        {
            if (--hold > 0) return;
            GameObject[] woken = held.ToArray();
            held.Clear();
            foreach (GameObject g in woken) g.Refresh();
        }

        /// Brings a behaviour (or, with none, an object and its children) to the state its object asks, at once
        /// or when the hold ends.
        internal static void Wake(GameObject g, MonoBehaviour b)
        {
            if (hold > 0) held.Add(g);
            else if (b != null) b.Refresh();
            else g.Refresh();
        }
    }
}

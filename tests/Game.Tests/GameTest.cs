using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from an empty world and its own PlayerPrefs folder, with the host's scenes registered.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        static GameTest()
        {
            // As the host: a fixed culture, so that texts and saved dates read the same on every machine.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Scenes.Register();
        }

        protected GameTest()
        {
            Directory.CreateDirectory(dataPath);
            Restart();
            Debug.Quiet = true;
        }

        /// <summary>
        /// A new start of the game on the same saved data: an empty world.
        /// </summary>
        protected void Restart()
        {
            Engine.Reset();
            Application.persistentDataPath = dataPath;
        }

        /// <summary>
        /// Loads a scene as the game does and runs frames until it has started.
        /// </summary>
        protected static void Load(string scene, float seconds = 1f)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
            Engine.RunFor(seconds);
        }

        /// <summary>
        /// A tap on a button wired to that method of the named object (active or not), then frames.
        /// </summary>
        protected static void Call(string name, string method, object argument = null, float seconds = 0.5f)
        {
            GameObject target = SceneBuilder.Find(name);
            Assert.True(target != null, "no object " + name);
            target.SendMessage(method, argument);
            Engine.RunFor(seconds);
        }

        /// <summary>
        /// Saves key, value pairs as the game does, through a new DatabaseManager when none is loaded.
        /// </summary>
        protected static DatabaseManager Save(params string[] pairs)
        {
            DatabaseManager database = DatabaseManager.Instance ? DatabaseManager.Instance : new GameObject("DatabaseManager").AddComponent<DatabaseManager>();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                database.SaveValue(pairs[i], pairs[i + 1]);
            }
            return database;
        }

        protected static string Saved(string key) => DatabaseManager.Instance.GetValue(key);

        /// <summary>
        /// Frames until the condition holds, for answers that come in real time (local servers).
        /// </summary>
        protected static void RunUntil(Func<bool> done)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < 20)
            {
                Engine.Step();
            }
            Assert.True(done());
        }

        public void Dispose()
        {
            Engine.Reset();
            Directory.Delete(dataPath, true);
        }
    }
}

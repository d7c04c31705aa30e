using System;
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
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            Scenes.Register();
        }

        protected GameTest()
        {
            Directory.CreateDirectory(dataPath);
            Engine.Reset();
            Application.persistentDataPath = dataPath;
            Debug.Quiet = true;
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

        public void Dispose()
        {
            Engine.Reset();
            Directory.Delete(dataPath, true);
        }
    }
}

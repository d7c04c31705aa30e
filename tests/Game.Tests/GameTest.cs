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

        protected GameTest()
        {
            Directory.CreateDirectory(dataPath);
            Engine.Reset();
            Application.persistentDataPath = dataPath;
            Debug.Quiet = true;
        }

        public void Dispose()
        {
            Engine.Reset();
            Directory.Delete(dataPath, true);
        }
    }
}

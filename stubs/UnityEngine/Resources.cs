// Stand-in for UnityEngine's Resources and TextAsset (the engine is not here): text assets are the files below
// Resources.RootPath (any extension); other assets, such as prefabs, are registered under a path by the host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; }
        public byte[] bytes { get; }

        internal TextAsset(string file)
        {
            name = Path.GetFileNameWithoutExtension(file);
            text = File.ReadAllText(file);
            bytes = File.ReadAllBytes(file);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// The folder that text assets are read from: Resources beside the assemblies.
        public static string RootPath { get; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// Makes an asset (for example an Engine.Prefab object) loadable under a path such as "Guns Patterns/x".
        public static void RegisterPrefab(string path, Object asset) => assets[path] = asset;

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (assets.TryGetValue(path, out Object a))
                return systemTypeInstance.IsInstanceOfType(a) ? a : (a as GameObject)?.GetComponent(systemTypeInstance);
            string dir = Path.Combine(RootPath, Path.GetDirectoryName(path) ?? ""), file = Path.GetFileName(path);
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir))
                if (string.Equals(Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase)) return new TextAsset(f);
            return null;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }
}

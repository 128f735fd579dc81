// Stand-in for the Unity engine: Resources (blank placeholder prefabs and sprites; text files from stubs/Resources).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        private static readonly Dictionary<(Type, string), Object> Loaded = new Dictionary<(Type, string), Object>();

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        /// <summary>
        /// GameObject: a blank placeholder prefab named after the path's last part; Sprite: a blank sprite;
        /// TextAsset (or an untyped load of a file that ships): the file under stubs/Resources; anything else: null.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            (Type, string) key = (systemTypeInstance, path);
            if (Loaded.TryGetValue(key, out Object cached) && !cached._destroyed)
            {
                return cached;
            }
            Object asset = Create(path, systemTypeInstance);
            if (asset is not null)
            {
                Loaded[key] = asset;
            }
            return asset;
        }

        /// <summary>An asset that the scene holds and no file does, made by the host (see EngineHost.AddAsset).</summary>
        internal static void Add(string path, Object asset)
        {
            Loaded[(asset.GetType(), path)] = asset;
        }

        private static Object Create(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                TextAsset text = LoadText(path);
                if (text is not null || type == typeof(TextAsset))
                {
                    return text;
                }
            }
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                return Placeholders.CreatePrefab(name);
            }
            if (type == typeof(Sprite))
            {
                Sprite sprite = Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
                sprite.name = name;
                return sprite;
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return new Texture2D(1, 1) { name = name };
            }
            return null;
        }

        private static TextAsset LoadText(string path)
        {
            string basePath = Path.Combine(Application.AssemblyFolder, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            foreach (string extension in TextExtensions)
            {
                if (File.Exists(basePath + extension))
                {
                    TextAsset text = new TextAsset(File.ReadAllBytes(basePath + extension));
                    text.name = Path.GetFileName(path);
                    return text;
                }
            }
            return null;
        }

        /// <summary>No asset folders are written: a folder load finds the assets the host made under it.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Loaded.Where(k => k.Value is T && !k.Value._destroyed && k.Key.Item2.StartsWith(path + "/")).Select(k => (T)k.Value).ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation(true);
        }

        internal static void Reset()
        {
            Loaded.Clear();
        }
    }
}

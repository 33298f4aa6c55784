// Stand-in for Unity's assets, Resources and AssetBundle (Unity is the host and is not rebuilt): text assets come from the Assets folder, art is a blank placeholder named after its path, prefabs are not there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(string name, byte[] data)
        {
            this.name = name;
            this.data = data;
        }

        public string text => new StreamReader(new MemoryStream(data), true).ReadToEnd();
    }

    public class Texture : Object
    {
    }

    public enum TextureFormat
    {
        ARGB32 = 5,
        RGBA32 = 4
    }

    public enum TextureWrapMode
    {
        Repeat,
        Clamp
    }

    // LoadImage decodes the image file (StbImageSharp) and takes its size; EncodeToPNG encodes the pixels (StbImageWriteSharp),
    // transparent black for a texture never loaded. ReadPixels draws nothing.
    public class Texture2D : Texture
    {
        // RGBA, 4 bytes a pixel.
        private byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }
        public int height { get; private set; }
        public TextureWrapMode wrapMode { get; set; }

        public bool LoadImage(byte[] data)
        {
            if (ImageInfo.FromStream(new MemoryStream(data)) == null)
            {
                return false;
            }
            ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            (width, height, pixels) = (image.Width, image.Height, image.Data);
            return true;
        }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            new ImageWriter().WritePng(pixels ?? new byte[width * height * 4], width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
            return png.ToArray();
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        // The sprite covers rect of the texture; nothing is drawn, so only its size is kept.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect, name = texture.name };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot);

        internal static Sprite Placeholder(string name) => new Sprite { rect = new Rect(0, 0, 1, 1), name = name };
    }

    public class AudioClip : Object
    {
        public float length => 0;
    }

    public class Font : Object
    {
    }

    // Reads game content from the folders under Assets.
    internal static class AssetFiles
    {
        // The file whose name without extension is the last part of the path, in the folder the path names; null if absent.
        public static string Find(string folder, string pathWithoutExtension)
        {
            string directory = Path.Combine(folder, Path.GetDirectoryName(pathWithoutExtension) ?? "");
            string fileName = Path.GetFileName(pathWithoutExtension);
            return Directory.Exists(directory)
                ? Directory.GetFiles(directory).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), fileName, StringComparison.OrdinalIgnoreCase))
                : null;
        }

        // A text asset from the file, a blank placeholder for art, null for anything else (prefabs are not there).
        public static Object Load(Type type, string file, string name)
        {
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                return file == null ? null : new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
            }
            if (type == typeof(Sprite))
            {
                return Sprite.Placeholder(name);
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return new Texture2D(1, 1, TextureFormat.RGBA32, false) { name = name };
            }
            if (type == typeof(AudioClip) || type == typeof(Font) || type == typeof(Material))
            {
                var placeholder = (Object)Activator.CreateInstance(type);
                placeholder.name = name;
                return placeholder;
            }
            return null;
        }
    }

    // Resources.Load reads <Assets>/Resources/<path>.* (any extension).
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> pluginPrefabs = new Dictionary<string, GameObject>();

        private static string Folder => Path.Combine(Application.dataPath, "Resources");

        public static Object Load(string path) => AssetFiles.Load(typeof(Object), AssetFiles.Find(Folder, path), path);

        public static T Load<T>(string path) where T : Object =>
            (pluginPrefabs.TryGetValue(path, out GameObject prefab) ? prefab : AssetFiles.Load(typeof(T), AssetFiles.Find(Folder, path), path)) as T;

        // Not Unity API: a plug-in's own prefab, which that plug-in's stand-in gives (the game's own prefabs are not
        // there). Like a prefab asset it belongs to no scene.
        public static void AddPluginPrefab(string path, GameObject prefab)
        {
            SceneManagement.SceneManager.RemoveRoot(prefab);
            pluginPrefabs[path] = prefab;
        }
    }

    // A bundle is a folder <Assets>/StreamingAssets/Bundles/<name>/ holding its files.
    public class AssetBundle : Object
    {
        private readonly string folder;

        private AssetBundle(string folder)
        {
            this.folder = folder;
            name = Path.GetFileName(folder.TrimEnd('/', '\\'));
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle(path);
        }

        // Loading is at once: the request is already done.
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest(LoadFromFile(path));

        // Lower-case asset paths, as Unity lists them: assets/streamingassets/bundles/<bundle>/<file>.
        public string[] GetAllAssetNames() =>
            Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Select(file => ("assets/streamingassets/bundles/" + name + "/" + Path.GetRelativePath(folder, file)).Replace('\\', '/').ToLowerInvariant())
                .ToArray();

        // The asset is named by file name or path, with or without extension, in any case; art is a blank placeholder.
        public T LoadAsset<T>(string assetName) where T : Object
        {
            string wanted = Path.GetFileNameWithoutExtension(assetName);
            string file = Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), wanted, StringComparison.OrdinalIgnoreCase));
            return AssetFiles.Load(typeof(T), file, wanted) as T;
        }
    }

    public class AssetBundleCreateRequest : IWaitable
    {
        internal AssetBundleCreateRequest(AssetBundle assetBundle) { this.assetBundle = assetBundle; }

        public AssetBundle assetBundle { get; }
        public bool isDone => true;
    }
}

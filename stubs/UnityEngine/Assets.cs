// Stand-in for the Unity engine (assets: Shader, Material, Texture2D, Sprite, AssetBundle, WWW, Caching, Renderer, TextMesh,
// Font, Collider2D): blank placeholders that carry names, sizes and set values; nothing is drawn. A bundle is a folder whose
// files are its assets; WWW reads local files (this machine is offline).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, unknown ones included; Unity's Shader.Find returns
        /// null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector4> _values = new Dictionary<string, Vector4>();
        /// <summary>
        /// The shader is dropped, so properties have no shader defaults: an unset name gives 0 from
        /// GetFloat and default(Color) from GetColor.
        /// </summary>
        public Material(Shader shader) { }
        internal Material() { }
        public void SetFloat(string name, float value) => _values[name] = new Vector4(value, 0, 0, 0);
        public float GetFloat(string name) => _values.TryGetValue(name, out var v) ? v.x : 0f;
        public void SetColor(string name, Color value) => _values[name] = value;
        public Color GetColor(string name) => _values.TryGetValue(name, out var v) ? v : default(Color);
    }

    public enum TextureFormat { RGBA32 = 4, DXT5 = 12, BGRA32 = 14 }

    public class Texture : Object
    {
        internal int _width, _height;
        public int width => _width;
        public int height => _height;
    }

    // Pixels are kept (blank until set); LoadImage reads only a PNG's size, EncodeToPNG writes the pixels or the loaded file.
    public sealed class Texture2D : Texture
    {
        Color[] _pixels;
        byte[] _png;

        public Texture2D(int width, int height) { _width = width; _height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height) { }

        Color[] Pixels => _pixels ?? (_pixels = new Color[_width * _height]);
        /// <summary>
        /// Coordinates outside the texture are always clamped to the edge here; Unity's GetPixel
        /// clamps or repeats them according to the texture's wrapMode.
        /// </summary>
        public Color GetPixel(int x, int y) => Pixels[Mathf.Clamp(y, 0, _height - 1) * _width + Mathf.Clamp(x, 0, _width - 1)];
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < _width && y < _height) { Pixels[y * _width + x] = color; _png = null; }
        }
        public Color[] GetPixels(int miplevel) => (Color[])Pixels.Clone();
        public void SetPixels(Color[] colors)
        {
            if (colors.Length < _width * _height) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, Pixels, Pixels.Length);
            _png = null;
        }
        public void Apply() { }
        public void LoadRawTextureData(byte[] data)
        {
            if (data.Length < _width * _height * 4) throw new ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
            // The bytes are only checked for length and then dropped, leaving blank pixels;
            // Unity's LoadRawTextureData fills the texture from them.
            _pixels = null; _png = null;
        }

        public bool LoadImage(byte[] data)
        {
            // Only PNG data is accepted, and only the width and height in its IHDR chunk are read,
            // so GetPixel still gives blank colours; Unity's LoadImage also decodes JPG data and
            // the image's pixels.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            _width = BE(data, 16); _height = BE(data, 20);
            _pixels = null; _png = data;
            return true;
        }
        static int BE(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];

        public byte[] EncodeToPNG()
        {
            if (_png != null) return _png;
            var rows = new MemoryStream();
            using (var z = new ZLibStream(rows, CompressionLevel.Fastest, true))
                for (int y = _height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < _width; x++) { Color32 c = Pixels[y * _width + x]; z.Write(new[] { c.r, c.g, c.b, c.a }); }
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", BE(_width).Concat(BE(_height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", rows.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static byte[] BE(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = ~0u;
            foreach (var b in body) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1))); }
            s.Write(BE(data.Length)); s.Write(body); s.Write(BE((int)~crc));
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        /// <summary>
        /// The rect, pivot and pixelsPerUnit are not kept; a Unity Sprite keeps them as its
        /// properties.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, name = texture?.name ?? "" };
    }

    // What a placeholder asset takes from its file (Resources or a bundle): a clip's length, an image's size.
    internal static class AssetFiles
    {
        internal static void Read(Object o, string file)
        {
            if (!(o is AudioClip || o is Texture2D || o is Sprite)) return;
            var bytes = File.ReadAllBytes(file);
            if (o is AudioClip clip) clip.ReadWav(bytes);
            else if (o is Texture2D t) t.LoadImage(bytes);
            else if (o is Sprite s)
            {
                s.texture = new Texture2D(100, 100) { name = s.name };
                s.texture.LoadImage(bytes);
            }
        }
    }

    public sealed class AssetBundle : Object
    {
        static readonly Dictionary<string, AssetBundle> _loaded = new Dictionary<string, AssetBundle>();
        [NonSerialized] string _path;
        [NonSerialized] readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var request = new AssetBundleCreateRequest { assetBundle = Load(path) };
            // The bundle is loaded before the request is returned, so nothing is waited for;
            // Unity's load may finish on a later frame.
            request.Complete();
            return request;
        }

        internal static AssetBundle Load(string path)
        {
            path = Path.GetFullPath(path);
            if (!Directory.Exists(path) && !File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            if (_loaded.ContainsKey(path))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            return _loaded[path] = new AssetBundle { _path = path, name = Path.GetFileName(path) };
        }

        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        Object LoadAsset(string name, Type type)
        {
            if (_assets.TryGetValue(name, out var o) && type.IsInstanceOfType(o)) return o;
            var file = Directory.Exists(_path) ? Directory.GetFiles(_path).FirstOrDefault(f =>
                string.Equals(Path.GetFileNameWithoutExtension(f), Path.GetFileNameWithoutExtension(name), StringComparison.OrdinalIgnoreCase)) : null;
            return file == null ? null : _assets[name] = Host.Placeholder(file, type, Path.GetFileNameWithoutExtension(file));
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            var request = new AssetBundleRequest { asset = LoadAsset(name, typeof(T)) };
            request.Complete();
            return request;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var o in _assets.Values) DestroyImmediate(o, true);
            _loaded.Remove(_path);
            DestroyImmediate(this, true);
        }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }
    public sealed class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } }

    public sealed class AssetBundleManifest : Object
    {
        public Hash128 GetAssetBundleHash(string assetBundleName) => default;
    }

    // Only passed on: nothing here caches bundles, so no hash is read.
    public struct Hash128 { }

    // Done at once: file:// URLs and plain paths are read from disk; other URLs fail, as this machine is offline.
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string _path;
        AssetBundle _bundle;
        public string error { get; }

        public WWW(string url)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) _path = Path.GetFullPath(Uri.UnescapeDataString(url.Substring(7)));
            else if (!url.Contains("://")) _path = Path.GetFullPath(url);
            if (_path == null) error = "Cannot resolve destination host";
            else if (!File.Exists(_path) && !Directory.Exists(_path)) error = "Couldn't open file " + _path;
        }
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) => new WWW(url);

        public override bool keepWaiting => false;
        public AudioClip GetAudioClip() =>
            error != null ? null : new AudioClip { name = Path.GetFileNameWithoutExtension(_path) }.ReadWav(File.ReadAllBytes(_path));
        public AssetBundle assetBundle => error != null ? null : _bundle ?? (_bundle = AssetBundle.Load(_path));
        public void Dispose() { }
    }

    public static class Caching
    {
        /// <summary>
        /// Always true, as nothing is cached here; Unity's CleanCache returns false while the cache
        /// is in use.
        /// </summary>
        public static bool CleanCache() => true;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }
    public class MeshRenderer : Renderer { }

    public enum TextAnchor { MiddleCenter }

    public class Font : Object
    {
        public Material material;
    }

    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component
    {
        public string text = "";
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color = Color.white;
    }

    // The collider's shape is the object's RectTransform rect.
    public class Collider2D : Behaviour
    {
        public bool OverlapPoint(Vector2 point) =>
            transform is RectTransform rt && rt.rect.Contains(rt.InverseTransformPoint(point));
    }
}

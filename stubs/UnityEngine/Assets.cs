// Stand-in for the Unity engine: textures, audio, text assets, Resources.Load and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int w;
        internal int h;

        public int width => w;
        public int height => h;
    }

    /// <summary>Holds PNG bytes and the size read from them; pixels are never decoded.</summary>
    public class Texture2D : Texture
    {
        byte[] png;

        public Texture2D(int width, int height)
        {
            w = width;
            h = height;
        }

        /// <summary>The PNG bytes it holds, or a blank PNG of its size.</summary>
        public byte[] EncodeToPNG() => png != null ? (byte[])png.Clone() : Png.Blank(w, h);

        /// <summary>Keeps PNG data and takes its size; other data gives false and an 8x8 texture.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            if (!Png.Size(data, out int width, out int height))
            {
                png = null;
                w = h = 8;
                return false;
            }
            png = (byte[])data.Clone();
            w = width;
            h = height;
            return true;
        }
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        internal byte[] data;

        public byte[] bytes => data;
    }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        /// <summary>Logs "AudioSource.Play: " and the clip's name.</summary>
        public void Play() => Engine.Write("AudioSource.Play: " + (clip is null ? "(no clip)" : clip.name));

        public void Stop() { }

        internal override void CopyFrom(Component source, Func<object, object> remap)
        {
            var a = (AudioSource)source;
            clip = a.clip;
            loop = a.loop;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>A registered prefab, or the file Engine.ResourcesFolder/path.* (case-sensitive):
        /// .png gives a Texture2D, .wav/.ogg/.mp3 an AudioClip, .bytes/.txt a TextAsset, each named
        /// after path and loaded once. Missing: null.</summary>
        public static Object Load(string path)
        {
            if (Engine.prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
            if (cache.TryGetValue(path, out Object loaded)) return loaded;
            loaded = FromFile(path);
            if (loaded != null) cache[path] = loaded;
            return loaded;
        }

        static Object FromFile(string path)
        {
            string root = Engine.ResourcesFolder;
            if (root == null || string.IsNullOrEmpty(path)) return null;
            string full = Path.Combine(root, path);
            string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
            if (file.Length == 0 || !Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir).OrderBy(x => x, StringComparer.Ordinal))
            {
                if (Path.GetFileNameWithoutExtension(f) != file) continue;
                switch (Path.GetExtension(f).ToLowerInvariant())
                {
                    case ".png":
                        var t = new Texture2D(0, 0) { name = path };
                        t.LoadImage(File.ReadAllBytes(f));
                        return t;
                    case ".wav":
                    case ".ogg":
                    case ".mp3":
                        return new AudioClip { name = path };
                    case ".bytes":
                    case ".txt":
                        return new TextAsset { name = path, data = File.ReadAllBytes(f) };
                }
            }
            return null;
        }
    }

    /// <summary>Fetches in its constructor (http://, https://, file://; 5 s timeout), so it is done
    /// as soon as it exists.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        readonly string url;
        byte[] data = Array.Empty<byte>();

        public WWW(string url)
        {
            this.url = url;
            try { Fetch(); }
            catch (Exception e) { error = e.Message; }
        }

        void Fetch()
        {
            var uri = new Uri(url);
            if (uri.IsFile)
            {
                data = File.ReadAllBytes(uri.LocalPath);
                return;
            }
            if (uri.Scheme != "http" && uri.Scheme != "https")
            {
                error = "Unsupported URL";
                return;
            }
            if (Engine.NoNetwork)
            {
                error = "Cannot connect to destination host";
                return;
            }
            using HttpResponseMessage response = client.GetAsync(uri).GetAwaiter().GetResult();
            data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
        }

        public bool isDone => true;

        /// <summary>Null on success; otherwise the reason, e.g. "404 Not Found".</summary>
        public string error { get; private set; }

        public byte[] bytes => data;

        /// <summary>A new texture from the bytes, named after the URL.</summary>
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8) { name = url };
                t.LoadImage(data);
                return t;
            }
        }

        public void Dispose() => data = Array.Empty<byte>();
    }

    static class Png
    {
        static readonly byte[] Signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        internal static bool Size(byte[] d, out int width, out int height)
        {
            width = height = 0;
            if (d.Length < 24 || !d.AsSpan(0, 8).SequenceEqual(Signature)) return false;
            width = BigEndian(d, 16);
            height = BigEndian(d, 20);
            return true;
        }

        static int BigEndian(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];

        /// <summary>A transparent RGBA PNG of the given size.</summary>
        internal static byte[] Blank(int width, int height)
        {
            width = Math.Max(1, width);
            height = Math.Max(1, height);
            var header = new byte[13];
            Put(header, 0, width);
            Put(header, 4, height);
            header[8] = 8; // bit depth
            header[9] = 6; // RGBA
            var compressed = new MemoryStream();
            using (var z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
                z.Write(new byte[(width * 4 + 1) * height]); // filter byte 0 and zero pixels on each row
            var png = new MemoryStream();
            png.Write(Signature);
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", compressed.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static void Put(byte[] d, int i, int v)
        {
            d[i] = (byte)(v >> 24);
            d[i + 1] = (byte)(v >> 16);
            d[i + 2] = (byte)(v >> 8);
            d[i + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] body)
        {
            var typed = new byte[4 + body.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(typed, 0);
            body.CopyTo(typed, 4);
            var number = new byte[4];
            Put(number, 0, body.Length);
            s.Write(number);
            s.Write(typed);
            Put(number, 0, (int)Crc(typed));
            s.Write(number);
        }

        static uint Crc(byte[] bytes)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return ~c;
        }
    }
}

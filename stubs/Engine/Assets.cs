// Stand-in for the Unity engine's assets and storage: Resources (files from the Resources folder
// beside the build, and the player's prefabs), text, audio clips, textures with real pixels,
// materials, meshes and renderers, PlayerPrefs in a file, and JsonUtility on System.Text.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal int doneFrame;

        public bool isDone { get { return Engine.frameCount >= doneFrame; } }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object loaded;

        /// <summary>
        /// Null until the request is done, and when nothing was found.
        /// </summary>
        public Object asset { get { return isDone ? loaded : null; } }
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>
        /// Text comes from path.json, .txt or .bytes, clips from path.wav, GameObjects from the
        /// prefabs. A loaded asset is kept until it is unloaded, so loading again gives the same one.
        /// </summary>
        static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject))
            {
                return Engine.prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;
            }
            if (!loaded.TryGetValue((path, type), out Object asset))
            {
                string file = Path.Combine(Engine.resourcesFolder, path);
                if (type == typeof(TextAsset))
                {
                    file = new[] { ".json", ".txt", ".bytes" }.Select(ext => file + ext).FirstOrDefault(File.Exists);
                    asset = file == null ? null : new TextAsset(File.ReadAllText(file));
                }
                else if (type == typeof(AudioClip))
                {
                    asset = AudioClip.FromWav(file + ".wav");
                }
                if (asset == null)
                {
                    return null;
                }
                asset.name = Path.GetFileName(path);
                loaded[(path, type)] = asset;
            }
            return asset;
        }

        /// <summary>
        /// Done on the next frame.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest { loaded = Load(path, typeof(T)), doneFrame = Engine.frameCount + 1 };
        }

        /// <summary>
        /// Refuses GameObjects and components with an error, as the engine does.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            if (assetToUnload is GameObject || assetToUnload is Component)
            {
                Debug.LogError("UnloadAsset takes single assets only, not GameObjects or components: " + assetToUnload.name);
                return;
            }
            foreach (var key in loaded.Where(pair => ReferenceEquals(pair.Value, assetToUnload)).Select(pair => pair.Key).ToList())
            {
                loaded.Remove(key);
            }
        }

        /// <summary>
        /// Forgets every loaded asset; objects that still hold one keep it.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            loaded.Clear();
            return new AsyncOperation { doneFrame = Engine.frameCount + 1 };
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Checks the WAV file's header; null when the file is missing or not a WAV file.
        /// </summary>
        internal static AudioClip FromWav(string file)
        {
            byte[] data = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
            if (data.Length < 44 || System.Text.Encoding.ASCII.GetString(data, 0, 4) != "RIFF" || System.Text.Encoding.ASCII.GetString(data, 8, 4) != "WAVE")
            {
                return null;
            }
            return new AudioClip();
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>
    /// RGBA32 pixels, row by row from the bottom left.
    /// </summary>
    public class Texture2D : Texture
    {
        Color32[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        /// <summary>
        /// Coordinates outside the texture are clamped to its edge.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        }

        /// <summary>
        /// Coordinates outside the texture are ignored.
        /// </summary>
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && x < width && y >= 0 && y < height)
            {
                pixels[y * width + x] = color;
            }
        }

        public Color[] GetPixels()
        {
            return pixels.Select(p => (Color)p).ToArray();
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length != pixels.Length)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            pixels = (Color32[])colors.Clone();
        }

        /// <summary>
        /// Nothing is drawn, so there is nothing to upload.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class Material : Object
    {
        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
        }

        public Texture mainTexture { get; set; }
    }

    public class Mesh : Object
    {
        Vector3[] meshVertices = new Vector3[0];
        int[] meshTriangles = new int[0];

        /// <summary>
        /// Gets and sets a copy.
        /// </summary>
        public Vector3[] vertices { get { return (Vector3[])meshVertices.Clone(); } set { meshVertices = (Vector3[])value.Clone(); } }
        public int[] triangles { get { return (int[])meshTriangles.Clone(); } set { meshTriangles = (int[])value.Clone(); } }
        public Vector3[] normals { get; private set; } = new Vector3[0];

        /// <summary>
        /// Each vertex gets the mean of the normals of the triangles that use it.
        /// </summary>
        public void RecalculateNormals()
        {
            Vector3[] sums = new Vector3[meshVertices.Length];
            for (int i = 0; i + 2 < meshTriangles.Length; i += 3)
            {
                int a = meshTriangles[i], b = meshTriangles[i + 1], c = meshTriangles[i + 2];
                Vector3 normal = Vector3.Cross(meshVertices[b] - meshVertices[a], meshVertices[c] - meshVertices[a]);
                sums[a] += normal;
                sums[b] += normal;
                sums[c] += normal;
            }
            normals = sums.Select(sum => sum.normalized).ToArray();
        }

        internal Mesh Copy()
        {
            return new Mesh { name = name, meshVertices = meshVertices, meshTriangles = meshTriangles, normals = normals };
        }
    }

    public class MeshFilter : Component
    {
        bool ownMesh;

        public Mesh sharedMesh { get; set; }

        /// <summary>
        /// The first read gives this filter its own copy of the shared mesh.
        /// </summary>
        public Mesh mesh
        {
            get
            {
                if (!ownMesh && sharedMesh != null)
                {
                    sharedMesh = sharedMesh.Copy();
                    ownMesh = true;
                }
                return sharedMesh;
            }
            set
            {
                sharedMesh = value;
                ownMesh = true;
            }
        }
    }

    public class Renderer : Component
    {
        bool ownMaterial;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }

        /// <summary>
        /// The first read gives this renderer its own copy of the shared material.
        /// </summary>
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = true;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>
    /// Kept in one JSON file, written at each change.
    /// </summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> values;

        internal static void Open(string path)
        {
            file = path;
            values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
            Save();
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }
    }

    /// <summary>
    /// Public fields by their names; enums as numbers; keys missing from the JSON keep the
    /// object's defaults.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}

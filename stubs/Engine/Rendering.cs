// Part of the plain stand-in for the Unity engine: art and media kept as state only (Renderer,
// Material, Sprite, Texture2D, Animator, AudioSource, AudioClip). Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader in this stub; Unity's Shader.Find returns null for a name it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; shader = source.shader; mainTexture = source.mainTexture; }
        public Material(Shader shader) { this.shader = shader; }

        public Color color { get; set; } = Color.white;
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }

        /// <summary>
        /// Only "_Color" is stored, GetColor returns that one colour for any name, and SetFloat
        /// keeps nothing, so a value set under another name cannot be read back as it can in Unity.
        /// </summary>
        public void SetColor(string propertyName, Color value) { if (propertyName == "_Color") color = value; }
        public Color GetColor(string propertyName) { return color; }
        public void SetFloat(string propertyName, float value) { }
    }

    public class Renderer : Component
    {
        internal Material[] sharedMaterialsField = new Material[] { new Material { name = "Default-Material" } };
        internal Material[] instanced;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        /// <summary>The renderer's own copies of its materials, made on first use (as Unity does).</summary>
        public Material[] materials
        {
            get
            {
                if (instanced == null)
                {
                    instanced = new Material[sharedMaterialsField.Length];
                    for (int i = 0; i < instanced.Length; i++)
                        instanced[i] = sharedMaterialsField[i] == null ? null : new Material(sharedMaterialsField[i]) { name = sharedMaterialsField[i].name + " (Instance)" };
                }
                return (Material[])instanced.Clone();
            }
            set
            {
                instanced = (Material[])(value ?? new Material[0]).Clone();
                sharedMaterialsField = (Material[])instanced.Clone();
            }
        }

        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set
            {
                Material[] m = materials;
                if (m.Length == 0) m = new Material[1];
                m[0] = value;
                materials = m;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])(instanced ?? sharedMaterialsField).Clone(); }
            set { sharedMaterialsField = (Material[])(value ?? new Material[0]).Clone(); instanced = null; }
        }

        public Material sharedMaterial
        {
            get { Material[] m = sharedMaterials; return m.Length > 0 ? m[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        /// <summary>
        /// A zero-size box at the object's position, unlike Unity, whose bounds enclose the drawn
        /// mesh or sprite.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal override void OnCloned(Component source)
        {
            Renderer src = (Renderer)source;
            sharedMaterialsField = (Material[])(src.instanced ?? src.sharedMaterialsField).Clone();
            instanced = null;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    // ---- textures and sprites ----

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public class Texture : Object
    {
        internal int widthField = 1, heightField = 1;
        public virtual int width { get { return widthField; } set { widthField = value; } }
        public virtual int height { get { return heightField; } set { heightField = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.format = format;
            Resize(width, height);
        }

        public TextureFormat format { get; private set; }

        void Resize(int w, int h)
        {
            widthField = Math.Max(0, w);
            heightField = Math.Max(0, h);
            pixels = new Color[widthField * heightField];
        }

        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            this.format = format;
            Resize(width, height);
            return true;
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < widthField && y < heightField) pixels[y * widthField + x] = color;
        }

        public Color GetPixel(int x, int y)
        {
            if (widthField == 0 || heightField == 0) return Color.clear;
            x = Mathf.Clamp(x, 0, widthField - 1);
            y = Mathf.Clamp(y, 0, heightField - 1);
            return pixels[y * widthField + x];
        }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }

        public void SetPixels(Color[] colors)
        {
            if (colors != null) Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));
        }

        /// <summary>No screen here: the read pixels are black.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, Color.black);
        }

        public void Apply() { }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }

        /// <summary>Takes the size from a PNG's header; other data leaves a 1x1 texture.</summary>
        public bool LoadImage(byte[] data)
        {
            // Unity also decodes the pixels and reads JPEG data; JPEG data fails here and leaves a
            // 1x1 texture.
            if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                int w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                int h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                Resize(w, h);
                return true;
            }
            Resize(1, 1);
            return false;
        }

        /// <summary>
        /// The PNG is blank whatever SetPixel wrote, while Unity's EncodeToPNG encodes the
        /// texture's own pixels.
        /// </summary>
        public byte[] EncodeToPNG() { return BlankPng(widthField, heightField); }

        /// <summary>A valid PNG of that size, all pixels transparent black.</summary>
        internal static byte[] BlankPng(int width, int height)
        {
            width = Math.Max(1, width);
            height = Math.Max(1, height);
            var ms = new MemoryStream();
            ms.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] ihdr = new byte[13];
            WriteBE(ihdr, 0, width);
            WriteBE(ihdr, 4, height);
            ihdr[8] = 8;  // bit depth
            ihdr[9] = 6;  // RGBA
            WriteChunk(ms, "IHDR", ihdr);
            byte[] raw = new byte[height * (1 + width * 4)];
            var z = new MemoryStream();
            using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Optimal, true))
                zs.Write(raw, 0, raw.Length);
            WriteChunk(ms, "IDAT", z.ToArray());
            WriteChunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }

        static void WriteBE(byte[] b, int offset, int value)
        {
            b[offset] = (byte)(value >> 24); b[offset + 1] = (byte)(value >> 16);
            b[offset + 2] = (byte)(value >> 8); b[offset + 3] = (byte)value;
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            WriteBE(len, 0, data.Length);
            s.Write(len, 0, 4);
            byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
            s.Write(typeBytes, 0, 4);
            s.Write(data, 0, data.Length);
            uint crc = Crc(typeBytes, 0xFFFFFFFFu);
            crc = Crc(data, crc) ^ 0xFFFFFFFFu;
            byte[] c = new byte[4];
            WriteBE(c, 0, (int)crc);
            s.Write(c, 0, 4);
        }

        static uint[] crcTable;

        static uint Crc(byte[] data, uint crc)
        {
            if (crcTable == null)
            {
                crcTable = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    crcTable[n] = c;
                }
            }
            foreach (byte b in data) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc;
        }

        /// <summary>
        /// Each call gives a fresh 4x4 texture whose pixels are never set, so they read as
        /// transparent black, unlike Unity's whiteTexture, which is white.
        /// </summary>
        public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); return t; } }
        public static Texture2D blackTexture { get { return new Texture2D(4, 4); } }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public Vector2 pivot { get; internal set; }
        public float pixelsPerUnit { get; internal set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }

    public class Font : Object { }

    // ---- animation ----

    public class Animator : Behaviour
    {
        Dictionary<string, object> values = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;
        public string lastPlayed { get; private set; }

        public void SetBool(string name, bool value) { values[name] = value; }
        public bool GetBool(string name) { return values.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetFloat(string name, float value) { values[name] = value; }
        public float GetFloat(string name) { return values.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public void SetInteger(string name, int value) { values[name] = value; }
        public int GetInteger(string name) { return values.TryGetValue(name, out object v) && v is int i ? i : 0; }
        /// <summary>
        /// A trigger is stored as a bool, so parameters lists it as Bool, not as Trigger the way
        /// Unity does. Nothing consumes it, and Play only records the state name.
        /// </summary>
        public void SetTrigger(string name) { values[name] = true; }
        public void ResetTrigger(string name) { values[name] = false; }
        public void Play(string stateName) { lastPlayed = stateName; }
        public void Play(string stateName, int layer) { lastPlayed = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { lastPlayed = stateName; }

        /// <summary>The parameters set so far (no controller declares them here).</summary>
        public AnimatorControllerParameter[] parameters
        {
            get
            {
                var list = new List<AnimatorControllerParameter>();
                foreach (var p in values)
                    list.Add(new AnimatorControllerParameter { name = p.Key, type = p.Value is bool ? AnimatorControllerParameterType.Bool : p.Value is float ? AnimatorControllerParameterType.Float : AnimatorControllerParameterType.Int });
                return list.ToArray();
            }
        }
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
    }

    // ---- audio ----

    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public AudioClip lastOneShot { get; private set; }
        double playEnd = -1;

        /// <summary>No sound device: a looping source plays until stopped, a single play for the clip's length.</summary>
        public bool isPlaying { get { return playEnd > World.time; } }

        public void Play()
        {
            if (clip == null) { playEnd = -1; return; }
            playEnd = loop ? double.PositiveInfinity : World.time + clip.length;
        }

        public void Stop() { playEnd = -1; }
        public void Pause() { playEnd = -1; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
    }
}

// Stand-in for Unity's cameras and renderers: Camera (main, rect, field of view, the viewport
// conversions as real perspective or orthographic maths from its transform and the screen size),
// Renderer holding its materials, Material, Shader, Texture and Texture2D holding
// real pixels (read from and written as PNG), ParticleSystem as a plain count of living
// particles, and AssetBundle as far as it is named. Nothing is drawn.
// On a prefab: { "type": "Camera", "fieldOfView": 25, "orthographic": true, "orthographicSize": 1,
//   "rect": [0, 0, 1, 1], "cullingMask": 1 }; Camera.main is the enabled one tagged MainCamera.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] bool m_Orthographic;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        [SerializeField] int m_CullingMask = -1;

        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public float fieldOfView
        {
            set { m_FieldOfView = value; }
        }

        public bool orthographic
        {
            set { m_Orthographic = value; }
        }

        public float orthographicSize
        {
            set { m_OrthographicSize = value; }
        }

        // The part of the screen drawn, in viewport fractions.
        public Rect rect
        {
            set { m_Rect = value; }
        }

        public float aspect
        {
            get
            {
                float h = m_Rect.height * Screen.height;
                return h > 0f ? m_Rect.width * Screen.width / h : 1f;
            }
        }

        public int cullingMask
        {
            get { return m_CullingMask; }
            set { m_CullingMask = value; }
        }

        // Half the view's height and width at a distance along the view.
        void HalfSize(float z, out float halfW, out float halfH)
        {
            halfH = m_Orthographic ? m_OrthographicSize : Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * z;
            halfW = halfH * aspect;
        }

        // x and y from 0 to 1 across the camera's rect, z the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfW;
            float halfH;
            HalfSize(local.z, out halfW, out halfH);
            if (halfH == 0f || halfW == 0f)
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            return new Vector3(local.x / halfW * 0.5f + 0.5f, local.y / halfH * 0.5f + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfW;
            float halfH;
            HalfSize(position.z, out halfW, out halfH);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfW, (position.y - 0.5f) * 2f * halfH, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

        // No shader files here: any name gives the one shader object of that name.
        public static Shader Find(string name)
        {
            Shader s;
            if (!known.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                known[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        [SerializeField] Shader m_Shader;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] int m_RenderQueue = -1;

        // For the loader: a material asset file holds its values.
        Material()
        {
        }

        // A copy of the source's values.
        public Material(Material source)
        {
            name = source.name;
            m_Shader = source.m_Shader;
            m_Color = source.m_Color;
            m_RenderQueue = source.m_RenderQueue;
        }

        public Shader shader
        {
            get { return m_Shader; }
            set { m_Shader = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public int renderQueue
        {
            set { m_RenderQueue = value; }
        }
    }

    // On a prefab: { "type": "Renderer", "sharedMaterial": {"res": "Materials/Body"} }, the
    // material an asset file { "type": "Material", "color": [1, 1, 1, 1] }. The code that greys or
    // fades a model copies the first renderer's material, so a renderer needs one.
    public class Renderer : Component
    {
        [SerializeField] List<Material> m_Materials = new List<Material>();
        [NonSerialized] bool instanced;

        public Material sharedMaterial
        {
            get { return m_Materials.Count > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Count == 0)
                {
                    m_Materials.Add(value);
                }
                else
                {
                    m_Materials[0] = value;
                }
            }
        }

        public Material[] materials
        {
            get
            {
                Instance();
                return m_Materials.ToArray();
            }
        }

        void Instance()
        {
            if (instanced)
            {
                return;
            }
            instanced = true;
            for (int i = 0; i < m_Materials.Count; i++)
            {
                if (m_Materials[i] != null)
                {
                    Material copy = new Material(m_Materials[i]);
                    copy.name = m_Materials[i].name + " (Instance)";
                    m_Materials[i] = copy;
                }
            }
        }
    }

    public enum TextureFormat
    {
        RGBA32 = 4,
    }

    public class Texture : Object
    {
    }

    // Pixels in rows from the bottom, as in Unity.
    public class Texture2D : Texture
    {
        int m_Width;
        int m_Height;
        TextureFormat textureFormat;
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = width;
            m_Height = height;
            textureFormat = format;
            pixels = new Color[Math.Max(0, width * height)];
        }

        public TextureFormat format
        {
            get { return textureFormat; }
        }

        public Color GetPixel(int x, int y)
        {
            return pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)];
        }

        // Bilinear sample at normalized coordinates, pixel centres at (i + 0.5) / size, wrapping
        // by the texture's wrap mode.
        public Color GetPixelBilinear(float u, float v)
        {
            if (m_Width == 0 || m_Height == 0)
            {
                return Color.clear;
            }
            float x = u * m_Width - 0.5f;
            float y = v * m_Height - 0.5f;
            int x0 = Mathf.FloorToInt(x);
            int y0 = Mathf.FloorToInt(y);
            float fx = x - x0;
            float fy = y - y0;
            Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
            Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
            return Color.Lerp(bottom, top, fy);
        }

        // Pixels repeat past the edges.
        int Wrap(int i, int size)
        {
            int r = i % size;
            return r < 0 ? r + size : r;
        }

        public Color[] GetPixels(int miplevel)
        {
            return (Color[])pixels.Clone();
        }

        public void SetPixels(Color[] colors, int miplevel)
        {
            if (colors == null || colors.Length != pixels.Length)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            Array.Copy(colors, pixels, pixels.Length);
        }

        public void Apply()
        {
        }

        // Reads a PNG into this texture at the image's size; false (texture unchanged) when the
        // data is not a PNG it can read.
        public bool LoadImage(byte[] data)
        {
            int w;
            int h;
            Color[] read = PngCodec.Decode(data, out w, out h);
            if (read == null)
            {
                return false;
            }
            m_Width = w;
            m_Height = h;
            pixels = read;
            return true;
        }

        public byte[] EncodeToPNG()
        {
            return PngCodec.Encode(pixels, m_Width, m_Height);
        }
    }

    // PNG for Texture2D, handed to the BigGustave package; rows are kept bottom first, as Unity
    // does.
    internal static class PngCodec
    {
        public static Color[] Decode(byte[] data, out int width, out int height)
        {
            width = 0;
            height = 0;
            BigGustave.Png png;
            try
            {
                png = BigGustave.Png.Open(new MemoryStream(data));
            }
            catch (Exception)
            {
                return null;
            }
            width = png.Width;
            height = png.Height;
            Color[] colors = new Color[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    BigGustave.Pixel p = png.GetPixel(x, height - 1 - y);
                    colors[y * width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
                }
            }
            return colors;
        }

        public static byte[] Encode(Color[] colors, int width, int height)
        {
            BigGustave.PngBuilder builder = BigGustave.PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color c = colors[y * width + x];
                    builder.SetPixel(new BigGustave.Pixel(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a), false), x, height - 1 - y);
                }
            }
            MemoryStream stream = new MemoryStream();
            builder.Save(stream);
            return stream.ToArray();
        }

        static byte Byte(float v)
        {
            return (byte)Mathf.RoundToInt(Mathf.Clamp01(v) * 255f);
        }
    }

    // A downloaded bundle; no assets are read from it here.
    public class AssetBundle : Object
    {
        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    // Particles are counted, not drawn: a system plays when its object becomes active; while
    // playing, it emits its burst at the start and rateOverTime a second for duration; each lives
    // startLifetime.
    public sealed class ParticleSystem : Component
    {
        [SerializeField] float duration = 1f;
        [SerializeField] float startLifetime = 1f;
        [SerializeField] float rateOverTime = 10f;
        [SerializeField] int burstCount;
        [SerializeField] bool emissionEnabled = true;

        static bool hooked;
        static readonly List<ParticleSystem> systems = new List<ParticleSystem>();

        readonly List<float> ages = new List<float>();
        [NonSerialized] bool playing;
        [NonSerialized] float playTime;
        [NonSerialized] float emitDebt;

        public struct EmissionModule
        {
            internal ParticleSystem system;

            public bool enabled
            {
                set { system.emissionEnabled = value; }
            }
        }

        public EmissionModule emission
        {
            get
            {
                EmissionModule m = new EmissionModule();
                m.system = this;
                return m;
            }
        }

        public int particleCount
        {
            get { return ages.Count; }
        }

        internal override void InternalAdded()
        {
            if (!hooked)
            {
                hooked = true;
                PlayerLoop.afterUpdate += StepAll;
            }
            systems.Add(this);
        }

        internal override void InternalActivate()
        {
            Play(false);
        }

        internal override void InternalDestroy()
        {
            systems.Remove(this);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Family(withChildren))
            {
                if (!ps.playing)
                {
                    ps.playing = true;
                    ps.playTime = 0f;
                    ps.emitDebt = 0f;
                    ps.Emit(ps.burstCount);
                }
            }
        }

        void Emit(int count)
        {
            for (int i = 0; i < count; i++)
            {
                ages.Add(0f);
            }
        }

        // Playing or with particles left (with children: any of them).
        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem ps in Family(withChildren))
            {
                if (ps.playing || ps.ages.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        ParticleSystem[] Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
        }

        static void StepAll()
        {
            float dt = Time.deltaTime;
            foreach (ParticleSystem ps in systems.ToArray())
            {
                if (!ps.isDestroyed && ps.owner != null && ps.owner.isLive && ps.owner.activeInHierarchy)
                {
                    try
                    {
                        ps.Step(dt);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        void Step(float dt)
        {
            for (int i = ages.Count - 1; i >= 0; i--)
            {
                ages[i] += dt;
                if (ages[i] >= startLifetime)
                {
                    ages.RemoveAt(i);
                }
            }
            if (!playing)
            {
                return;
            }
            playTime += dt;
            if (emissionEnabled)
            {
                emitDebt += rateOverTime * dt;
                int n = Mathf.FloorToInt(emitDebt);
                emitDebt -= n;
                Emit(n);
            }
            if (playTime >= duration)
            {
                playing = false;
            }
        }
    }
}

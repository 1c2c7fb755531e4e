// Stand-in for the Unity engine: textures with real pixels, meshes, the orthographic camera looking
// along +z, sphere colliders and the device camera. No renderer is rebuilt: Graphics and Gizmos keep
// what they were asked to draw, for the host and tests to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32, RGB24 }

    public enum RenderTextureFormat { ARGB32 }
    public enum RenderTextureReadWrite { Default }

    public class Texture
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear) : this(width, height) { }

        // Rows from the bottom up.
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
            return block;
        }

        public Color32[] GetPixels32() => Array.ConvertAll(pixels, c => (Color32)c);
        public void SetPixels(Color[] colors) => Array.Copy(colors, pixels, pixels.Length);
        public void SetPixels32(Color32[] colors) => pixels = Array.ConvertAll(colors, c => (Color)c);

        // Texel centres sit at (i + 0.5) / size; edges are clamped.
        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * width - 0.5f, fy = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(fx), y0 = Mathf.FloorToInt(fy);
            float tx = fx - x0, ty = fy - y0;
            Color bottom = Color.Lerp(Pixel(x0, y0), Pixel(x0 + 1, y0), tx);
            Color top = Color.Lerp(Pixel(x0, y0 + 1), Pixel(x0 + 1, y0 + 1), tx);
            return Color.Lerp(bottom, top, ty);
        }

        private Color Pixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];

        /// <summary>
        /// Does nothing here; in Unity, Apply uploads pixel changes to the GPU copy that is used
        /// for drawing.
        /// </summary>
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public int antiAliasing = 1;

        /// <summary>
        /// This always makes a new texture with no pixels and ignores depth, format and read-write.
        /// Unity hands back a pooled texture when one matches, and ReleaseTemporary, empty here,
        /// returns it to that pool.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite, int antiAliasing)
        {
            return new RenderTexture { width = width, height = height, antiAliasing = antiAliasing };
        }

        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    // Serves the picture the host points it at, with the rotation the host sets; keeps its last frame
    // while paused.
    public class WebCamTexture : Texture
    {
        public static Texture2D picture;
        public static int pictureRotation;

        private Texture2D frame;
        public bool isPlaying { get; private set; }
        public int videoRotationAngle => pictureRotation;

        public void Play() { isPlaying = true; }

        public void Pause()
        {
            frame = picture;
            isPlaying = false;
        }

        private Texture2D Current => isPlaying ? picture : frame;

        public new int width => Current.width;
        public new int height => Current.height;

        public Color32[] GetPixels32() => Current.GetPixels32();
    }

    public class Material
    {
        public Texture mainTexture;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
        public Vector2[] uv;

        public void RecalculateBounds() { }
    }

    public static class Graphics
    {
        public struct Draw
        {
            public Mesh mesh;
            public Matrix4x4 matrix;
            public Material material;
        }

        public static readonly List<Draw> drawn = new List<Draw>();

        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer)
        {
            drawn.Add(new Draw { mesh = mesh, matrix = matrix, material = material });
        }

        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer)
        {
            DrawMesh(mesh, Matrix4x4.TRS(position, rotation, Vector3.one), material, layer);
        }
    }

    public static class Gizmos
    {
        public static Color color;
        public static readonly List<(Vector3 from, Vector3 to, Color color)> lines = new List<(Vector3, Vector3, Color)>();
        public static readonly List<(Vector3 center, float radius)> spheres = new List<(Vector3, float)>();

        public static void DrawLine(Vector3 from, Vector3 to) => lines.Add((from, to, color));
        /// <summary>
        /// The sphere is stored without a colour, unlike lines here and unlike Unity, which draws
        /// it in the current Gizmos.color.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) => spheres.Add((center, radius));
    }

    // Orthographic, looking along +z.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        public static Camera main
        {
            // Returns the first enabled camera on an active object, whatever its tag; Unity
            // returns the first enabled camera tagged MainCamera.
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled && go.activeInHierarchy) return camera;
                }
                return null;
            }
        }

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

        // z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float halfHeight = orthographicSize, halfWidth = orthographicSize * pixelWidth / pixelHeight;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / pixelWidth * 2f - 1f) * halfWidth, c.y + (p.y / pixelHeight * 2f - 1f) * halfHeight, c.z + p.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.forward);
        }
    }

    public class SphereCollider : Behaviour
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        // The nearest enabled sphere collider of an active object that the ray meets.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject go in Engine.objects)
            {
                SphereCollider sphere = go.GetComponent<SphereCollider>();
                if (sphere == null || !sphere.enabled || !go.activeInHierarchy) continue;
                Vector3 scale = go.transform.localScale;
                float radius = sphere.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
                Vector3 toOrigin = ray.origin - go.transform.position;
                float b = Vector3.Dot(toOrigin, ray.direction);
                float discriminant = b * b - (toOrigin.sqrMagnitude - radius * radius);
                if (discriminant < 0f) continue;
                float root = (float)Math.Sqrt(discriminant);
                // When the origin is inside a sphere, the exit point counts as a hit; Unity's
                // Physics.Raycast does not detect a collider that contains the ray's origin.
                float distance = -b - root >= 0f ? -b - root : -b + root;
                if (distance < 0f || distance >= nearest) continue;
                nearest = distance;
                hit.point = ray.origin + ray.direction * distance;
                hit.transform = go.transform;
            }
            return nearest < float.MaxValue;
        }
    }
}

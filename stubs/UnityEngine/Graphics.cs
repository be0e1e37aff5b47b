// Stand-in for Unity's rendering types (Unity engine): blank art (Sprite, Texture, Mesh), the
// renderers, Camera, Ray, Bounds, LayerMask, CanvasGroup and RectTransformUtility. Nothing is drawn;
// the camera is orthographic, looks along +z without rotation, onto a portrait screen of 1080x1920 pixels.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Texture : Object { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int subMeshCount = 1;
        readonly Dictionary<int, int[]> triangles = new Dictionary<int, int[]>();
        public Bounds bounds;
        public void Clear() { vertices = normals = new Vector3[0]; uv = new Vector2[0]; triangles.Clear(); }
        public void SetTriangles(int[] indices, int submesh) => triangles[submesh] = indices;
        public int[] GetTriangles(int submesh) => triangles.TryGetValue(submesh, out var t) ? t : new int[0];
        public void RecalculateBounds()
        {
            bounds = new Bounds();
            if (vertices.Length > 0)
                bounds.SetMinMax(new Vector3(vertices.Min(v => v.x), vertices.Min(v => v.y), vertices.Min(v => v.z)),
                                 new Vector3(vertices.Max(v => v.x), vertices.Max(v => v.y), vertices.Max(v => v.z)));
        }
    }

    public class MeshFilter : Component { public Mesh sharedMesh; }
    public class Renderer : Component { }
    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component { public string text = ""; }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
    }

    public class Camera : Behaviour
    {
        const float Width = 1080, Height = 1920;
        public float orthographicSize = 5;

        /// <summary>The enabled camera tagged MainCamera, else any enabled camera, else null.</summary>
        public static Camera main => FindObjectsOfType<Camera>().Where(c => c.enabled).OrderBy(c => c.CompareTag("MainCamera") ? 0 : 1).FirstOrDefault();

        float UnitsPerPixel => orthographicSize * 2 / Height;
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var d = p - transform.position;
            return new Vector3(d.x / UnitsPerPixel + Width / 2, d.y / UnitsPerPixel + Height / 2, d.z);
        }
        public Ray ScreenPointToRay(Vector3 s) =>
            new Ray(transform.position + new Vector3((s.x - Width / 2) * UnitsPerPixel, (s.y - Height / 2) * UnitsPerPixel), Vector3.forward);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Vector3 min => center - size / 2;
        public Vector3 max => center + size / 2;
        public void SetMinMax(Vector3 min, Vector3 max) { center = (min + max) / 2; size = max - min; }
    }

    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        /// <summary>
        /// Only the built-in layer names are known here. A layer named in the project's settings
        /// gives -1, where Unity gives its index.
        /// </summary>
        public static int NameToLayer(string layerName) => Array.IndexOf(builtIn, layerName);
        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | 1 << l);
    }

    public static class RectTransformUtility
    {
        /// <summary>Where the screen point's ray (from the camera, or straight in without one) meets the rectangle's plane.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // The rectangle's rotation is ignored, and the call always returns true. Unity uses
            // the rectangle's own plane and returns false when the ray misses it.
            var ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(screenPoint, Vector3.forward);
            worldPoint = ray.GetPoint(rect.position.z - ray.origin.z);
            return true;
        }
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>Sorts a group of renderers together (src only imports this namespace; nothing is drawn).</summary>
    public class SortingGroup : Behaviour { }
}

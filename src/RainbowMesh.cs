/*
 * Draws a rainbow strip that grows from a start point to an end point along a sampled curve and
 * then removes itself. SetPos fixes the endpoints and a growth rate, Init builds a VertexPath, and
 * each FixedUpdate raises the revealed fraction and rebuilds a mesh covering only the path's first
 * points. VertexPath holds the sampled points, tangents, normals and per-point times; MinMax3D
 * accumulates component-wise bounds.
 */
using System.Collections.Generic;
using UnityEngine;
public class MinMax3D
{
    public Vector3 Min { get; private set; }
    public Vector3 Max { get; private set; }

    /// <summary>
    /// Min starts at the largest float and Max at the most negative, so the first AddValue sets
    /// both to that value; with no values they stay at these extremes.
    /// </summary>
    public MinMax3D()
    {
        Min = Vector3.one * float.MaxValue;
        Max = Vector3.one * float.MinValue;
    }

    public MinMax3D(List<Vector3> list) : this()
    {
        for (int i = 0; i < list.Count; i++)
        {
            AddValue(list[i]);
        }
    }

    public void AddValue(Vector3 v)
    {
        Min = new Vector3(Mathf.Min(Min.x, v.x), Mathf.Min(Min.y, v.y), Mathf.Min(Min.z, v.z));
        Max = new Vector3(Mathf.Max(Max.x, v.x), Mathf.Max(Max.y, v.y), Mathf.Max(Max.z, v.z));
    }
}

public class RainbowMesh : MonoBehaviour
{
    [SerializeField]
    private float roadWidth = 0.2f;
    [SerializeField]
    private float durtion = 0.2f;
    [Range(0, 1)]
    [SerializeField]
    private float interval = 0.5f;
    [SerializeField]
    private Vector3 startPoint;
    [SerializeField]
    private Vector3 endPoint;
    private VertexPath path;
    private Mesh mesh;
    private float scale;

    private bool bAnim;
    private float speed;
    void Awake()
    {

    }
    [ContextMenu("init")]
    public void Init()
    {
        // 50 samples along the curve; interval is passed through to the curve helpers.
        path = new VertexPath(startPoint, endPoint, 50, interval);
        bAnim = true;
        scale = 0;
    }

    public void SetPos(Vector3 startPoint, Vector3 endPoint, float time)
    {
        this.startPoint = startPoint;
        // At the origin, the world-space path points serve directly as mesh coordinates.
        this.transform.position = Vector3.zero;
        // The end point is flattened to the start's depth so the strip lies in one plane.
        endPoint = new Vector3(endPoint.x, endPoint.y, startPoint.z);
        this.endPoint = endPoint;
        // Fraction revealed per physics step; e.g. fixedDeltaTime 0.02 and time 0.5 give 0.04, so
        // the strip is complete after 25 steps.
        speed = Time.fixedDeltaTime / time;
        Init();
    }

    void FixedUpdate()
    {
        if (!bAnim || scale >= 1f) return;
        scale += speed;
        if (scale >= 1f)
        {
            bAnim = false;
            scale = 1;
            // The finished rainbow stays visible for two seconds before the object is destroyed.
            Destroy(gameObject, 2);
        }
        SetVertexPath(path);
    }

    /// <summary>
    /// Rebuilds from the stored path and hands the mesh to the MeshFilter.
    /// </summary>
    public void SetVertexPath(VertexPath path)
    {

        Create2DMesh();
        GetComponent<MeshFilter>().sharedMesh = mesh;
    }

    void Create2DMesh()
    {
        if (mesh == null)
        {
            mesh = new Mesh();
        }

        // Arrays are sized for the whole path; unrevealed entries stay zero, so their triangles
        // all point at vertex 0 and draw nothing.
        Vector3[] vertices = new Vector3[path.NumPoints * 2];
        Vector2[] uvs = new Vector2[vertices.Length];
        Vector3[] normals = new Vector3[vertices.Length];
        int[] triangles = new int[2 * (path.NumPoints - 1) * 3];
        int vertIndex = 0;
        int triIndex = 0;

        int[] triangleMap = { 0, 2, 1, 1, 2, 3 };
        // E.g. scale 0.5 with 50 points reveals 25 points, joined by 24 quads.
        int pointsEnd = (int)(scale * path.NumPoints);

        for (int i = 0; i < pointsEnd; i++)
        {

            Vector3 forward = Vector3.Cross(path.GetTangent(i), path.GetNormal(i));
            Vector3 localUp = path.GetNormal(i);

            // Each point gets two vertices, roadWidth to either side along the normal, so the
            // strip is twice roadWidth wide.
            Vector3 leftPoint = path.GetPoint(i) - localUp * Mathf.Abs(roadWidth);
            Vector3 rightPoint = path.GetPoint(i) + localUp * Mathf.Abs(roadWidth);
            vertices[vertIndex] = leftPoint;
            vertices[vertIndex + 1] = rightPoint;
            // U runs 1 on the left edge to 0 on the right; V follows the point's time along the
            // path.
            uvs[vertIndex] = new Vector2(1, path.GetTime(i));
            uvs[vertIndex + 1] = new Vector2(0, path.GetTime(i));
            normals[vertIndex] = forward;
            normals[vertIndex + 1] = forward;

            // The last revealed point has no revealed pair after it, so it adds no triangles.
            if (i < pointsEnd - 1)
            {
                for (int j = 0; j < triangleMap.Length; j++)
                {
                    // Quad from this point's pair and the next pair, using the index order in
                    // triangleMap.
                    triangles[triIndex + j] = (vertIndex + triangleMap[j]) % vertices.Length;
                }
            }
            vertIndex += 2;
            triIndex += 2 * 3;
        }

        mesh.Clear();
        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.normals = normals;
        mesh.subMeshCount = 1;
        mesh.SetTriangles(triangles, 0);
        mesh.RecalculateBounds();
    }
}

public class VertexPath
{
    public readonly Vector3[] localPoints;
    public readonly Vector3[] localTangents;
    public readonly Vector3[] localNormals;
    public readonly float[] times;
    public VertexPath(Vector3 startPoint, Vector3 endPoint, int reslution, float interval)
    {
        List<Vector3> localPointList = BezierCurve.GetBezierPathBy2Point(startPoint, endPoint, reslution, interval);
        List<Vector3> localTangentList = BezierCurve.GetTangentPathBy2Point(startPoint, endPoint, reslution, interval);
        List<Vector3> localNormalList = BezierCurve.CalculateNormal(localPointList, localTangentList);

        this.localPoints = localPointList.ToArray();
        this.localNormals = localNormalList.ToArray();
        this.localTangents = localTangentList.ToArray();

        this.times = new float[localNormals.Length];
        for (int i = 0; i < times.Length; i++)
        {
            // Times run from 0 to (N-1)/N and never reach 1; with 50 points the last is 0.98.
            times[i] = i / (float)times.Length;
        }
    }
    public int NumPoints
    {
        get
        {
            return localPoints.Length;
        }
    }

    public Vector3 GetTangent(int i)
    {
        // Only this getter checks its index: an index past the end logs an error and yields a zero
        // tangent.
        if (i >= localTangents.Length)
        {
            Debug.LogError(string.Format("i:{0};localTangents.Length:{1}", i, localTangents.Length));
            return Vector3.zero;
        }
        return localTangents[i];
    }

    public Vector3 GetNormal(int i)
    {
        return localNormals[i];
    }

    public float GetTime(int i)
    {
        return times[i];
    }

    public Vector3 GetPoint(int i)
    {
        return localPoints[i];
    }
}

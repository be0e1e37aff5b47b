/*
 * Samples quadratic and cubic Bézier curves into point lists, and also gives matching unit
 * tangents, polyline length and normals. GetSecondOrder and GetThirdOrder evaluate single points;
 * the private GetBezierPath overloads sample one of them at resolution + 1 evenly spaced
 * parameters. The two-point helpers build the same cubic control points from start, end and
 * interval, so their point and tangent lists match index for index and can be fed together to
 * CalculateNormal.
 */
using System.Collections.Generic;
using UnityEngine;

public class BezierCurve
{
    #region 由坐标点生成贝塞尔曲线
    /// <summary>
    /// 获取二阶贝塞尔曲线
    /// </summary>
    /// <param name="startPoint"></param>
    /// <param name="point2"></param>
    /// <param name="endPoint"></param>
    /// <param name="f">0,1</param>
    /// <returns></returns>
    public static Vector3 GetSecondOrder(Vector3 startPoint, Vector3 point2, Vector3 endPoint, float f)

    {
        // Quadratic Bernstein form whose weights (1-f)², 2(1-f)f and f² sum to 1; f = 0.5 gives
        // 0.25·start + 0.5·point2 + 0.25·end. f is not clamped, so values outside 0 to 1
        // extrapolate past the ends.
        return (1 - f) * (1 - f) * startPoint + 2 * (1 - f) * f * point2 + f * f * endPoint;
    }

    /// <summary>
    /// 获取三阶贝塞尔曲线
    /// </summary>
    /// <param name="startPoint"></param>
    /// <param name="point2"></param>
    /// <param name="point3"></param>
    /// <param name="endPoint"></param>
    /// <param name="f">0,1</param>
    /// <returns></returns>
    public static Vector3 GetThirdOrder(Vector3 startPoint, Vector3 point2, Vector3 point3, Vector3 endPoint, float f)
    {
        // Cubic Bernstein form; at f = 0.5 the weights are 0.125, 0.375, 0.375 and 0.125, and f =
        // 0 or 1 returns exactly the start or end point.
        return Mathf.Pow(1 - f, 3) * startPoint + 3 * f * Mathf.Pow(1 - f, 2) * point2 + 3 * Mathf.Pow(f, 2) * (1 - f) * point3 + Mathf.Pow(f, 3) * endPoint;
    }

    /// <summary>
    /// 按照两个端点生成贝塞尔曲线点集列表
    /// </summary>
    /// <param name="poslist">坐标点集（至少包含2个）</param>
    /// <param name="reslution">分段收集（越大越精确,10-20即可满足要求）</param>
    /// <returns></returns>
    public static List<Vector3> GetBezierPath(List<Vector3> poslist, int reslution = 10)

    {
        // Only a list of exactly three points is accepted, as start, control and end of a
        // quadratic curve; any other count returns null, so callers must check the result.
        if (poslist.Count != 3)
            return null;
        return GetBezierPath(poslist[0], poslist[1], poslist[2], reslution);
    }


    /// <summary>
    /// 按照两个端点生成贝塞尔曲线点集列表
    /// </summary>
    /// <param name="startpoint"></param>
    /// <param name="point2"></param>
    /// <param name="endPoint"></param>
    /// <param name="reslution">分段收集（越大越精确,10-20即可满足要求）</param>
    /// <returns></returns>
    private static List<Vector3> GetBezierPath(Vector3 startpoint, Vector3 point2, Vector3 endPoint, int reslution)
    {
        List<Vector3> arrayList = new List<Vector3>();
        for (int i = 0; i <= reslution; i++)
        {
            // With r = reslution, f runs 0, 1/r, …, 1, giving r + 1 points including both ends; r
            // = 10 yields 11 points. r must be positive: with 0 the single sample uses 0f/0, which
            // is NaN.
            float f = (float)i / reslution;
            //二阶贝塞尔曲线
            Vector3 vector = GetSecondOrder(startpoint, point2, endPoint, f);
            arrayList.Add(vector);
        }
        return arrayList;
    }

    /// <summary>
    /// 按照两个端点生成贝塞尔曲线点集列表
    /// </summary>
    /// <param name="startpoint"></param>
    /// <param name="point2"></param>
    /// <param name="point3"></param>
    /// <param name="endPoint"></param>
    /// <param name="reslution">分段收集（越大越精确,10-20即可满足要求）</param>
    /// <returns></returns>
    private static List<Vector3> GetBezierPath(Vector3 startpoint, Vector3 point2, Vector3 point3, Vector3 endPoint, int reslution)
    {
        List<Vector3> arrayList = new List<Vector3>();
        for (int i = 0; i <= reslution; i++)
        {
            float f = (float)i / reslution;
            //三阶贝塞尔曲线
            Vector3 vector = GetThirdOrder(startpoint, point2, point3, endPoint, f);
            arrayList.Add(vector);
        }
        return arrayList;
    }

    /// <summary>
    /// 利用两个端点，间隔生成贝塞尔曲线的点集列表
    /// </summary>
    /// <param name="startPoint"></param>
    /// <param name="endPoint"></param>
    /// <param name="reslution">段数</param>
    /// <param name="interval">间隔（0~1之间）</param>
    /// <returns></returns>
    public static List<Vector3> GetBezierPathBy2Point(Vector3 startPoint, Vector3 endPoint, int reslution, float interval)
    {



        // c3 is the start moved along y by the y part of (end - start)·interval, and c4 is the end
        // moved back along x by the x part, so the curve leaves the start along y and arrives
        // along x. Example: start (0,0,0), end (10,10,0), interval 0.5 give c3 (0,5,0), c4
        // (5,10,0); each control point keeps its endpoint's z.
        Vector3 v3 = (endPoint - startPoint) * interval;
        float x1 = -v3.x;
        float y1 = v3.y;

        Vector3 c3 = new Vector3(startPoint.x, startPoint.y + y1, startPoint.z);
        Vector3 c4 = new Vector3(endPoint.x + x1, endPoint.y, endPoint.z);

        return GetBezierPath(startPoint, c3, c4, endPoint, reslution);


    }

    /// <summary>
    /// 利用两个端点，间隔生成贝塞尔曲线的点集列表
    /// </summary>
    /// <param name="startPoint"></param>
    /// <param name="endPoint"></param>
    /// <param name="reslution">段数</param>
    /// <param name="interval">间隔（0~1之间）</param>
    /// <returns></returns>
    public static List<Vector3> GetTangentPathBy2Point(Vector3 startPoint, Vector3 endPoint, int reslution, float interval)
    {
        // Same control points as GetBezierPathBy2Point, so for equal arguments entry i here is the
        // direction of travel at entry i of that list.
        Vector3 v3 = (endPoint - startPoint) * interval;
        float x1 = -v3.x;
        float y1 = v3.y;

        Vector3 c3 = new Vector3(startPoint.x, startPoint.y + y1, startPoint.z);
        Vector3 c4 = new Vector3(endPoint.x + x1, endPoint.y, endPoint.z);

        List<Vector3> arrayList = new List<Vector3>();
        for (int i = 0; i <= reslution; i++)
        {

            Vector3 vector = BezierTangent((float)i / reslution, startPoint, c3, c4, endPoint);
            arrayList.Add(vector);
        }
        return arrayList;
    }

    /// <summary>
    /// 计算贝塞尔曲线的长度
    /// </summary>
    /// <param name="p0"></param>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="p3"></param>
    /// <param name="pointCount"></param>
    /// <returns></returns>
    public float BezierLength(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, int pointCount = 30)
    {
        //判断曲线有多少分段
        if (pointCount < 2)
        {
            return 0;
        }
        float length = 0;
        //起点 
        Vector3 oldPoint = GetThirdOrder(p0, p1, p2, p3, 0 / (float)pointCount);
        //计算所有分段 
        for (int i = 1; i <= pointCount; ++i)
        {
            // Sums chords between pointCount + 1 samples; each chord is no longer than the arc it
            // spans, so the result never exceeds the true length and nears it as pointCount grows.
            Vector3 newPoint = GetThirdOrder(p0, p1, p2, p3, i / (float)pointCount);
            //所有分段相加  
            length += Vector3.Distance(newPoint, oldPoint);
            oldPoint = newPoint;
        }
        return length;
    }
    #endregion

    #region 贝塞尔曲线切线计算
    /// <summary>
    /// 三阶贝塞尔曲线切线计算
    /// </summary>
    /// <param name="t"></param>
    /// <param name="p0"></param>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="p3"></param>
    /// <returns></returns>
    public static Vector3 BezierTangent(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        float rt = 1 - t;
        float rtr = rt * rt;
        float trt = t * rt;
        float tt = t * t;
        // Expanded derivative 3(1-t)²(p1-p0) + 6(1-t)t(p2-p1) + 3t²(p3-p2); at t = 0 it points
        // along p1 - p0. If the derivative is zero, normalized yields the zero vector.
        Vector3 result = p0 * (3 * rtr) * -1.0f;
        result += p1 * 3 * (rtr - (2 * trt));
        result += p2 * 3 * ((2 * trt) - tt);
        result += p3 * 3 * tt;
        return result.normalized;
    }

    /// <summary>
    /// 二阶贝塞尔曲线切线计算
    /// </summary>
    /// <param name="t"></param>
    /// <param name="p0"></param>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <returns></returns>
    public static Vector3 BezierTangent(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        float rt = 1 - t;
        Vector3 result = -2f * rt * p0;
        result += 2 * (1 - 2 * t) * p1;
        result += 2 * t * p2;
        return result.normalized;
    }
    #endregion

    #region 计算与切线垂直的方向

    /// <summary>
    /// 计算轨迹的法线
    /// </summary>
    /// <param name="vertices">曲线点位置</param>
    /// <param name="tangents">曲线的切线</param>
    /// <returns></returns>
    public static List<Vector3> CalculateNormal(List<Vector3> vertices, List<Vector3> tangents)
    {
        MinMax3D minMax3D = new MinMax3D(vertices);
        Bounds b = new Bounds();
        b.SetMinMax(minMax3D.Min, minMax3D.Max);

        //设置最后一个切线的旋转轴（是否可通过一些计算得出呢）
        Vector3 lastRotationAxis = -Vector3.forward;
        // Passes a fixed axis of -Vector3.forward with b3d false, so each normal comes from the
        // planar branch below.
        return CalculateNormal(vertices, tangents, lastRotationAxis, false);
    }

    private void CorrectNormal(List<Vector3> normalList, List<Vector3> tangentList)
    {

        // Measures the twist of the last normal from the first about the first tangent; beyond 0.1
        // degrees, normal i turns by angle·i/(Count-1) about its own tangent. Five normals and 20
        // degrees turn normals 1 to 4 by 5, 10, 15 and 20 degrees while normal 0 stays. Needs a
        // non-empty list and one tangent per normal.
        float angle = Vector3.SignedAngle(
            normalList[normalList.Count - 1], normalList[0], tangentList[0]);

        if (Mathf.Abs(angle) > 0.1f)
        {

            for (int i = 1; i < normalList.Count; i++)
            {
                float delta = i / (normalList.Count - 1f);
                Quaternion q = Quaternion.AngleAxis(angle * delta, tangentList[i]);

                normalList[i] = q * normalList[i];
            }
        }

    }

    private static List<Vector3> CalculateNormal(List<Vector3> vertices, List<Vector3> tangents, Vector3 lastRotationAxis, bool b3d)
    {
        List<Vector3> vNormals = new List<Vector3>();
        for (int i = 0; i < vertices.Count; i++)
        {
            if (b3d)
            {
                if (i == 0)
                {
                    vNormals.Add(Vector3.Cross(lastRotationAxis, tangents[0]).normalized);
                }
                else
                {
                    //根据接下来的两个片段计算旋转轴
                    Vector3 c1 = vertices[i] - vertices[i - 1];
                    float c1_2 = c1.sqrMagnitude;
                    Vector3 R1 = lastRotationAxis - c1 * 2 / c1_2 * Vector3.Dot(c1, lastRotationAxis);
                    Vector3 tangentI = tangents[i - 1] - c1 * 2 / c1_2 * Vector3.Dot(c1, tangents[i - 1]);

                    Vector3 c2 = tangents[i] - tangentI;
                    float c2_2 = Vector3.Dot(c2, c2);
                    Vector3 R2 = R1 - c2 * 2 / c2_2 * Vector3.Dot(c2, R1);

                    //计算法线
                    vNormals[i] = Vector3.Cross(R2, tangents[i]).normalized;

                    lastRotationAxis = R2;
                }
            }
            else
            {
                // Equals lastRotationAxis × tangents[i], left unnormalized; tangent (1,0,0) with
                // axis (0,0,-1) gives (0,-1,0). tangents must have at least as many entries as
                // vertices.
                vNormals.Add(Vector3.Cross(tangents[i], lastRotationAxis) * -1.0f);
            }
        }
        return vNormals;
    }

    #endregion
}

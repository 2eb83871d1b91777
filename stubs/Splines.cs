// Small working replacement for the Splines package: a spline through points with linear
// tangents, so each curve is the straight segment between two neighbouring points.
using Unity.Mathematics;

namespace UnityEngine.Splines
{
    public enum TangentMode { Linear }

    public struct BezierCurve
    {
        public float3 P0, P3;
    }

    public class Spline
    {
        readonly float3[] knots;

        public Spline(float3[] knots, TangentMode tangentMode, bool closed) { this.knots = knots; }

        public int Count => knots.Length;

        public BezierCurve GetCurve(int index) => new BezierCurve { P0 = knots[index], P3 = knots[index + 1] };

        public float GetCurveLength(int index) => Vector3.Distance(knots[index], knots[index + 1]);

        public float GetLength()
        {
            float length = 0;
            for (int i = 0; i + 1 < knots.Length; i++) { length += GetCurveLength(i); }
            return length;
        }
    }

    public static class SplineUtility
    {
        /// <summary>
        /// Turns t over the whole spline's length into the index of its curve and t along that curve.
        /// </summary>
        public static int SplineToCurveT(Spline spline, float splineT, out float curveT)
        {
            float distance = splineT * spline.GetLength();
            int last = spline.Count - 2;
            for (int i = 0; ; i++)
            {
                float curveLength = spline.GetCurveLength(i);
                if (distance <= curveLength || i == last)
                {
                    curveT = curveLength > 0 ? System.Math.Clamp(distance / curveLength, 0, 1) : 0;
                    return i;
                }
                distance -= curveLength;
            }
        }
    }

    public static class CurveUtility
    {
        public static float3 EvaluatePosition(BezierCurve curve, float t)
        {
            Vector3 start = curve.P0, end = curve.P3;
            return start + (end - start) * t;
        }
    }
}

/*
 * Stands in for DOTween's path plugin types (DG.Tweening.Plugins.Core.PathCore.Path,
 * DG.Tweening.Plugins.Options.PathOptions): a path from the start point through the waypoints,
 * straight or Catmull-Rom, travelled at constant speed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path
    {
        private readonly List<Vector3> m_Points = new List<Vector3>();
        private readonly List<float> m_Lengths = new List<float>();

        // A curved path is cut into `resolution` straight pieces between each two waypoints.
        internal Path(Vector3 start, Vector3[] waypoints, PathType pathType, int resolution)
        {
            var wp = new List<Vector3> { start };
            wp.AddRange(waypoints);
            m_Points.Add(start);
            for (int i = 1; i < wp.Count; i++)
            {
                if (pathType == PathType.Linear)
                {
                    m_Points.Add(wp[i]);
                    continue;
                }
                var p0 = wp[i > 1 ? i - 2 : 0];
                var p3 = wp[i < wp.Count - 1 ? i + 1 : i];
                for (int s = 1; s <= resolution; s++)
                {
                    m_Points.Add(CatmullRom(p0, wp[i - 1], wp[i], p3, (float)s / resolution));
                }
            }
            m_Lengths.Add(0);
            for (int i = 1; i < m_Points.Count; i++)
            {
                m_Lengths.Add(m_Lengths[i - 1] + Vector3.Distance(m_Points[i - 1], m_Points[i]));
            }
        }

        // The point at a share r (0 to 1) of the path's length.
        internal Vector3 GetPoint(float r)
        {
            var length = r * m_Lengths[m_Lengths.Count - 1];
            for (int i = 1; i < m_Points.Count; i++)
            {
                if (length <= m_Lengths[i])
                {
                    var piece = m_Lengths[i] - m_Lengths[i - 1];
                    return Vector3.Lerp(m_Points[i - 1], m_Points[i], piece > 0 ? (length - m_Lengths[i - 1]) / piece : 1);
                }
            }
            return m_Points[m_Points.Count - 1];
        }

        private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            return 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (t * t) + (3 * p1 - p0 - 3 * p2 + p3) * (t * t * t));
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct PathOptions
    {
        // The share of the path ahead that a tween set to look ahead faces.
        internal float lookAhead;
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LiDarHelper.BinObj.DwMask;

namespace LiDarHelper.BinObj.Base
{
    /// <summary>Geometry rules of the area shapes, free of any drawing surface.</summary>
    public static class DwHelper
    {
        /// <summary>Pick radius in pixels.</summary>
        private const float PickRadius = 10;

        /// <summary>Index of the point nearest (x, y), or -1 when none lies within 10 pixels.</summary>
        public static int GetNearestPoint(List<PointF> points, float x, float y)
        {
            var index = -1;
            var min = PickRadius * PickRadius;
            for (var i = 0; i < points.Count; i++)
            {
                var d = (points[i].X - x) * (points[i].X - x) + (points[i].Y - y) * (points[i].Y - y);
                if (d > min) continue;
                min = d;
                index = i;
            }

            return index;
        }

        /// <summary>
        /// Resamples the closed polygon to count points spaced evenly along its outline, starting at
        /// its first point and numbered 0..count-1. A polygon of fewer than two points stays as it is.
        /// </summary>
        public static void RebufferDwOutline(ref List<DwPoint> polygon, int count)
        {
            if (polygon.Count < 2 || count < 1) return;
            var ring = polygon.Append(polygon[0]).ToList();
            var lengths = ring.Zip(ring.Skip(1), (a, b) => Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y))).ToList();
            var step = lengths.Sum() / count;
            var result = new List<DwPoint>();
            int seg = 0;
            double start = 0;
            for (var i = 0; i < count; i++)
            {
                var at = i * step;
                while (seg < lengths.Count - 1 && start + lengths[seg] < at) start += lengths[seg++];
                var t = lengths[seg] > 0 ? (float)((at - start) / lengths[seg]) : 0;
                var a = ring[seg];
                var b = ring[seg + 1];
                result.Add(new DwPoint((short)i, a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t));
            }

            polygon = result;
        }
    }
}

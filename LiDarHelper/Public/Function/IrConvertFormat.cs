using System;
using System.Drawing;
using System.Text.Json;

namespace LiDarHelper.Public.Function
{
    public static class IrConvertFormat
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            IncludeFields = true
        };

        /// <summary>Object of type T from UTF-8 JSON (names matched without regard to case).</summary>
        public static T Read<T>(byte[] utf8Json)
        {
            return JsonSerializer.Deserialize<T>(utf8Json, Options);
        }

        /// <summary>Distance of (x, y) from the origin.</summary>
        public static double PointToR(double x, double y)
        {
            return Math.Sqrt(x * x + y * y);
        }

        /// <summary>Point at distance r and angle (degrees from the X axis).</summary>
        public static PointF PointToPolar(this double r, double angle)
        {
            var rad = angle * Math.PI / 180;
            return new PointF((float)(r * Math.Cos(rad)), (float)(r * Math.Sin(rad)));
        }
    }
}

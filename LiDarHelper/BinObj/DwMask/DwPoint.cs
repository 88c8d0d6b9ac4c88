using System;

namespace LiDarHelper.BinObj.DwMask
{
    /// <summary>
    /// One point of a mask, in metres. X/Y and R/Angle are two views of the same point: setting
    /// one pair moves the other. Angle is in degrees from the X axis (0..360); Angle2 is the angle
    /// the pages show, 90 degrees further on.
    /// </summary>
    public class DwPoint
    {
        public DwPoint()
        {
        }

        public DwPoint(short index, float x, float y)
        {
            Index = index;
            X = x;
            Y = y;
        }

        public DwPoint(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>Number of the point within its mask.</summary>
        public short Index { get; set; }

        public float X { get; set; }

        public float Y { get; set; }

        public float Z { get; set; }

        /// <summary>Distance from the scanner; setting it keeps the angle.</summary>
        public float R
        {
            get => (float)Math.Sqrt(X * X + Y * Y);
            set => SetPolar(value, Angle);
        }

        /// <summary>Angle from the X axis in degrees (0..360); setting it keeps the distance.</summary>
        public float Angle
        {
            get => (float)((Math.Atan2(Y, X) * 180 / Math.PI + 360) % 360);
            set => SetPolar(R, value);
        }

        /// <summary>Angle as shown: Angle + 90, within 0..360.</summary>
        public float Angle2 => (Angle + 90) % 360;

        // Hit counters SafetyLib copies from point to point.
        public ushort UCountHit { get; set; }
        public ushort UCountBack { get; set; }
        public ushort UCountWarning { get; set; }
        public float UDis { get; set; }
        public byte UDType { get; set; }
        public bool IsEmpty { get; set; }
        public bool IsEmptyDelay { get; set; }

        internal DwPoint Copy()
        {
            return (DwPoint)MemberwiseClone();
        }

        private void SetPolar(float r, float angle)
        {
            var rad = angle * Math.PI / 180;
            X = (float)(r * Math.Cos(rad));
            Y = (float)(r * Math.Sin(rad));
        }
    }
}

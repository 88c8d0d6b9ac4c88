using System.Collections.Generic;

namespace LiDarHelper.LiDarObject.LPoint
{
    /// <summary>One frame of the point-cloud stream.</summary>
    public class CloudFrame
    {
        /// <summary>The clouds of the frame; PclView draws the first.</summary>
        public List<CloudPoint[]> PointClouds { get; set; } = new List<CloudPoint[]>();
    }

    /// <summary>One measured point: X, Y and R in metres, Angle in degrees.</summary>
    public struct CloudPoint
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float R { get; set; }
        public float Angle { get; set; }
    }
}

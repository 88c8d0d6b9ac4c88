using System.Runtime.CompilerServices;
using LiDarHelper.BinObj.DwMask;
using ScottPlot;

namespace SafetyLib.Dalvelor
{
    /// <summary>
    /// The project's own members on the plotting library's types (ScottPlot has them in neither
    /// generation) and on mask points.
    /// </summary>
    public static class DwExtend
    {
        private static readonly ConditionalWeakTable<Plot, MaskPanel> panels = new ConditionalWeakTable<Plot, MaskPanel>();

        extension(Plot plot)
        {
            /// <summary>Pixel of the axis position (x, y).</summary>
            public Pixel GetPixel(double x, double y) => plot.GetPixel(new Coordinates(x, y));

            /// <summary>The mask panel of this plot, shown at its lower right.</summary>
            public MaskPanel RightBottomMask => panels.GetValue(plot, _ => new MaskPanel());
        }

        extension(PixelRect rect)
        {
            public Pixel GetCenterPixel() => new Pixel((rect.Left + rect.Right) / 2, (rect.Top + rect.Bottom) / 2);
        }

        /// <summary>A copy of the point with its three axes.</summary>
        public static DwPoint ToDwPoint3D(this DwPoint point) => new DwPoint(point.X, point.Y, point.Z);
    }

    /// <summary>Colours of the state and field masks, and the states the mask panel shows.</summary>
    public class DW3DMask
    {
        public enum DwMaskState
        {
            State,
            Field
        }

        public ScottPlot.Color ColorOfState { get; } = new ScottPlot.Color(239, 83, 80, 120);
        public ScottPlot.Color ColorOfField { get; } = new ScottPlot.Color(255, 213, 79, 120);
    }

    /// <summary>
    /// The mask panel: which mask it shows, and the offset of the field mask's centre from the
    /// centre of the data area, in pixels.
    /// </summary>
    public class MaskPanel
    {
        public DW3DMask.DwMaskState MaskState { get; set; }
        public float FieldMaskCenterX { get; set; }
        public float FieldMaskCenterZ { get; set; }
        public DW3DMask DW3DMask { get; } = new DW3DMask();
    }

    /// <summary>One point of a mask circle: its axis position and its pixel.</summary>
    public class Direction
    {
        private readonly Pixel pixel;

        public Direction(DwPoint point, Pixel pixel)
        {
            DwPoint = point;
            this.pixel = pixel;
        }

        public DwPoint DwPoint { get; }

        public Pixel GetPoint() => pixel;
    }

    /// <summary>A sector mask on the plot: its outline, speed and brightness vectors, in pixels.</summary>
    public class MaskSector : ScottPlot.Plottables.Polygon
    {
        public System.Collections.Generic.List<Pixel> Vertices { get; set; } = new System.Collections.Generic.List<Pixel>();
        public System.Collections.Generic.List<Pixel> SpeedVectors { get; set; } = new System.Collections.Generic.List<Pixel>();
        public System.Collections.Generic.List<Pixel> BrightVectors { get; set; } = new System.Collections.Generic.List<Pixel>();
    }
}

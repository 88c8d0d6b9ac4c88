// Stand-in for the plotting library ScottPlot: its value types and enums as the code calls them
// (ScottPlot 5 Coordinates, Pixel, PixelRect, Color, FillStyle; ScottPlot 4 PixelPadding,
// EqualScaleMode, MarkerShape, and LineStyle, which also carries ScottPlot 5's Width).

namespace ScottPlot
{
    /// <summary>A position in axis units.</summary>
    public struct Coordinates
    {
        public Coordinates(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    /// <summary>A position in pixels from the top left of the figure.</summary>
    public struct Pixel
    {
        public Pixel(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }
        public float Y { get; set; }
    }

    public struct PixelSize
    {
        public PixelSize(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; }
        public float Height { get; }
    }

    public struct PixelRect
    {
        public PixelRect(float left, float right, float bottom, float top)
        {
            Left = left;
            Right = right;
            Bottom = bottom;
            Top = top;
        }

        public float Left { get; }
        public float Right { get; }
        public float Bottom { get; }
        public float Top { get; }
        public float Width => Right - Left;
        public float Height => Bottom - Top;
        public PixelSize Size => new PixelSize(Width, Height);
    }

    /// <summary>Space between the figure's edges and the data area, in pixels.</summary>
    public struct PixelPadding
    {
        public PixelPadding(float left, float right, float bottom, float top)
        {
            Left = left;
            Right = right;
            Bottom = bottom;
            Top = top;
        }

        public float Left { get; }
        public float Right { get; }
        public float Bottom { get; }
        public float Top { get; }
    }

    public struct Color
    {
        public Color(byte red, byte green, byte blue, byte alpha = 255)
        {
            R = red;
            G = green;
            B = blue;
            A = alpha;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }
    }

    public class FillStyle
    {
        public Color Color { get; set; }
    }

    public class LineStyle
    {
        public static LineStyle Solid => new LineStyle();

        public float Width { get; set; } = 1;
    }

    public enum EqualScaleMode
    {
        PreserveLargest
    }

    public enum MarkerShape
    {
        filledCircle
    }
}

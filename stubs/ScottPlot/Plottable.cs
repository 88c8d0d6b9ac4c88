// Stand-in for the plotting library ScottPlot: the plottables the code builds (ScottPlot 4's
// ScottPlot.Plottable and ScottPlot 5's ScottPlot.Plottables). Each keeps the data it is given.

namespace ScottPlot.Plottable
{
    public class ScatterPlot
    {
        public enum NanBehavior
        {
            Ignore
        }

        internal ScatterPlot(double[] xs, double[] ys) => Update(xs, ys);

        internal double[] Xs { get; private set; }
        internal double[] Ys { get; private set; }

        public NanBehavior OnNaN { get; set; }

        public void Update(double[] xs, double[] ys)
        {
            Xs = xs;
            Ys = ys;
        }
    }

    public class Ellipse
    {
        internal Ellipse(double x, double y, double radius)
        {
            X = x;
            Y = y;
            RadiusX = RadiusY = radius;
        }

        internal double X { get; }
        internal double Y { get; }
        public double RadiusX { get; set; }
        public double RadiusY { get; set; }
        public System.Drawing.Color Color { get; set; }
    }

    public class Polygon
    {
        internal Polygon(double[] xs, double[] ys)
        {
            Xs = xs;
            Ys = ys;
        }

        internal double[] Xs { get; }
        internal double[] Ys { get; }
    }
}

namespace ScottPlot.Plottables
{
    /// <summary>ScottPlot 5's filled polygon: its fill and line style.</summary>
    public class Polygon
    {
        public FillStyle FillStyle { get; } = new FillStyle();
        public LineStyle LineStyle { get; } = new LineStyle();
    }
}

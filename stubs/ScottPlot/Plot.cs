// Stand-in for the plotting library ScottPlot: the Plot members that PclView and the area shapes
// call, from both ScottPlot 4 (Add*, Axis*, GetPixelX, GetCoordinateX) and ScottPlot 5
// (GetCoordinates, GetPixel, RenderManager.LastRender). Pixels and coordinates are converted from
// the axis limits and the data area; plottables keep their data; nothing is painted, so colours,
// styles and tick formats are taken and dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using ScottPlot.Plottable;

namespace ScottPlot
{
    public class Plot
    {
        private readonly List<object> plottables = new List<object>();
        private PixelPadding padding = new PixelPadding(0, 0, 0, 0);
        private bool scaleLock;

        private float width, height;

        public Axis XAxis { get; } = new Axis();
        public Axis YAxis { get; } = new Axis();
        public RenderManager RenderManager { get; } = new RenderManager();

        public void Style(System.Drawing.Color figureBackground, System.Drawing.Color dataBackground, System.Drawing.Color grid)
        {
        }

        public void Clear() => plottables.Clear();

        public void Clear(Type plottableType) => plottables.RemoveAll(p => p.GetType() == plottableType);

        public void AddHorizontalLine(double y, System.Drawing.Color color)
        {
        }

        public void AddVerticalLine(double x)
        {
        }

        /// <summary>Locks one scale for both axes; the larger span of the limits is kept.</summary>
        public void AxisScaleLock(bool enable, EqualScaleMode mode) => scaleLock = enable;

        public void ManualDataArea(PixelPadding padding) => this.padding = padding;

        public void SetAxisLimits(double? xMin = null, double? xMax = null, double? yMin = null, double? yMax = null)
        {
            XAxis.Set(xMin, xMax);
            YAxis.Set(yMin, yMax);
        }

        public ScatterPlot AddScatterPoints(double[] xs, double[] ys, System.Drawing.Color? color, float markerSize, MarkerShape markerShape)
            => Add(new ScatterPlot(xs, ys));

        public ScatterPlot AddScatterLines(double[] xs, double[] ys, System.Drawing.Color? color, float lineWidth, LineStyle lineStyle)
            => Add(new ScatterPlot(xs, ys));

        public ScatterPlot AddScatter(double[] xs, double[] ys) => Add(new ScatterPlot(xs, ys));

        public Ellipse AddCircle(double x, double y, double radius, System.Drawing.Color? color)
            => Add(new Ellipse(x, y, radius));

        public Polygon AddPolygon(double[] xs, double[] ys, System.Drawing.Color? fillColor = null)
            => Add(new Polygon(xs, ys));

        private T Add<T>(T plottable)
        {
            plottables.Add(plottable);
            return plottable;
        }

        /// <summary>Fits the limits to the data of every plottable, with 5 % margin across and 10 % up and down.</summary>
        public void AxisAuto()
        {
            var xs = new List<double>();
            var ys = new List<double>();
            foreach (var p in plottables)
            {
                switch (p)
                {
                    case ScatterPlot s:
                        xs.AddRange(s.Xs);
                        ys.AddRange(s.Ys);
                        break;
                    case Polygon g:
                        xs.AddRange(g.Xs);
                        ys.AddRange(g.Ys);
                        break;
                    case Ellipse e:
                        xs.AddRange(new[] { e.X - e.RadiusX, e.X + e.RadiusX });
                        ys.AddRange(new[] { e.Y - e.RadiusY, e.Y + e.RadiusY });
                        break;
                }
            }

            xs.RemoveAll(double.IsNaN);
            ys.RemoveAll(double.IsNaN);
            if (xs.Count == 0 || ys.Count == 0)
                return;
            double xPad = Math.Max(xs.Max() - xs.Min(), 1e-3) * 0.05, yPad = Math.Max(ys.Max() - ys.Min(), 1e-3) * 0.1;
            SetAxisLimits(xs.Min() - xPad, xs.Max() + xPad, ys.Min() - yPad, ys.Max() + yPad);
        }

        /// <summary>
        /// The data area in pixels and the shown limits: with the scale locked both axes take the
        /// larger units per pixel, centred on their limits.
        /// </summary>
        private PixelRect Frame(out double xMin, out double yMax, out double xPerPx, out double yPerPx)
        {
            var rect = new PixelRect(padding.Left, width - padding.Right, height - padding.Bottom, padding.Top);
            xPerPx = (XAxis.Max - XAxis.Min) / Math.Max(rect.Width, 1);
            yPerPx = (YAxis.Max - YAxis.Min) / Math.Max(rect.Height, 1);
            xMin = XAxis.Min;
            yMax = YAxis.Max;
            if (scaleLock)
            {
                xPerPx = yPerPx = Math.Max(xPerPx, yPerPx);
                xMin = (XAxis.Min + XAxis.Max - xPerPx * rect.Width) / 2;
                yMax = (YAxis.Min + YAxis.Max + yPerPx * rect.Height) / 2;
            }

            return rect;
        }

        public float GetPixelX(double x)
        {
            var rect = Frame(out var xMin, out _, out var xPerPx, out _);
            return (float)(rect.Left + (x - xMin) / xPerPx);
        }

        public float GetPixelY(double y)
        {
            var rect = Frame(out _, out var yMax, out _, out var yPerPx);
            return (float)(rect.Top + (yMax - y) / yPerPx);
        }

        public double GetCoordinateX(float x)
        {
            var rect = Frame(out var xMin, out _, out var xPerPx, out _);
            return xMin + (x - rect.Left) * xPerPx;
        }

        public double GetCoordinateY(float y)
        {
            var rect = Frame(out _, out var yMax, out _, out var yPerPx);
            return yMax - (y - rect.Top) * yPerPx;
        }

        public Coordinates GetCoordinates(float x, float y) => new Coordinates(GetCoordinateX(x), GetCoordinateY(y));

        public Pixel GetPixel(Coordinates c) => new Pixel(GetPixelX(c.X), GetPixelY(c.Y));

        /// <summary>Sets the figure size in pixels and lays the figure out at it.</summary>
        public void Resize(float width, float height)
        {
            this.width = width;
            this.height = height;
            Render();
        }

        /// <summary>Lays the figure out at its current size; LastRender then tells the figure and data areas.</summary>
        public void Render()
        {
            RenderManager.LastRender = new RenderDetails(new PixelRect(0, width, height, 0), Frame(out _, out _, out _, out _));
        }
    }

    /// <summary>One axis: its limits, the boundary they must stay in and the smallest and largest span.</summary>
    public class Axis
    {
        internal double Min = -10, Max = 10;
        private double boundMin = double.NegativeInfinity, boundMax = double.PositiveInfinity;
        private double spanMin, spanMax = double.PositiveInfinity;

        public void TickLabelFormat(Func<double, string> format)
        {
        }

        public void SetBoundary(double min, double max)
        {
            boundMin = min;
            boundMax = max;
            Set(Min, Max);
        }

        public void SetZoomInLimit(double minimumSpan) => spanMin = minimumSpan;

        public void SetZoomOutLimit(double maximumSpan) => spanMax = maximumSpan;

        /// <summary>Size of the axis panel in pixels; it only matters for painting.</summary>
        public void SetSizeLimit(float? min = null, float? max = null)
        {
        }

        internal void Set(double? min, double? max)
        {
            double lo = min ?? Min, hi = max ?? Max;
            var center = (lo + hi) / 2;
            var span = Math.Min(Math.Max(hi - lo, spanMin), Math.Min(spanMax, boundMax - boundMin));
            lo = center - span / 2;
            lo = Math.Min(Math.Max(lo, boundMin), boundMax - span);
            Min = lo;
            Max = lo + span;
        }
    }

    public class RenderManager
    {
        public RenderDetails LastRender { get; internal set; } = new RenderDetails(default, default);
    }

    public class RenderDetails
    {
        public RenderDetails(PixelRect figureRect, PixelRect dataRect)
        {
            FigureRect = figureRect;
            DataRect = dataRect;
        }

        public PixelRect FigureRect { get; }
        public PixelRect DataRect { get; }
    }
}

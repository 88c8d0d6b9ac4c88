// Stand-in for the plotting library ScottPlot's WPF control (ScottPlot 4's ScottPlot.WpfPlot): it
// hosts a Plot sized to the control and takes the mouse over its whole area; it paints nothing.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ScottPlot
{
    public class WpfPlot : Control
    {
        public Plot Plot { get; } = new Plot();
        public Configuration Configuration { get; } = new Configuration();

        /// <summary>Sizes the plot to the control and lays it out.</summary>
        public void Render(bool lowQuality = false) => Plot.Resize((float)ActualWidth, (float)ActualHeight);

        public void Refresh() => Render();

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            Render();
        }

        /// <summary>A transparent fill, so the mouse is caught over the whole control.</summary>
        protected override void OnRender(DrawingContext drawingContext)
            => drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
    }

    /// <summary>Mouse and display options of the control.</summary>
    public class Configuration
    {
        public bool MiddleClickAutoAxis { get; set; }
        public bool DoubleClickBenchmark { get; set; }

        /// <summary>Reads the screen scaling; the stand-in works in device-independent pixels, so there is nothing to measure.</summary>
        public void DpiMeasure()
        {
        }
    }
}

using LiDarHelper.BinObj.Base;
using ScottPlot;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SafetyLib.Dalvelor
{
    /// <summary>
    /// 多邊型(transport to AreMask Polygon)
    /// </summary>
    public class DwPolyFix : DwBase
    {
        public DwPolyFix(Plot plot) : base(plot) { }

        public DwPolyFix(Plot plot, AreaObj area) : base(plot, area) { }

        /// <summary>
        /// Add new point event
        /// </summary>
        /// <param name="point"></param>
        public virtual void AddPoint(System.Windows.Point point)
        {
            // The new point is appended after the last corner, so it closes the shape next to the
            // first one.
            Area.Mask.Mask.Add(new LiDarHelper.BinObj.DwMask.DwPoint()
            {
                X = (float)point.X,
                Y = (float)point.Y,
            });

        }

        /// <summary>
        /// Polygon OnMouseMove, 偵測滑鼠游標移動事件
        /// 
        /// </summary>
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            System.Windows.Point location = e.GetPosition(sender as IInputElement);
            System.Windows.Point mouseCoordinates = GetCoordinatesOfMousePixel(location.X, location.Y);

            // handle nearest point
            var pointsF = this.Area.Mask.Mask.Select(p => plot.GetPixel(new PointF(p.X, p.Y))).ToList();

            // This compares mouse pixels with corner pixels, so the pick distance stays fixed at
            // any zoom.
            var index = DwHelper.GetNearestPoint(pointsF, (float) location.X, (float) location.Y);
            // A miss keeps the previous selection, so a drag can go on after the cursor leaves the
            // corner.
            if (index != -1)
                selectedPointIndex = index;
        }

    }
}

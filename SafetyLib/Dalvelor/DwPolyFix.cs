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
            // first one; the mouse pixel becomes plot units and the point takes the next number.
            Area.Mask.Masks.Add(new LiDarHelper.BinObj.DwMask.DwPoint()
            {
                Index = (short)Area.Mask.Masks.Count,
                X = GetCoordinate(point).X,
                Y = GetCoordinate(point).Y,
            });

        }

        /// <summary>
        /// Polygon OnMouseMove, 偵測滑鼠游標移動事件
        /// 
        /// </summary>
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            System.Windows.Point location = e.GetPosition(sender as IInputElement);

            // handle nearest point
            var pointsF = this.Area.Mask.Masks.Select(p => GetPixel(p)).ToList();

            // This compares mouse pixels with corner pixels, so the pick distance stays fixed at
            // any zoom.
            var index = DwHelper.GetNearestPoint(pointsF, (float) location.X, (float) location.Y);
            // A miss keeps the previous selection, so a drag can go on after the cursor leaves the
            // corner.
            if (index != -1)
                MoveIndex = index;
        }

    }
}

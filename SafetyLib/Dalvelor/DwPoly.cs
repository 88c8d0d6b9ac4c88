using LiDarHelper.BinObj.Base;
using ScottPlot;
using System.Windows;
using System.Windows.Input;
using System.Drawing;
using System.Linq;
using System;

namespace SafetyLib.Dalvelor
{
    /// <summary>
    /// 多邊型(transport to AreMask Polygon)
    /// </summary>
    public class DwPoly : DwPolyFix
    {
        private bool isDragging;

        public DwPoly(Plot plot, AreaObj area)
            : base(plot, area)
        {

        }

        /// <summary>
        /// DwPoly mouse down, 左鍵移動
        /// </summary>
        public override void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Right-button presses are not passed to the base class, so right-dragging never picks
            // up a single corner.
            // Right click is used to move "Entire Object" (Not single point).
            if (e.RightButton != MouseButtonState.Pressed)
            {
                base.OnMouseDown(sender, e); // call parent class
            }



        }

        /// <summary>
        /// Dw poly move
        /// </summary>
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            // The cursor pixel is converted to plot coordinates because the mask stores plot
            // units.
            System.Windows.Point location = e.GetPosition(sender as IInputElement);
            var mouseCoordinates = GetCoordinate(location);

            // handle point movement (activate when near point)
            if (MoveIndex >= 0)
                MovePoint(mouseCoordinates.X, mouseCoordinates.Y);
        }

        /// <summary>
        /// move point event
        /// </summary>
        protected virtual void MovePoint(float x, float y)
        {
            // Replaces the stored corner outright, so any other fields of the old point but its
            // number are lost.
            this.Area.Mask.Masks[MoveIndex] = new LiDarHelper.BinObj.DwMask.DwPoint() { Index = Area.Mask.Masks[MoveIndex].Index, X = x, Y = y };
        }
    }
}

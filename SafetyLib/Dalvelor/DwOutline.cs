using LiDarHelper.BinObj.Base;
using ScottPlot;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows;
using System;

namespace SafetyLib.Dalvelor
{
    /// <summary>
    /// 單一DW輪廓
    /// </summary>
    public class DwOutline : DwBase
    {
        public DwOutline(Plot plot, AreaObj area)
           : base(plot, area)
        {
            // A zone drawn while hidden (before it is placed on the view) is drawn when it shows.
            IsVisibleChanged += (s, e) => Draw();
        }

        /// <summary>
        /// draw DW
        /// </summary>
        public override void Draw()
        {
            // Nothing is drawn while the zone is hidden, not even its name, nor for an outline of
            // fewer than two points.
            if (IsVisible == false || Area.Mask.Masks.Count < 2) return;

            //end point needs to be connected with 1st point
            var polygon = Area.Mask.Masks.ToList();
            // Works on a copy of the mask list, so the resampling to 512 never changes the stored
            // zone.
            DwHelper.RebufferDwOutline(ref polygon, 512);
             // The first point is appended again so DrawLines closes the outline; three corners
             // give four pixel points.
             var pointsF = polygon.Select(p => LToSPoint(p)).Concat(polygon.Take(1).Select(p => LToSPoint(p))).ToList();

            //get graphic
            UpdateGraphicToFit( pointsF);
            // The outline colour depends on the area's source, so zones can look different while
            // being edited.
            System.Drawing.Color outlineColor = GetDwColorForEdit(Area.Color.PointColors.OutlineColor, Area.Source);
            using (Pen penOutline = new Pen(outlineColor, 1.5f) { DashStyle = DashStyle.Dot })
            { graphic.DrawLines(penOutline, pointsF.ToArray()); }

            //display name
            if (Area.Property.ShowName)
            {
                // The name sits at the second pixel point, so the outline needs at least two
                // corners.
                using (SolidBrush brush = new SolidBrush(Area.Color.PointColors.Text))
                using (Font font = new Font("Arial", 9))
                    graphic.DrawString(Area.Name, font, brush, pointsF[1]);
            }
        }

        /// <summary>
        /// Convert Point 
        /// </summary>
        private PointF LToSPoint(LiDarHelper.BinObj.DwMask.DwPoint e)
        {
            // Converts plot coordinates to pixels and truncates them to whole pixels.
            var sPoint = GetPixel(e);
            return new PointF((int)sPoint.X, (int)sPoint.Y);
        }

    }
}

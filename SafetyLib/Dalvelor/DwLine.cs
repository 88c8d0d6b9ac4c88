using System.Drawing;
using System.Linq;
using LiDarHelper.BinObj.Base;
using ScottPlot;

namespace SafetyLib.Dalvelor
{
    /// <summary>
    /// Straight line (DmLine): its points joined in order, not closed. Points are added by a
    /// double-click and dragged as on a polygon.
    /// </summary>
    public class DwLine : DwPoly
    {
        public DwLine(Plot plot, AreaObj area) : base(plot, area) { }

        /// <summary>
        /// Draws the points as an open line, laid wide in FillBrush while ShowMask.
        /// </summary>
        public override void Draw()
        {
            var pixels = Area.Mask.Masks.Select(p => GetPixel(p)).ToList();
            UpdateGraphicToFit(pixels);
            if (pixels.Count < 2) return;
            if (ShowMask)
                using (var pen = new Pen(FillBrush, 6))
                    graphic.DrawLines(pen, pixels.ToArray());
            graphic.DrawLines(BorderPen, pixels.ToArray());
            DrawMoveIndex(pixels);
        }
    }

    /// <summary>
    /// Free-hand line (DmLineFree): drawn and edited as a line.
    /// </summary>
    public class DwLineFree : DwLine
    {
        public DwLineFree(Plot plot, AreaObj area) : base(plot, area) { }
    }
}

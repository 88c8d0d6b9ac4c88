using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows;
using System.Windows.Media.Imaging;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.DwMask;
using LiDarHelper.BinObj.DwScott;

namespace SafetyLib.Dalvelor
{
    /// <summary>The drawing surface and the editing state the shapes share.</summary>
    public partial class DwBase
    {
        /// <summary>Edge or corner pick distance on a rectangle, in pixels.</summary>
        private const float EdgeNear = 5;

        /// <summary>GDI+ view of the bitmap this image shows.</summary>
        protected Graphics graphic;
        private Bitmap surface;
        private bool diagNotFixed;

        /// <summary>Edge points of a rectangle, indexed by <see cref="REgionIndex"/>; X across, Y up.</summary>
        protected List<DwPoint> list = new List<DwPoint>();

        /// <summary>Edge points a drag proposes, in step with <see cref="list"/>.</summary>
        protected DwPoint[] PointMove = new DwPoint[4];

        /// <summary>A press is being dragged.</summary>
        protected bool IsMouseDown { get; set; }

        protected PlotFormData m_imageHelper => PlotFormData.Instance();

        /// <summary>
        /// Hits from the live scanner are being analysed and shown; the shape is then read-only.
        /// </summary>
        protected bool IsRealtimeAnalyzing() => showHit || showLiDarHit;

        /// <summary>Shows the rectangle as being edited (dashed outline) or as fixed.</summary>
        protected void PlotDiagNotFixed(bool notFixed) => diagNotFixed = notFixed;

        /// <summary>
        /// Makes the bitmap this image shows as large as the plot (one pixel before the plot has a
        /// size) and clears it; graphic then draws on it. The bitmap spans the whole plot, so the
        /// points fit wherever the plot shows them. The drawing that follows lands in the back
        /// buffer before WPF copies it out at the end of this UI-thread pass.
        /// </summary>
        protected void UpdateGraphicToFit(List<PointF> pixels)
        {
            var size = DwPlot.RenderManager.LastRender.FigureRect.Size;
            int width = Math.Max(1, (int)size.Width), height = Math.Max(1, (int)size.Height);
            if (WBitmap == null || WBitmap.PixelWidth != width || WBitmap.PixelHeight != height)
            {
                graphic?.Dispose();
                surface?.Dispose();
                Source = WBitmap = new WriteableBitmap(width, height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32, null);
                Stretch = System.Windows.Media.Stretch.None;
                HorizontalAlignment = HorizontalAlignment.Left;
                VerticalAlignment = VerticalAlignment.Top;
                surface = WriteableBitmapUtils.Surface(WBitmap);
                graphic = Graphics.FromImage(surface);
                graphic.SmoothingMode = SmoothingMode.AntiAlias;
                BorderPen ??= new Pen(System.Drawing.Color.FromArgb(255, (FillBrush as SolidBrush)?.Color ?? System.Drawing.Color.Black), 1.5f);
            }

            BorderPen.DashStyle = diagNotFixed ? DashStyle.Dash : DashStyle.Solid;
            WriteableBitmapUtils.ClearBitmap(WBitmap);
        }

        /// <summary>Rings the picked vertex.</summary>
        protected void DrawMoveIndex(List<PointF> pixels)
        {
            if (MoveIndex >= 0 && MoveIndex < pixels.Count)
                graphic.DrawEllipse(BorderPen, pixels[MoveIndex].X - 5, pixels[MoveIndex].Y - 5, 10, 10);
        }

        /// <summary>
        /// Outline colour by source: an outline taken from the cloud is drawn at half strength
        /// unless it is the area being edited.
        /// </summary>
        protected System.Drawing.Color GetDwColorForEdit(System.Drawing.Color color, AreaSource source)
            => source == AreaSource.Cloud && !ShowMask ? System.Drawing.Color.FromArgb(color.A / 2, color) : color;

        /// <summary>
        /// Where (x, y), in axis units, lies on the rectangle of <see cref="list"/>: an edge or
        /// corner within 5 pixels (<see cref="REgionPosition"/>), 0 inside, NONE outside.
        /// </summary>
        protected int CheckCrossPos(float x, float y)
        {
            if (list.Count < 4) return (int)REgionPosition.NONE;
            var p = GetPixel(new PointF(x, y));
            var tl = GetPixel(new PointF(list[(int)REgionIndex.Left].X, list[(int)REgionIndex.Top].Y));
            var br = GetPixel(new PointF(list[(int)REgionIndex.Right].X, list[(int)REgionIndex.Bottom].Y));
            if (p.X < tl.X - EdgeNear || p.X > br.X + EdgeNear || p.Y < tl.Y - EdgeNear || p.Y > br.Y + EdgeNear)
                return (int)REgionPosition.NONE;
            bool left = Math.Abs(p.X - tl.X) <= EdgeNear, right = Math.Abs(p.X - br.X) <= EdgeNear;
            bool top = Math.Abs(p.Y - tl.Y) <= EdgeNear, bottom = Math.Abs(p.Y - br.Y) <= EdgeNear;
            var pos = left ? (top ? REgionPosition.LeftTop : bottom ? REgionPosition.LeftBottom : REgionPosition.Left)
                : right ? (top ? REgionPosition.RightTop : bottom ? REgionPosition.RightBottom : REgionPosition.Right)
                : top ? REgionPosition.Top : bottom ? REgionPosition.Bottom : 0;
            return (int)pos;
        }
    }
}

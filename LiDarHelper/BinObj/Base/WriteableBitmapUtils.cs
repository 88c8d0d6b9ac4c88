using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Media.Imaging;

namespace LiDarHelper.BinObj.Base
{
    /// <summary>Fills the WPF bitmaps of the area shapes through GDI+, and groups hits.</summary>
    public static class WriteableBitmapUtils
    {
        /// <summary>Hits farther apart than this, in pixels, start a new group.</summary>
        private const float GroupGap = 20;

        /// <summary>Fills the whole bitmap with the brush; nothing happens without a bitmap.</summary>
        public static void SetColor(WriteableBitmap bitmap, Brush brush) => Fill(bitmap, brush);

        /// <summary>Makes the whole bitmap transparent; nothing happens without a bitmap.</summary>
        public static void ClearBitmap(WriteableBitmap bitmap) => Fill(bitmap, null);

        /// <summary>Splits the points into groups of neighbours: a point more than 20 pixels from the one before starts a group.</summary>
        public static List<List<PointF>> ListPoint(List<PointF> points)
        {
            var groups = new List<List<PointF>>();
            for (var i = 0; i < points.Count; i++)
            {
                var p = points[i];
                if (i == 0 || (p.X - points[i - 1].X) * (p.X - points[i - 1].X) + (p.Y - points[i - 1].Y) * (p.Y - points[i - 1].Y) > GroupGap * GroupGap)
                    groups.Add(new List<PointF>());
                groups[groups.Count - 1].Add(p);
            }

            return groups;
        }

        /// <summary>Wraps the bitmap's back buffer in a GDI+ bitmap (premultiplied BGRA, as Pbgra32).</summary>
        public static Bitmap Surface(WriteableBitmap bitmap)
            => new Bitmap(bitmap.PixelWidth, bitmap.PixelHeight, bitmap.BackBufferStride, PixelFormat.Format32bppPArgb, bitmap.BackBuffer);

        private static void Fill(WriteableBitmap bitmap, Brush brush)
        {
            if (bitmap == null) return;
            bitmap.Lock();
            using (var surface = Surface(bitmap))
            using (var graphics = Graphics.FromImage(surface))
            {
                graphics.CompositingMode = CompositingMode.SourceCopy;
                if (brush == null)
                    graphics.Clear(Color.Transparent);
                else
                    graphics.FillRectangle(brush, 0, 0, surface.Width, surface.Height);
            }

            bitmap.AddDirtyRect(new Int32Rect(0, 0, bitmap.PixelWidth, bitmap.PixelHeight));
            bitmap.Unlock();
        }
    }
}

/*
 * Draws an editable polygon area as a WPF image layer over a ScottPlot plot and plots the hit
 * points reported for that area. Vertices live in Area in data coordinates; GetPixel and
 * GetCoordinate convert between them and plot pixels using the plot's current size and axis
 * limits. A left press picks the nearest vertex within 10 pixels, later moves rewrite that vertex
 * in Area.Mask, and release ends the drag. Size changes resize the plot and then redraw. CreateHit
 * gathers hit points across calls into capped lists, plots them as a polygon or a scatter, and
 * returns a count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Color = System.Windows.Media.Color;
using Image = System.Windows.Controls.Image;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.DwMask;
using ColorConverter = System.Windows.Media.ColorConverter;
using PixelFormat = System.Windows.Media.PixelFormat;
using PixelFormats = System.Windows.Media.PixelFormats;
using Point = System.Windows.Point;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using Rectangle = System.Windows.Shapes.Rectangle;
using ScottPlot;

namespace SafetyLib.Dalvelor
{
    public partial class DwBase : Image
    {
        /// <summary>
        /// Draw, the mouse handlers and the hit methods read Area directly, so it must be set
        /// before they run.
        /// </summary>
        public AreaObj Area;
        /// <summary>
        /// Accumulates outline and hit points across CreateHit calls and keeps only the newest
        /// 2000.
        /// </summary>
        public List<System.Drawing.PointF> TestHit     = new List<System.Drawing.PointF>();
        /// <summary>
        /// Accumulates Area.DebugHit across calls. It is trimmed to the newest 20000 before each
        /// append, so it can go above that until the next call.
        /// </summary>
        public List<System.Drawing.PointF> DebugHit    = new List<System.Drawing.PointF>();

        /// <summary>
        /// Alpha 80 of 255 makes the default fill a translucent light grey, so the plot stays
        /// visible under the mask.
        /// </summary>
        public System.Drawing.Brush FillBrush { get; set; } = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(80, 200, 200, 200));

        public bool ShowMask {
            set {
                showMask = value;
                // True paints the whole bitmap with FillBrush and false clears it; either way the
                // plot is rendered again, which is skipped when there is no plot.
                if (value)
                {
                    WriteableBitmapUtils.SetColor(WBitmap, FillBrush);
                }
                else
                {
                    WriteableBitmapUtils.ClearBitmap(WBitmap);
                }
                DwPlot?.Render();
            }
            get { return showMask; }
        }
        public bool Limit
        {
            set
            {
                limit = value;
                // SetLimit runs first, so the axis limits below read the area's bounds as SetLimit
                // leaves them.
                Area?.SetLimit(value);
                DwPlot.SetAxisLimits(xMin: Area.XMin, xMax: Area.XMax, yMin: Area.YMin, yMax: Area.YMax);
                DwPlot.Render();
            }
            get { return limit; }
        }

        protected readonly bool showHit; 
        protected readonly bool showLiDarHit; 
        private bool showMask;

        protected WriteableBitmap WBitmap;
        protected System.Drawing.Pen BorderPen;
        private bool limit;
        protected Point StartP;

        public ScottPlot.Plot DwPlot;

        /// <summary>
        /// This form leaves DwPlot and Area null; both must be set before sizing, drawing or mouse
        /// input.
        /// </summary>
        public DwBase()
        {
        }
        protected DwBase(Plot plot)
        {
            DwPlot = plot;
        }
        protected DwBase(Plot plot, AreaObj area)
        {
            DwPlot = plot;
            Area = area;
        }

        #region Event
        public void DwBase_SizeChanged(Size size)
        {
            // The plot takes the same size, so its pixels and the shape's bitmap agree whichever
            // of the two hears of the size first.
            DwPlot.Resize((float)size.Width, (float)size.Height);
            Draw();
        }
        #endregion

        #region Draw
        /// <summary>
        /// Draws the area's points as a closed outline, filled with FillBrush while ShowMask; the
        /// picked vertex is ringed.
        /// </summary>
        public virtual void Draw()
        {
            // UpdateGraphicToFit runs before the count check, so it also runs for zero or one
            // vertex, where nothing is drawn.
            var pixels = Area.Mask.Masks.Select(p => GetPixel(p)).ToList();
            UpdateGraphicToFit(pixels);
            if (pixels.Count < 2) return;
            // Only three or more vertices are filled; with exactly two, only the border line is
            // drawn.
            if (ShowMask && pixels.Count > 2) graphic.FillPolygon(FillBrush, pixels.ToArray());
            graphic.DrawPolygon(BorderPen, pixels.ToArray());
            DrawMoveIndex(pixels);
        }
        #endregion

        #region Utils
        protected System.Drawing.PointF GetPixel(DwPoint p)
        {
            // The result depends on the plot's current size and axis limits, so it changes after
            // Resize or SetAxisLimits.
            return new System.Drawing.PointF(DwPlot.GetPixelX(p.X), DwPlot.GetPixelY(p.Y));
        }
        protected System.Drawing.PointF GetPixel(System.Drawing.PointF p)
        {
            return new System.Drawing.PointF(DwPlot.GetPixelX(p.X), DwPlot.GetPixelY(p.Y));
        }

        protected System.Drawing.PointF GetCoordinate(Point p)
        {
            return new System.Drawing.PointF((float)DwPlot.GetCoordinateX((float)p.X), (float)DwPlot.GetCoordinateY((float)p.Y));
        }

        protected DwPoint GetPoint(int index)
        {
            // No point list, or an index past it, gives null.
            return Area.Point == null || Area.Point.Count <= index ? null : Area.Point[index];
        }
        protected virtual bool ChangePoint(float x, float y, int index)
        {
            // An index past the count returns false without changing the area; the count itself
            // appends, so InitPoint can lay its corners on an empty list.
            return (Area.Point?.Count < index) ? false : Area.ChangePoint(x, y, index);
        }
        protected bool ChangePoint(DwPoint dwP)
        {
            return ChangePoint(dwP.X, dwP.Y, dwP.Index);
        }
        #endregion

        #region Mouse
        public DwPoint StartDw { get; set; }
        public int MoveIndex { get; set; } = -1;
        /// <summary>During a drag the picked vertex follows the mouse.</summary>
        public virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
            // A move is ignored unless a press picked a vertex inside the mask list. The vertex is
            // changed in place and nothing is redrawn here.
            if (!IsMouseDown || MoveIndex < 0 || MoveIndex >= Area.Mask.Masks.Count) return;
            var c = GetCoordinate(e.GetPosition(sender as IInputElement));
            Area.Mask.Masks[MoveIndex].X = c.X;
            Area.Mask.Masks[MoveIndex].Y = c.Y;
        }

        /// <summary>A left press picks the nearest vertex and starts a drag.</summary>
        public virtual void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left) return;
            // IsMouseDown is set even when nothing is picked; MoveIndex is then -1, so moves do
            // nothing.
            FindMove(e.GetPosition(sender as IInputElement));
            IsMouseDown = true;
        }

        protected DwPoint FindMove(Point pixel)
        {
            DwPoint p = null;
            if (Area?.Mask != null)
            {
                int index = -1;
                double min = double.MaxValue;
                for (int i = 0; i < Area.Mask.Masks.Count; i++)
                {
                    System.Drawing.PointF pF = GetPixel(Area.Mask.Masks[i]);
                    // Squared distances are enough for finding the nearest vertex, so no square
                    // root is taken.
                    double d = Math.Pow(pF.X - pixel.X, 2) + Math.Pow(pF.Y - pixel.Y, 2);
                    if (d < min)
                    {
                        min = d;
                        index = i;
                    }
                }
                // A mask with a single vertex picks nothing and leaves MoveIndex as it was.
                if (index >= 0 && Area.Mask.Masks.Count > 1)
                {
                    System.Drawing.PointF pF1 = GetPixel(Area.Mask.Masks[index]);
                    double dis = Math.Abs(Math.Pow(pF1.X - pixel.X, 2) + Math.Pow(pF1.Y - pixel.Y, 2));
                    // 100 is a squared pixel distance, which is a 10-pixel radius. With the
                    // nearest vertex at (50,50), a click at (56,58) gives 36+64=100 and is picked,
                    // while a click at (57,58) gives 113 and clears MoveIndex.
                    if (dis > 100)
                    {
                        MoveIndex = -1;
                    }
                    else
                    {
                        p = Area.Mask.Masks[index];
                        MoveIndex = index;
                    }
                }
            }

            return p;
        }

        /// <summary>Release ends the drag and fixes the shape again; the picked vertex stays picked.</summary>
        public virtual void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            IsMouseDown = false;
            PlotDiagNotFixed(false);
        }
        #endregion

        public void InitPoint()
        {
            // Fresh lists drop earlier corners and projections. Indices 0 to 3 then append
            // (XMin,YMin), (XMin,YMax), (XMax,YMax), (XMax,YMin), which go round the rectangle
            // edge by edge.
            Area.Point = new List<DwPoint>();
            Area.AxisArea = new List<DwPoint>();
            Area.ScreenArea = new List<DwPoint>();
            ChangePoint(Area.XMin, Area.YMin,0);
            ChangePoint(Area.XMin, Area.YMax, 1);
            ChangePoint(Area.XMax, Area.YMax, 2);
            ChangePoint(Area.XMax, Area.YMin, 3);
            // The bitmap must be locked while cleared, and the full dirty rect makes the whole
            // surface redraw; a shape not yet drawn has no bitmap.
            if (WBitmap == null) return;
            WBitmap.Lock();
            WriteableBitmapUtils.ClearBitmap(WBitmap);
            WBitmap.AddDirtyRect(new Int32Rect(0, 0, WBitmap.PixelWidth, WBitmap.PixelHeight));
            WBitmap.Unlock();
        }

        public void CheckHit()
        {
            // AxisArea is replaced by a copy sorted by X, and counters are then copied by
            // position, so the i-th smallest-X entry takes Point[i]'s values.
            Area.AxisArea = Area.AxisArea.OrderBy(p => p.X).ToList();
            // num is the smaller of the two counts, so counts of 3 and 5 give 3. An empty AxisArea
            // gives 4, but the guard in the loop then copies nothing.
            int num = Area.AxisArea.Count > 0 ? (Area.AxisArea.Count < Area.Point.Count ? Area.AxisArea.Count : Area.Point.Count) : 4;
            for (int i = 0; i < num; i++)
            {
                if (Area.AxisArea.Count > i)
                {
                    Area.AxisArea[i].UCountHit = Area.Point[i].UCountHit;
                    Area.AxisArea[i].UCountBack = Area.Point[i].UCountBack;
                    Area.AxisArea[i].UCountWarning = Area.Point[i].UCountWarning;
                    Area.AxisArea[i].UDis = Area.Point[i].UDis;
                    Area.AxisArea[i].UDType = Area.Point[i].UDType;
                    Area.AxisArea[i].IsEmpty = Area.Point[i].IsEmpty;
                    Area.AxisArea[i].IsEmptyDelay = Area.Point[i].IsEmptyDelay;
                }
            }
        }

        public int CreateHit()
        {
            int num = 0;
            // Without a bitmap the shape has not been drawn, so the method returns 0 and plots
            // nothing.
            if (WBitmap == null)
            {
                return num;
            }

            if (showHit)
            {
                // On first use the ScreenArea outline is seeded in pixels and closed by repeating
                // its first point. An empty ScreenArea throws at en[0], which is caught and leaves
                // TestHit empty, so the next call tries again.
                if (TestHit.Count == 0)
                {
                    try
                    {
                        List<System.Drawing.PointF> en = Area.ScreenArea.Select((DwPoint p) => GetPixel(p)).ToList();
                        en.Add(en[0]);
                        TestHit.AddRange(en);
                    }
                    catch (Exception)
                    {
                    }
                }

                // A hit whose X and Y exactly match a stored point is skipped, so repeated reports
                // do not grow the list.
                TestHit.AddRange(from p in Area.Hits
                                where !TestHit.Any((System.Drawing.PointF m) => m.X == p.X && m.Y == p.Y)
                                select p);
                if (TestHit.Count > 2000)
                {
                    // This keeps the newest 2000 points: with 2150, the first 150 are dropped.
                    TestHit = TestHit.Skip(TestHit.Count - 2000)?.ToList();
                }

                // Only polygon plottables are removed, so each call replaces the polygon, while
                // scatters added below stay on the plot.
                DwPlot?.Clear(typeof(ScottPlot.Plottable.Polygon));
                List<List<System.Drawing.PointF>> list = WriteableBitmapUtils.ListPoint(TestHit);
                List<System.Drawing.PointF> list2 = new List<System.Drawing.PointF>();
                if (list.Count > 0)
                {
                    foreach (List<System.Drawing.PointF> item in list)
                    {
                        if (item.Count > 0)
                        {
                            // Each group is closed by repeating its first point, and all groups go
                            // into one list, so a single polygon traces them one after another.
                            item.Add(item[0]);
                            list2.AddRange(item);
                        }
                    }
                }
                if (list2.Count > 0)
                {
                    DwPlot?.AddPolygon(list2.Select((System.Drawing.PointF m) => (double)m.X).ToArray(), list2.Select((System.Drawing.PointF m) => (double)m.Y).ToArray());
                }
            }

            if (showLiDarHit)
            {
                if (DebugHit.Count > 20000)
                {
                    DebugHit = DebugHit.Skip(DebugHit.Count - 20000).ToList();
                }

                DebugHit.AddRange(Area.DebugHit);
                DwPlot?.AddScatter(DebugHit.Select((System.Drawing.PointF m) => (double)m.X).ToArray(), DebugHit.Select((System.Drawing.PointF m) => (double)m.Y).ToArray());
                // This branch returns the DebugHit count and skips the LHits count below.
                return DebugHit.Count;
            }

            // HitItem is counted while LHits is locked and released right after.
            Area.LHits.Lock();
            num = Area.LHits.HitItem.Count();
            Area.LHits.Unlock();
            return num;
        }
    }
}

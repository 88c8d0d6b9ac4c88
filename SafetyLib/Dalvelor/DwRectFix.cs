/*
 * Keeps a rectangle as four edge midpoints around an area's points and lets the user resize it by
 * dragging an edge or a corner. Draw derives list, PointMove and Mem from the box of the area's
 * points, or from PointMove while a drag lasts. On each pressed move, OnMouseMove resets PointMove
 * from list and moves the held edge or edges to the mouse through SetXPoint and SetZPoint.
 * OnMouseUp commits PointMove to the area. Without a drag, moves only set the cursor for the edge
 * under the mouse. list and PointMove both run top, right, bottom, left.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.DwMask;
using LiDarHelper.BinObj.DwScott;
using ScottPlot;
using ScottPlot.Plottables;

namespace SafetyLib.Dalvelor;

public class DwRectFix : DwBase
{
    public DwRectFix(Plot plot) : base(plot)
    {


    }
    public DwRectFix(Plot plot, AreaObj area) : base(plot, area)
    {
    }

    /// <summary>The rectangle's edges as DwRect hands them to the area.</summary>
    protected ADiag Mem = new ADiag();

    /// <summary>
    /// Takes the edge points from the box of the area's points, then draws the area. An empty
    /// rectangle is laid over the area's limits first, as InitPoint lays its corners. While a drag
    /// lasts, the box is the one it proposes, outlined dashed, so the edge held stays under the
    /// mouse; the release gives it to the area.
    /// </summary>
    public override void Draw()
    {
        if (Area.Mask.Masks.Count == 0)
            Area.UpdateDiagInfo(new ADiag { fLeftX = Area.XMin, fRightX = Area.XMax, fTopZ = Area.YMax, fBottomZ = Area.YMin });
        var masks = Area.Mask.Masks;
        // This is the bounding box of the mask points in data units: l and r are the smallest and
        // largest X, b and t the smallest and largest Y.
        float l = masks.Min(p => p.X), r = masks.Max(p => p.X), b = masks.Min(p => p.Y), t = masks.Max(p => p.Y);
        // PointMove index 3 gives the left X, 1 the right X, 2 the bottom Y and 0 the top Y.
        if (IsMouseDown) (l, r, b, t) = (PointMove[3].X, PointMove[1].X, PointMove[2].Y, PointMove[0].Y);
        // Edge midpoints in order top, right, bottom, left. For example, l=0, r=4, b=1, t=3 give
        // (2,3), (4,2), (2,1) and (0,2).
        list = new List<DwPoint> { new DwPoint((l + r) / 2, t, 0), new DwPoint(r, (t + b) / 2, 0), new DwPoint((l + r) / 2, b, 0), new DwPoint(l, (t + b) / 2, 0) };
        // PointMove restarts as a copy of list, so the two agree until a pressed move changes
        // PointMove.
        PointMove = list.ToArray();
        // Mem gets the same midpoints: both horizontal edges share the centre X and both vertical
        // edges the centre Y.
        Mem.fTopX = Mem.fBottomX = (l + r) / 2;
        Mem.fRightZ = Mem.fLeftZ = (t + b) / 2;
        (Mem.fTopZ, Mem.fRightX, Mem.fBottomZ, Mem.fLeftX) = (t, r, b, l);
        // Outside a drag only the base draw runs, and nothing more is drawn here.
        if (!IsMouseDown)
        {
            base.Draw();
            return;
        }
        // The corners go left-bottom, left-top, right-top, right-bottom, so the polygon traces the
        // box without crossing itself; each is turned into pixels first.
        var box = new[] { new PointF(l, b), new PointF(l, t), new PointF(r, t), new PointF(r, b) }.Select(p => GetPixel(p)).ToList();
        // The drawing surface is fitted to the corner pixels before the polygon is drawn on it.
        UpdateGraphicToFit(box);
        graphic.DrawPolygon(BorderPen, box.ToArray());
    }

    /// <summary>The release gives the area the edges the drag proposed; the plot then redraws it.</summary>
    public override void OnMouseUp(object sender, MouseButtonEventArgs e)
    {
        // Only four fields of the new ADiag are set here: the horizontal edges' X and the vertical
        // edges' Z are left unset.
        if (IsMouseDown)
            Area.UpdateDiagInfo(new ADiag { fLeftX = PointMove[3].X, fRightX = PointMove[1].X, fTopZ = PointMove[0].Y, fBottomZ = PointMove[2].Y });
        base.OnMouseUp(sender, e);
    }

    /// <summary>
    /// A null e is ignored entirely; nothing below runs.
    /// </summary>
    public override void OnMouseMove(object sender, MouseEventArgs e)
    {      

        //마우스 포인터 좌표를 추출
        var plotControl = (ScottPlot.WpfPlot)sender;
        if (e != null)
        {
            //실시간분석 When the program is analyzing real-time data, the mouse is not displayed
            if (IsRealtimeAnalyzing())
            {
                plotControl.Plot.Clear();
                plotControl.Refresh();
                return;
            }

            // Hover case: with no drag and the button up, the cursor shape shows the kind of
            // resize a press here would start.
            if (!IsMouseDown)
            {
                if (e.LeftButton == MouseButtonState.Released)
                {
                    System.Windows.Point mousePos = e.GetPosition(plotControl);
                    Coordinates mouseCoordinates = plotControl.Plot.GetCoordinates((float)mousePos.X, (float)mousePos.Y);

                    int nPos = CheckCrossPos((float)mouseCoordinates.X, (float)mouseCoordinates.Y);
                    // Hit positions with no case keep the cursor as it already was.
                    switch ((REgionPosition)nPos)
                    {
                        case REgionPosition.NONE:
                            plotControl.Cursor = System.Windows.Input.Cursors.Arrow;
                            break;

                        case REgionPosition.Left:
                        case REgionPosition.Right:
                            plotControl.Cursor = System.Windows.Input.Cursors.SizeWE;
                            break;

                        case REgionPosition.Top:
                        case REgionPosition.Bottom:
                            plotControl.Cursor = System.Windows.Input.Cursors.SizeNS;
                            break;

                        case REgionPosition.LeftTop:
                        case REgionPosition.RightBottom:
                            plotControl.Cursor = System.Windows.Input.Cursors.SizeNWSE;
                            break;



                        case REgionPosition.LeftBottom:
                        case REgionPosition.RightTop:
                            plotControl.Cursor = System.Windows.Input.Cursors.SizeNESW;
                            break;

                    }


                    // Refresh runs after every hover move, hit or not.
                    plotControl.Refresh();
                }
            }
            else
            {
                // A drag only changes PointMove while the left button is still down.
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    PlotDiagNotFixed(true);
                    // A proposal starts from the box as it stands, which DwRect may have moved.
                    PointMove = list.ToArray();

                    System.Windows.Point mousePos = e.GetPosition(plotControl);

                    // The hit test is taken before PointMove changes. A miss falls to the default
                    // case, leaving PointMove as the plain copy of list.
                    int nPosition = CheckCrossPos(GetCoordinate(mousePos).X, GetCoordinate(mousePos).Y);
                    switch ((REgionPosition)nPosition)
                    {
                        default:
                            break;
                        // A side edge keeps top and bottom (0 and 2) and moves the left point (3),
                        // or the right point (1), to the mouse X.
                        case REgionPosition.Left:
                            plotControl.Cursor = System.Windows.Input.Cursors.SizeWE;

                            PointMove[0] = list[0];

                            PointMove[2] = list[2];

                            SetXPoint(plotControl, mousePos, 3);


                            break;

                        case REgionPosition.Right:
                            plotControl.Cursor = System.Windows.Input.Cursors.SizeWE;

                            PointMove[0] = list[0];
                            PointMove[2] = list[2];

                            SetXPoint(plotControl, mousePos, 1);


                            break;
                        // Top and bottom change only Y: right and left (1 and 3) stay, and the
                        // point at 0 or 2 takes the mouse Y.
                        case REgionPosition.Top:
                            plotControl.Cursor = System.Windows.Input.Cursors.SizeNS;


                            PointMove[1] = list[1];
                            PointMove[3] = list[3];

                            SetZPoint(plotControl, mousePos, 0);
                            break;

                        case REgionPosition.Bottom:
                            plotControl.Cursor = System.Windows.Input.Cursors.SizeNS;


                            PointMove[1] = list[1];
                            PointMove[3] = list[3];

                            SetZPoint(plotControl, mousePos, 2);
                            break;
                        // Corners move one X point and one Y point at once. LeftTop sets the left
                        // X (3) and the top Y (0), while right and bottom stay.
                        case REgionPosition.LeftTop:
                            plotControl.Cursor = System.Windows.Input.Cursors.SizeNWSE;


                            PointMove[2] = list[2];
                            PointMove[1] = list[1];

                            SetXPoint(plotControl, mousePos, 3);
                            SetZPoint(plotControl, mousePos, 0);
                            break;
                        case REgionPosition.RightBottom:
                            plotControl.Cursor = System.Windows.Input.Cursors.SizeNWSE;

                            PointMove[0] = list[0];
                            PointMove[3] = list[3];
                            SetXPoint(plotControl, mousePos, 1);
                            SetZPoint(plotControl, mousePos, 2);
                            break;
                        case REgionPosition.LeftBottom:
                            plotControl.Cursor = System.Windows.Input.Cursors.SizeNESW;

                            PointMove[0] = list[0];
                            PointMove[3] = list[3];
                            SetXPoint(plotControl, mousePos, 3);
                            SetZPoint(plotControl, mousePos, 2);

                            break;

                        case REgionPosition.RightTop:
                            plotControl.Cursor = System.Windows.Input.Cursors.SizeNESW;

                            PointMove[2] = list[2];
                            PointMove[1] = list[1];
                            SetXPoint(plotControl, mousePos, 1);
                            SetZPoint(plotControl, mousePos, 0);

                            break;
                    }
                }
            }
        }
    }


    /// <summary>
    /// True when the data point falls inside the last render's data area in pixels, edges included.
    /// Pixel Y grows downward, so Top is the smaller bound.
    /// </summary>
    private bool InRect(DwPoint pt, WpfPlot plot)
    {
        Pixel pixel = plot.Plot.GetPixel(pt.X, pt.Y);
        PixelRect rect = plot.Plot.RenderManager.LastRender.DataRect;
        return (rect.Left <= pixel.X && pixel.X <= rect.Right) && (rect.Top <= pixel.Y && pixel.Y <= rect.Bottom);
    }


    /// <summary>
    /// Sets only the X of PointMove[nIndex] and keeps its Y. A mouse X at or below zero becomes 0.
    /// When list[nIndex] lies inside the drawn area, 0.05 is taken off, so a mouse X of 2.30 with
    /// the point visible gives 2.25.
    /// </summary>
    private void SetXPoint(WpfPlot plot, System.Windows.Point mousePoint, int nIndex)
    {
        Coordinates mouseCoordinates = plot.Plot.GetCoordinates((float)mousePoint.X, (float)mousePoint.Y);

        float value = InRect(list[nIndex], plot) ? 0.05f : 0f;
        float fX = (mouseCoordinates.X > 0) ? (float)(mouseCoordinates.X - value) : 0;
        PointMove[nIndex] = new DwPoint(fX, PointMove[nIndex].Y, 0);
    }

    /// <summary>
    /// Same rule as SetXPoint, applied to Y: a mouse Y of -0.4 gives 0, and a Y of 1.00 with the
    /// point off-screen stays 1.00.
    /// </summary>
    private void SetZPoint(WpfPlot plot, System.Windows.Point mousePoint, int nIndex)
    {
        Coordinates mouseCoordinates = plot.Plot.GetCoordinates((float)mousePoint.X, (float)mousePoint.Y);

        float value = InRect(list[nIndex], plot) ? 0.05f : 0f;
        float fZ = (mouseCoordinates.Y > 0) ? (float)(mouseCoordinates.Y - value) : 0;

        PointMove[nIndex] = new DwPoint(PointMove[nIndex].X, fZ, 0);
    }
}

/*
 * Turns a left press on a rectangle's edge into a drag. The press records the hit, writes the
 * current edge points into Mem, hands them to the area, and can pass Mem to caller-supplied
 * functions that may replace it. The press and each later move run MovePoint, which shifts the
 * edge points by one shared offset so the held edge follows the mouse. They then run the DwRectFix
 * handler that builds the proposal. Mem, list and IsMouseDown are shared with DwRectFix, whose
 * Draw rebuilds list and Mem from the area's points.
 */
using System;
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

public class DwRect : DwRectFix
{
    /// <summary>Asks the caller to adjust the rectangle a press lands on; null asks nothing.</summary>
    public Func<ADiag, ADiag> mFbDiagFixFunc;

    /// <summary>Shows a form with the rectangle's values; gives them back with an action for later.</summary>
    public Func<ADiag, (ADiag, Action)> ShowControlDataFrm;

    /// <summary>The action the form gave back.</summary>
    public Action MRfunc;

    public DwRect(Plot plot, AreaObj area) : base(plot, area)
    {
    }

    /// <summary>
    /// Only a left press that hits the rectangle (a non-negative CheckCrossPos) changes Mem. Every
    /// call, hit or not, ends in OnMouseMove, so the drag logic also runs for the press point
    /// itself.
    /// </summary>
    public override void OnMouseDown(object sender, MouseButtonEventArgs e)
    {
        var plotControl = (ScottPlot.WpfPlot)sender;

        if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
        {
            System.Windows.Point mousePos = e.GetPosition(plotControl);

            // Set before the hit test and for any left press, so the closing OnMouseMove call
            // already treats this press as a drag under way.
            IsMouseDown = true;

            int nPosition = CheckCrossPos(GetCoordinate(mousePos).X, GetCoordinate(mousePos).Y);
            if (nPosition >= 0)
            {
                ADiag m = Mem;

                // A hit above zero first sends the area every edge X plus the Y of only the edges
                // that position touches. For example, a RightTop hit writes the Top and Right Y
                // but keeps Mem's Left and Bottom Y as they were.
                if (nPosition > 0)
                {
                    m.fTopX = list[0].X;
                    if (nPosition == (int)REgionPosition.Top || nPosition == (int)REgionPosition.LeftTop || nPosition == (int)REgionPosition.RightTop)
                    {
                        m.fTopZ = list[0].Y;
                    }

                    m.fRightX = list[1].X;
                    if (nPosition == (int)REgionPosition.Right || nPosition == (int)REgionPosition.RightTop || nPosition == (int)REgionPosition.RightBottom)
                    {
                        m.fRightZ = list[1].Y;
                    }

                    m.fLeftX = list[3].X;
                    if (nPosition == (int)REgionPosition.Left || nPosition == (int)REgionPosition.LeftTop || nPosition == (int)REgionPosition.LeftBottom)
                    {
                        m.fLeftZ = list[3].Y;
                    }

                    m.fBottomX = list[2].X;
                    if (nPosition == (int)REgionPosition.Bottom || nPosition == (int)REgionPosition.LeftBottom || nPosition == (int)REgionPosition.RightBottom)
                    {
                        m.fBottomZ = list[2].Y;
                    }

                    Area.UpdateDiagInfo(m);
                }

                // Afterwards Mem holds all eight values from list, whichever position was hit.
                // list runs top, right, bottom, left, so index 3 feeds the left edge and index 2
                // the bottom.
                m.fTopX = list[0].X;
                m.fTopZ = list[0].Y;
                m.fRightX = list[1].X;
                m.fRightZ = list[1].Y;
                m.fLeftX = list[3].X;
                m.fLeftZ = list[3].Y;
                m.fBottomX = list[2].X;
                m.fBottomZ = list[2].Y;

                //ppmDataList: m is Mem itself, so its points are kept aside before the list is emptied
                var ppmData = m.ppmDataList.ToList();
                int nValue = Mem.ppmDataList.Count;

                //지우고
                for (int i = 0; i < nValue; i++)
                {
                    // Removing from the last index down keeps each index valid; with three points
                    // it removes 2, then 1, then 0.
                    Mem.ppmDataList.RemoveAt(nValue - i - 1);
                }

                //새로운 데이터를 추가해준다.
                Mem.ppmDataList = ppmData;


                // Without mFbDiagFixFunc nothing is offered. With it, ShowControlDataFrm takes
                // precedence when set, and the action it returns is stored in MRfunc, not run
                // here.
                if (mFbDiagFixFunc != null)
                {
                    if (ShowControlDataFrm == null)
                    {
                        Mem = mFbDiagFixFunc(Mem);
                    }
                    else
                    {
                        (ADiag newMem, Action func) = ShowControlDataFrm(Mem);
                        Mem = newMem;

                        MRfunc = func;
                    }
                }
            }
        }
        OnMouseMove(sender, e);
    }


    /// <summary>
    /// Order matters: MovePoint shifts list first, and only then does base.OnMouseMove copy list
    /// into PointMove.
    /// </summary>
    public override void OnMouseMove(object sender, MouseEventArgs e)
    {
        var plotControl = (ScottPlot.WpfPlot)sender;

        if (IsMouseDown)
        {
            System.Windows.Point mousePos = e.GetPosition(plotControl);
            // Mouse pixels become plot coordinates because MovePoint and CheckCrossPos work in
            // data units.
            Coordinates mouseCoordinates = plotControl.Plot.GetCoordinates((float)mousePos.X, (float)mousePos.Y);
            MovePoint((float)mouseCoordinates.X, (float)mouseCoordinates.Y);
        }

        base.OnMouseMove(sender, e);
    }


    /// <summary>
    /// The hit test is repeated at the new coordinates. A miss (negative) leaves the box as it is,
    /// so once the mouse leaves the edge it stops moving it.
    /// </summary>
    protected virtual void MovePoint(float x, float y)
    {
        int nPos = CheckCrossPos(x, y);
        if (nPos >= 1)
        {
            // nPos % 4 is the edge whose X the hit position has (see REgionPosition).
            float fTemp = list[nPos % 4].X - x;
            // Every point moves by fTemp in X, so the box slides sideways whole. For example,
            // list[1].X = 5 and x = 4.5 give fTemp 0.5; every X drops by 0.5, leaving list[1] at
            // the mouse.
            for (int i = 0; i < list.Count; i++)
            {
                switch (i)
                {
                    default:
                        break;
                    case (int)REgionIndex.Top:
                    case (int)REgionIndex.Bottom:
                        list[i] = new DwPoint(list[i].X - fTemp, list[i].Y, 0);
                        break;
                    case (int)REgionIndex.Left:
                    case (int)REgionIndex.Right:
                        list[i] = new DwPoint(list[i].X - fTemp, list[i].Y, 0);
                        break;
                }
            }
            // Only the X values go to Mem and the area here; a sideways shift leaves the Z values
            // alone.
            ADiag m = Mem;
            m.fTopX = list[0].X;
            m.fRightX = list[1].X;
            m.fLeftX = list[3].X;
            m.fBottomX = list[2].X;
            Area.UpdateDiagInfo(m);
        }
        else if (nPos >= 0)
        {
            // Position 0 moves vertically: every Y shifts so list[0].Y lands on y. For example,
            // list[0].Y = 3 and y = 3.2 give fTemp -0.2, and all Y rise by 0.2.
            float fTemp = list[nPos].Y - y;
            for (int i = 0; i < list.Count; i++)
            {
                switch (i)
                {
                    case (int)REgionIndex.Top:
                    case (int)REgionIndex.Bottom:
                        list[i] = new DwPoint(list[i].X, list[i].Y - fTemp, 0);
                        break;
                    case (int)REgionIndex.Left:
                    case (int)REgionIndex.Right:
                        list[i] = new DwPoint(list[i].X, list[i].Y - fTemp, 0);
                        break;
                }

            }
            // Mirrors the X branch: only the Z values are written back.
            ADiag m = Mem;
            m.fTopZ = list[0].Y;
            m.fRightZ = list[1].Y;
            m.fLeftZ = list[3].Y;
            m.fBottomZ = list[2].Y;
            Area.UpdateDiagInfo(m);
        }
    }

    
}

/*
 * Builds sector masks for STATE and FIELD areas while real-time analysis runs. OnMouseMove sets
 * IsMouseMove only when e is non-null and analysis is running. It then rebuilds the mask point
 * lists and pushes copies into the area type's sector plottable, if that exists. Draw recomputes
 * the same lists from the mask centre and, with no button down, creates that sector plottable.
 * MaskPoints, MaskPointsMouse, MaskPointsSpeed and the two sector fields are the state both
 * methods share.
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

public partial class DwSector : DwBase
{
    public float R { get; set; } = 0;

    public float StartAng { get; set; } = 0;

    public float SweepAng { get; set; } = 0;

    public DwSector(Plot plot) : base(plot) { }

    public DwSector(Plot plot, AreaObj area) : base(plot, area)
    {
    }

    /// <summary>
    /// A single readonly origin instance; InitList puts this same object first in list.
    /// </summary>
    private readonly DwPoint m_originPoint = new DwPoint(0.0f, 0.0f, 0.0f);

    private void InitList()
    {
        list = new List<DwPoint>
        {
            m_originPoint,
            new DwPoint(0.0f, 0.0f, 0.0f)
        };
    }

    /// <summary>
    /// base.Draw always runs first. The mask work after it only happens while IsMouseMove holds,
    /// and a pressed button sends it to OnChangeMaskSize instead.
    /// </summary>
    public override void Draw()
    {
        // The sector shows its area's points as every shape does; the masks below add to that.
        base.Draw();

        int count = list.Count;

        //시작점이 0,0인경우는 Draw를 하지 않는다.
        if (IsMouseMove)
        {
            // This returns only for an empty list or a single point at the origin, so the
            // two-point list InitList builds does not return here even when both points are zero.
            // The return also skips the sector creation and OnChangeMaskSize below.
            if (count == 0 || (count == 1 && list[0].X == 0 && list[0].Y == 0 && list[0].Z == 0))
            {
                return;
            }

            if (Area.GetAreaType() == AREA_TYPE.STATE || Area.GetAreaType() == AREA_TYPE.FIELD)
            {
                // 도형생성
                Pixel pixel = DwPlot.GetPixel(GetMaskCenterPos());

                float maskSize1 = GetMaskSize(LibEnum.LineType.MASKLINE_MAX);
                float maskSize2 = GetMaskSize(LibEnum.LineType.MASKLINE_FIRST);

                float placementX = pixel.X;

                // Derived from the mask size and the centre's pixel X. For example, maskSize1 = 2
                // at pixel X 300 gives 2 * 3 / 300 = 0.02.
                float fRadiansPerPixelX = maskSize1 * 3.0f / placementX;

                // In Field state the centre is the data area's centre pixel shifted by the
                // FieldMaskCenterX and FieldMaskCenterZ offsets; otherwise it is the mask centre's
                // pixel.
                bool maskInfoShowType = DwPlot.RightBottomMask.MaskState == DW3DMask.DwMaskState.Field;

                int fFieldMaskCenterX = (int)(DwPlot.RenderManager.LastRender.DataRect.GetCenterPixel().X + DwPlot.RightBottomMask.FieldMaskCenterX);
                int fFieldMaskCenterZ = (int)(DwPlot.RenderManager.LastRender.DataRect.GetCenterPixel().Y + DwPlot.RightBottomMask.FieldMaskCenterZ);
                int placementX1 = maskInfoShowType ? fFieldMaskCenterX : (int)pixel.X;
                int placementY1 = maskInfoShowType ? fFieldMaskCenterZ : (int)pixel.Y;

                float fStartAngle = PlotFormData.Instance().m_impMaskStateAngle;
                float fmaskStateSweep = PlotFormData.Instance().m_impMaskFovAngle;

                float fWarnAngle = PlotFormData.Instance().m_impMaskFieldAngle;
                float fFieldSweep = PlotFormData.Instance().m_impMaskFieldFovAngle;

                Direction[] directionsFF, directionsSS;

                // Both point sets share the centre and the scale. The outer set takes the MAX line
                // size and the inner set the FIRST line size, each with its own pair of angle sums
                // from PlotFormData; Y is passed negated.
                CreatePixelCirclePoints(placementX1, -placementY1, maskSize1 * 3.0f, fRadiansPerPixelX, fStartAngle + fmaskStateSweep, fFieldSweep, DwPlot.RenderManager.LastRender.DataRect.GetCenterPixel(), out directionsFF);
                CreatePixelCirclePoints(placementX1, -placementY1, maskSize2 * 3.0f, fRadiansPerPixelX, fWarnAngle + fFieldSweep, fStartAngle + fmaskStateSweep, DwPlot.RenderManager.LastRender.DataRect.GetCenterPixel(), out directionsSS);

                //리스트를 초기화한다
                MaskPointsMouse.Clear();
                // The old lists are emptied before new ones replace them, so anything still
                // holding the old list objects sees them empty.
                MaskPointsSpeed.Clear();

                //마스크 포인트 
                MaskPoints[Area.GetAreaType()] = directionsFF.Select(item => item.DwPoint.ToDwPoint3D()).ToList();

                //마우스 포인터 위치를 지정
                MaskPointsMouse = directionsFF.Select(item => item.GetPoint()).ToList();

                //속도 벡터값을 지정
                MaskPointsSpeed = directionsSS.Select(item => item.GetPoint()).ToList();
            }
        }


        //Draw
        if (!IsMouseDown)
        {

            if (IsMouseMove)
            {
                // The sector box spans (X, Y) to (X + maxX, Y + maxX) in data units, where maxX is
                // the longest FOV length plus 0.3; br and tl are those corners in pixels.
                double maxX = m_imageHelper.GetFovMaxLength() + 0.3;

                Pixel tl = DwPlot.GetPixel(X + maxX, Y + maxX);
                Pixel br = DwPlot.GetPixel(X, Y);

                float fPiOver18 = MaskConstants.fPiOver18F;

                // Only STATE and FIELD get a sector, each in its own field and colour; only the
                // state sector gets line width 3.
                switch (Area.GetAreaType())
                {
                    case AREA_TYPE.STATE:
                        aeSector_StateMask = CreatePixelCircleSector(br.X, tl.X,
                         tl.Y, br.Y, fPiOver18,
                         fPiOver18);
                        aeSector_StateMask.FillStyle.Color = MaskState.DW3DMask.ColorOfState;
                        aeSector_StateMask.LineStyle.Width = 3.0f;
                        break;

                    case AREA_TYPE.FIELD:
                        aeSector_FieldMask = CreatePixelCircleSector(br.X, tl.X,
                          tl.Y, br.Y, fPiOver18,
                          fPiOver18);
                        aeSector_FieldMask.FillStyle.Color = MaskState.DW3DMask.ColorOfField;
                        break;
                }
            }


        }
        else
        {
            // While a button is down the sectors are not rebuilt; OnChangeMaskSize runs instead.
            OnChangeMaskSize();
        }
    }

    /// <summary>
    /// base.OnMouseMove is not called here, and outside real-time analysis this handler changes
    /// nothing but IsMouseMove.
    /// </summary>
    public override void OnMouseMove(object sender, MouseEventArgs e)
    {

        //true (read mode) /fail (edit mod)
        IsMouseMove = e != null && IsRealtimeAnalyzing();
        var plotControl = (ScottPlot.WpfPlot)sender;

        if (IsMouseMove)
        {

            System.Windows.Point mousePos = e.GetPosition(plotControl);

            // Unlike Draw, this passes the mouse position to DwPlot.GetPixel as it is, in place of
            // the mask centre.
            if (Area.GetAreaType() == AREA_TYPE.STATE || Area.GetAreaType() == AREA_TYPE.FIELD)
            {
                // 도형생성
                Pixel pixel = DwPlot.GetPixel(mousePos.X, mousePos.Y);

                float maskSize1 = GetMaskSize(LibEnum.LineType.MASKLINE_MAX);
                float maskSize2 = GetMaskSize(LibEnum.LineType.MASKLINE_FIRST);

                float placementX = pixel.X;

                float fRadiansPerPixelX = maskSize1 * 3.0f / placementX;

                bool maskInfoShowType = DwPlot.RightBottomMask.MaskState == DW3DMask.DwMaskState.Field;

                int fFieldMaskCenterX = (int)(DwPlot.RenderManager.LastRender.DataRect.GetCenterPixel().X + DwPlot.RightBottomMask.FieldMaskCenterX);
                int fFieldMaskCenterZ = (int)(DwPlot.RenderManager.LastRender.DataRect.GetCenterPixel().Y + DwPlot.RightBottomMask.FieldMaskCenterZ);
                int placementX1 = maskInfoShowType ? fFieldMaskCenterX : (int)pixel.X;
                int placementY1 = maskInfoShowType ? fFieldMaskCenterZ : (int)pixel.Y;

                float fStartAngle = PlotFormData.Instance().m_impMaskStateAngle;
                float fmaskStateSweep = PlotFormData.Instance().m_impMaskFovAngle;

                float fWarnAngle = PlotFormData.Instance().m_impMaskFieldAngle;
                float fFieldSweep = PlotFormData.Instance().m_impMaskFieldFovAngle;

                Direction[] directionsFF, directionsSS;

                CreatePixelCirclePoints(placementX1, -placementY1, maskSize1 * 3.0f, fRadiansPerPixelX, fStartAngle + fmaskStateSweep, fFieldSweep, DwPlot.RenderManager.LastRender.DataRect.GetCenterPixel(), out directionsFF);
                CreatePixelCirclePoints(placementX1, -placementY1, maskSize2 * 3.0f, fRadiansPerPixelX, fWarnAngle + fFieldSweep, fStartAngle + fmaskStateSweep, DwPlot.RenderManager.LastRender.DataRect.GetCenterPixel(), out directionsSS);


                //리스트를 초기화한다
                MaskPointsMouse.Clear();
                MaskPointsSpeed.Clear();

                //마스크 포인트 
                MaskPoints[Area.GetAreaType()] = directionsFF.Select(item => item.DwPoint.ToDwPoint3D()).ToList();

                //마우스 포인터 위치를 지정
                MaskPointsMouse = directionsFF.Select(item => item.GetPoint()).ToList();

                //속도 벡터값을 지정
                MaskPointsSpeed = directionsSS.Select(item => item.GetPoint()).ToList();

            }


            // ToList copies keep each plottable's lists apart from MaskPointsMouse and
            // MaskPointsSpeed, which the next move clears. A sector that Draw has not yet created
            // is skipped.
            switch (Area.GetAreaType())
            {
                case AREA_TYPE.STATE:
                    if (aeSector_StateMask != null)
                    {
                        PlotDiagNotFixed(false);
                        aeSector_StateMask.Vertices = MaskPointsMouse.ToList();
                        aeSector_StateMask.SpeedVectors = MaskPointsSpeed.ToList();
                        aeSector_StateMask.BrightVectors = MaskPointsMouse.ToList();
                    }

                    break;
                case AREA_TYPE.FIELD:
                    if (aeSector_FieldMask != null)
                    {
                        PlotDiagNotFixed(false);
                        aeSector_FieldMask.Vertices = MaskPointsMouse.ToList();
                        aeSector_FieldMask.SpeedVectors = MaskPointsSpeed.ToList();
                        aeSector_FieldMask.BrightVectors = MaskPointsMouse.ToList();
                    }

                    break;
            }
            // Refresh runs only while IsMouseMove holds.
            plotControl.Refresh();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using LiDarHelper.BinObj.DwMask;
using LiDarHelper.BinObj.DwScott;
using ScottPlot;

namespace SafetyLib.Dalvelor;

/// <summary>The sector's mask geometry, in axis units and pixels.</summary>
public partial class DwSector
{
    /// <summary>Set by OnMouseMove: the read mode, while hits are analysed live.</summary>
    private bool IsMouseMove { get; set; }

    /// <summary>Origin of the sector, in axis units.</summary>
    public float X { get; set; }

    public float Y { get; set; }

    private MaskSector aeSector_StateMask, aeSector_FieldMask;
    private List<Pixel> MaskPointsMouse = new List<Pixel>();
    private List<Pixel> MaskPointsSpeed = new List<Pixel>();
    private readonly Dictionary<AREA_TYPE, List<DwPoint>> MaskPoints = new Dictionary<AREA_TYPE, List<DwPoint>>();

    private MaskPanel MaskState => DwPlot.RightBottomMask;

    /// <summary>Mean of the mask's points, or the origin without points.</summary>
    private Coordinates GetMaskCenterPos()
        => Area.Mask.Masks.Count == 0 ? new Coordinates(X, Y) : new Coordinates(Area.Mask.Masks.Average(p => p.X), Area.Mask.Masks.Average(p => p.Y));

    /// <summary>Distance of the farthest, or of the first, mask point from the scanner; 0 without points.</summary>
    private float GetMaskSize(LibEnum.LineType type)
    {
        if (Area.Mask.Masks.Count == 0) return 0;
        return type == LibEnum.LineType.MASKLINE_MAX ? Area.Mask.Masks.Max(p => p.R) : Area.Mask.Masks[0].R;
    }

    /// <summary>
    /// Points of the arc of radius pixels around (cx, -cy) (cy comes with y up) from startAngle over
    /// sweep degrees, one per radiansPerPixel step (one degree when the step is not usable), each
    /// with its axis position.
    /// </summary>
    private void CreatePixelCirclePoints(int cx, int cy, float radius, float radiansPerPixel, float startAngle, float sweep, Pixel center, out Direction[] dirs)
    {
        var step = radiansPerPixel > 0 && !float.IsInfinity(radiansPerPixel) ? radiansPerPixel : Math.PI / 180;
        var n = Math.Max(1, Math.Min(360, (int)(Math.Abs(sweep) * Math.PI / 180 / step)));
        dirs = new Direction[n + 1];
        for (var i = 0; i <= n; i++)
        {
            var a = (startAngle + sweep * i / n) * Math.PI / 180;
            var pixel = new Pixel((float)(cx + radius * Math.Cos(a)), (float)(-cy - radius * Math.Sin(a)));
            var c = DwPlot.GetCoordinates(pixel.X, pixel.Y);
            dirs[i] = new Direction(new DwPoint((float)c.X, (float)c.Y, 0), pixel);
        }
    }

    /// <summary>
    /// Sector from the origin pixel (left, bottom) reaching right and top, spanning the half circle
    /// above it less startAngle and endMargin (radians) at its two ends.
    /// </summary>
    private MaskSector CreatePixelCircleSector(float left, float right, float top, float bottom, float startAngle, float endMargin)
    {
        float rx = Math.Abs(right - left), ry = Math.Abs(bottom - top);
        var sector = new MaskSector { Vertices = { new Pixel(left, bottom) } };
        for (var a = startAngle; a <= Math.PI - endMargin; a += MaskConstants.fPiOver18F)
            sector.Vertices.Add(new Pixel(left + rx * (float)Math.Cos(a), bottom - ry * (float)Math.Sin(a)));
        return sector;
    }

    /// <summary>A drag changed the mask: its points are taken again as this area type's mask points.</summary>
    private void OnChangeMaskSize()
        => MaskPoints[Area.GetAreaType()] = Area.Mask.Masks.Select(p => p.ToDwPoint3D()).ToList();
}

using System.Collections.Generic;
using LiDarHelper.BinObj.DwMask;

namespace LiDarHelper.BinObj.DwScott
{
    /// <summary>
    /// The four edges of a rectangle being edited: the X and Z (the plot's vertical) of its top,
    /// right, bottom and left edge points.
    /// </summary>
    public class ADiag
    {
        public float fTopX, fTopZ, fRightX, fRightZ, fBottomX, fBottomZ, fLeftX, fLeftZ;

        public List<DwPoint> ppmDataList = new List<DwPoint>();
    }

    /// <summary>
    /// Where a point lies on a rectangle; CheckCrossPos gives 0 inside it, away from the edges.
    /// Each value modulo 4 is the <see cref="REgionIndex"/> of the edge whose X the position has.
    /// </summary>
    public enum REgionPosition
    {
        NONE = -1,
        Right = 1,
        Bottom = 2,
        Left = 3,
        Top = 4,
        RightTop = 5,
        LeftBottom = 7,
        RightBottom = 9,
        LeftTop = 11
    }

    /// <summary>Index of each edge point in a rectangle's edge list.</summary>
    public enum REgionIndex
    {
        Top = 0,
        Right = 1,
        Bottom = 2,
        Left = 3
    }
}

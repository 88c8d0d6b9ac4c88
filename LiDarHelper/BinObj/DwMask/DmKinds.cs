using LiDarHelper.BinObj.Base;

namespace LiDarHelper.BinObj.DwMask
{
    /// <summary>Polygon edited freely on the plot.</summary>
    public class DmPoly : DmBase, IRemove
    {
        bool IRemove.Remove(int index) => RemovePoint(index);
    }

    /// <summary>Polygon built point by point.</summary>
    public class DmPolyFix : DmBase, IRemove
    {
        bool IRemove.Remove(int index) => RemovePoint(index);
    }

    /// <summary>Rectangle moved and sized on the plot.</summary>
    public class DmRect : DmBase
    {
    }

    /// <summary>Rectangle of fixed layout; its points are not edited in the grid.</summary>
    public class DmRectFix : DmBase
    {
    }

    /// <summary>Sector around the scanner.</summary>
    public class DmSector : DmBase
    {
    }

    /// <summary>Straight line.</summary>
    public class DmLine : DmBase, IRemove
    {
        bool IRemove.Remove(int index) => RemovePoint(index);
    }

    /// <summary>Free-hand line.</summary>
    public class DmLineFree : DmBase, IRemove
    {
        bool IRemove.Remove(int index) => RemovePoint(index);
    }
}

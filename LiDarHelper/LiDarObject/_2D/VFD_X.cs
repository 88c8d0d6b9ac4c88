using LiDarHelper.Interface;
using LiDarHelper.LiDarObject.Base;

namespace LiDarHelper.LiDarObject._2D
{
    /// <summary>Base of the plug-ins for the VFD scanners (577); reports its zones.</summary>
    public class VFD_X : LiDarBase, ISafeLiDar
    {
    }
}

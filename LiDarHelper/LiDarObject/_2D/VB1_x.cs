using LiDarHelper.Interface;
using LiDarHelper.LiDarObject.Base;

namespace LiDarHelper.LiDarObject._2D
{
    /// <summary>Base of the plug-ins for the VB scanners (321); reports its zones.</summary>
    public class VB1_x : LiDarBase, ISafeLiDar
    {
    }
}

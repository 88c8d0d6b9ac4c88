using LiDarHelper.Interface;
using LiDarHelper.LiDarObject.Base;

namespace LiDarHelper.LiDarObject._2D
{
    /// <summary>Base of the plug-ins for the GS scanners (769); reports its zones.</summary>
    public class Gs_x : LiDarBase, ISafeLiDar
    {
    }
}

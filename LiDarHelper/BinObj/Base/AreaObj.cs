using System.IO;
using LiDarHelper.BinObj.DwMask;

namespace LiDarHelper.BinObj.Base
{
    /// <summary>
    /// One area (zone) of a bank. Image layout: the mask (<see cref="DmBase"/>). The drawing
    /// members are in AreaObj.Draw.cs.
    /// </summary>
    public partial class AreaObj
    {
        /// <summary>The shape of the area; an empty <see cref="DmBase"/> when none is drawn.</summary>
        public DmBase Mask { get; set; } = new DmBase();

        internal virtual void Write(BinaryWriter writer)
        {
            Mask.Write(writer);
        }

        internal virtual void Read(BinaryReader reader)
        {
            Mask = DmBase.Read(reader);
        }
    }
}

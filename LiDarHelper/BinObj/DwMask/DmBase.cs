using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LiDarHelper.BinObj.DwMask
{
    /// <summary>
    /// Shape of an area: its points, in metres. A plain DmBase is the empty shape. Image layout:
    /// kind (byte, index in <see cref="Kinds"/>), point count (uint16), each point Index (int16),
    /// X, Y (float32).
    /// </summary>
    public class DmBase : ICloneable
    {
        private static readonly Type[] Kinds =
        {
            typeof(DmBase), typeof(DmPoly), typeof(DmPolyFix), typeof(DmRect), typeof(DmRectFix),
            typeof(DmSector), typeof(DmOutline), typeof(DmLine), typeof(DmLineFree)
        };

        public List<DwPoint> Masks { get; set; } = new List<DwPoint>();

        /// <summary>A copy of the same kind with copies of the points.</summary>
        public object Clone()
        {
            var clone = (DmBase)MemberwiseClone();
            clone.Masks = Masks.Select(p => p.Copy()).ToList();
            return clone;
        }

        /// <summary>
        /// Removes the point with this Index; the points after it move down one number, so the
        /// numbers stay 0..n-1.
        /// </summary>
        protected bool RemovePoint(int index)
        {
            if (Masks.RemoveAll(p => p.Index == index) == 0) return false;
            foreach (var p in Masks.Where(p => p.Index > index)) p.Index--;
            return true;
        }

        internal void Write(BinaryWriter writer)
        {
            writer.Write((byte)Array.IndexOf(Kinds, GetType()));
            writer.Write((ushort)Masks.Count);
            foreach (var p in Masks)
            {
                writer.Write(p.Index);
                writer.Write(p.X);
                writer.Write(p.Y);
            }
        }

        internal static DmBase Read(BinaryReader reader)
        {
            var mask = (DmBase)Activator.CreateInstance(Kinds[reader.ReadByte()], true);
            var count = reader.ReadUInt16();
            for (var i = 0; i < count; i++)
                mask.Masks.Add(new DwPoint(reader.ReadInt16(), reader.ReadSingle(), reader.ReadSingle()));
            return mask;
        }
    }
}

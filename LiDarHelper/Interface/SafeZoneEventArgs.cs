using System;

namespace LiDarHelper.Interface
{
    /// <summary>
    /// Zone state taken from one stream packet (layout in <see cref="LiDarHelper.LiDarObject.Base.LiDarBase"/>).
    /// </summary>
    public class SafeZoneEventArgs : EventArgs
    {
        /// <summary>Index of the active bank; ushort.MaxValue when none is chosen.</summary>
        public ushort Input { get; set; }

        /// <summary>Output bits (GS: bit 0 OSSD1, 1 OSSD2, 2 SSD; VB: bits 1-3); a set bit is a free area.</summary>
        public ushort Output { get; set; }

        /// <summary>The whole packet: speed at bytes 24-25 (bit 15 is a flag), point count at 26-27.</summary>
        public byte[] Data { get; set; }
    }
}

using System.IO;
using LiDarHelper.BinObj.Base;

namespace LiDarHelper.BinObj.Vf
{
    /// <summary>
    /// VF/VFD bank: three areas (OUT 1-3) with one detection setting for the bank. Image layout:
    /// SizeMin, StayTime (byte each), then as <see cref="BankObj"/>.
    /// </summary>
    public class VfBank : BankObj
    {
        private static readonly byte[] SizeMins = { 30, 40, 50, 70, 150 };
        private static readonly byte[] StayTimes = { 1, 2, 3, 4, 5, 6, 7, 8 };

        /// <summary>Detection capability: smallest object in mm, one of <see cref="SizeMinArray"/>.</summary>
        public byte SizeMin { get; set; } = 70;

        /// <summary>Extra scans before the output switches: response = (StayTime + 1) scans.</summary>
        public byte StayTime { get; set; } = 2;

        public byte[] SizeMinArray => SizeMins;

        public byte[] StayTimeArray => StayTimes;

        internal override void Write(BinaryWriter writer)
        {
            writer.Write(SizeMin);
            writer.Write(StayTime);
            base.Write(writer);
        }

        internal override void Read(BinaryReader reader)
        {
            SizeMin = reader.ReadByte();
            StayTime = reader.ReadByte();
            base.Read(reader);
        }
    }
}

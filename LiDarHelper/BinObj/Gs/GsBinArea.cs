using System.IO;
using LiDarHelper.BinObj.Base;

namespace LiDarHelper.BinObj.Gs
{
    /// <summary>
    /// Area of a GS or VB image. Image layout: OutputPinA (byte), MinLen (uint16), SampleFrame,
    /// MuteOnOff, MutePin1, MutePin2 (byte each), MuteInterval, MaxMuteTime, StartAngle,
    /// AngleCount (uint16 each), AngleCount range maxima (uint16), then the mask.
    /// </summary>
    public class GsBinArea : AreaObj
    {
        public SafeIdOutput OutputPinA { get; set; }

        /// <summary>Smallest object detected, in mm.</summary>
        public ushort MinLen { get; set; } = 50;

        /// <summary>Scans an object must be seen in (multiple).</summary>
        public byte SampleFrame { get; set; } = 2;

        public Option MuteOnOff { get; set; } = Option.Disable;

        public SafeInput MutePin1 { get; set; } = SafeInput.SafetyInput5;

        public SafeInput MutePin2 { get; set; } = SafeInput.SafetyInput6;

        /// <summary>Muting interval in seconds.</summary>
        public ushort MuteInterval { get; set; } = 1;

        /// <summary>Longest muting in seconds.</summary>
        public ushort MaxMuteTime { get; set; } = 60;

        /// <summary>Device angle of the first beam, in hundredths of a degree.</summary>
        public ushort StartAngle { get; set; } = 4500;

        /// <summary>Beams over the 270 degree field.</summary>
        public ushort AngleCount { get; set; } = 540;

        /// <summary>Range of the area along each beam; one entry per beam.</summary>
        public AreaRange[] Ranges { get; set; } = new AreaRange[540];

        internal override void Write(BinaryWriter writer)
        {
            writer.Write((byte)OutputPinA);
            writer.Write(MinLen);
            writer.Write(SampleFrame);
            writer.Write((byte)MuteOnOff);
            writer.Write((byte)MutePin1);
            writer.Write((byte)MutePin2);
            writer.Write(MuteInterval);
            writer.Write(MaxMuteTime);
            writer.Write(StartAngle);
            writer.Write(AngleCount);
            for (var i = 0; i < AngleCount; i++) writer.Write(Ranges[i].Max);
            base.Write(writer);
        }

        internal override void Read(BinaryReader reader)
        {
            OutputPinA = (SafeIdOutput)reader.ReadByte();
            MinLen = reader.ReadUInt16();
            SampleFrame = reader.ReadByte();
            MuteOnOff = (Option)reader.ReadByte();
            MutePin1 = (SafeInput)reader.ReadByte();
            MutePin2 = (SafeInput)reader.ReadByte();
            MuteInterval = reader.ReadUInt16();
            MaxMuteTime = reader.ReadUInt16();
            StartAngle = reader.ReadUInt16();
            AngleCount = reader.ReadUInt16();
            Ranges = new AreaRange[AngleCount];
            for (var i = 0; i < AngleCount; i++) Ranges[i].Max = reader.ReadUInt16();
            base.Read(reader);
        }
    }

    /// <summary>Range of an area along one beam.</summary>
    public struct AreaRange
    {
        /// <summary>Farthest distance in mm.</summary>
        public ushort Max { get; set; }
    }

    /// <summary>GS area.</summary>
    public class GsArea : GsBinArea
    {
    }
}

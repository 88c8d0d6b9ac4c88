using System;
using System.Globalization;
using System.IO;
using System.Linq;
using LiDarHelper.BinObj.Base;

namespace LiDarHelper.BinObj.Gs
{
    /// <summary>
    /// Image of a scanner with IO pins (GS and VB). Body layout: <see cref="GsInfo"/>, InputDelay,
    /// CanNodeId, CanBaud (uint16 each), IO count (uint16) and each <see cref="SafePinInput"/>,
    /// then the banks.
    /// </summary>
    public abstract class GsBin : FlashObj
    {
        private const string DateFormat = "yyyy-MM-ddTHH:mm:ss";

        public GsInfo Info { get; set; } = new GsInfo();

        /// <summary>The model id lives in <see cref="Info"/>.</summary>
        public override int ModelId
        {
            get => Info.ModelId;
            set => Info.ModelId = value;
        }

        public SafePinInput[] Ios { get; set; }

        /// <summary>Input delay, 0..990 in steps of 30.</summary>
        public ushort InputDelay { get; set; }

        public ushort CanNodeId { get; set; } = 1;

        /// <summary>CAN baud rate in kbit/s.</summary>
        public ushort CanBaud { get; set; } = 500;

        /// <summary>
        /// Bank-select inputs as a bit mask. GS: bit k is set when the input pair k (Ios[16 + 2k],
        /// Ios[17 + 2k], connector pins 9 + 2k and 10 + 2k) carries its plain inputs INPUT(2k+1)
        /// and INPUT(2k+2); pairs given to muting, EDM or reset select nothing.
        /// </summary>
        public virtual byte PinCode()
        {
            byte code = 0;
            for (var k = 0; k < 6; k++)
            {
                if ((int)Ios[16 + 2 * k].Function == (int)PinIo.INPUT1 + 2 * k && (int)Ios[17 + 2 * k].Function == (int)PinIo.INPUT2 + 2 * k)
                    code |= (byte)(1 << k);
            }
            return code;
        }

        /// <summary>
        /// Number of banks the inputs can select: bank i counts when every bit of i is set in
        /// <see cref="PinCode"/> (bank 0 always).
        /// </summary>
        public int PinCount()
        {
            var code = PinCode();
            return Enumerable.Range(0, Banks.Length).Count(i => (code & i) == i);
        }

        protected override void Write(BinaryWriter writer)
        {
            writer.WriteText(Info.SerialNo, 32);
            writer.WriteText(Info.Connector, 32);
            writer.WriteText(Info.Author, 32);
            writer.WriteText(Info.Name, 32);
            writer.WriteText(Info.Date.ToString(DateFormat, CultureInfo.InvariantCulture), 20);
            writer.WriteText(Info.Notes, 128);
            writer.Write(InputDelay);
            writer.Write(CanNodeId);
            writer.Write(CanBaud);
            writer.Write((ushort)Ios.Length);
            foreach (var io in Ios)
            {
                writer.Write((ushort)io.Function);
                writer.Write(io.TimeCfg);
                writer.Write(io.Cfg32);
            }
            base.Write(writer);
        }

        protected override void Read(BinaryReader reader)
        {
            Info.SerialNo = reader.ReadText(32);
            Info.Connector = reader.ReadText(32);
            Info.Author = reader.ReadText(32);
            Info.Name = reader.ReadText(32);
            Info.Date = DateTime.ParseExact(reader.ReadText(20), DateFormat, CultureInfo.InvariantCulture);
            Info.Notes = reader.ReadText(128);
            InputDelay = reader.ReadUInt16();
            CanNodeId = reader.ReadUInt16();
            CanBaud = reader.ReadUInt16();
            var ios = new SafePinInput[reader.ReadUInt16()];
            for (var i = 0; i < ios.Length; i++)
                ios[i] = new SafePinInput { Function = (PinIo)reader.ReadUInt16(), TimeCfg = reader.ReadUInt16(), Cfg32 = reader.ReadUInt32() };
            Ios = ios;
            base.Read(reader);
        }
    }
}

using System.Linq;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Gs;

namespace LiDarHelper.BinObj.Vb
{
    /// <summary>
    /// VB image (kind 2, model 0x0141): 8 IO pins of fixed function (INPUT1-3, INHIBIT,
    /// OUTPUT1-4) and 8 banks of three areas (OUTPUT 1-3).
    /// </summary>
    public class VbFlash : GsBin
    {
        public VbFlash()
        {
            ModelId = 0x0141;
            Ios = new[]
            {
                PinIo.INPUT1, PinIo.INPUT2, PinIo.INPUT3, PinIo.INHIBIT,
                PinIo.OUTPUT1, PinIo.OUTPUT2, PinIo.OUTPUT3, PinIo.OUTPUT4
            }.Select(f => new SafePinInput { Function = f }).ToArray();
            Banks = NewBanks(8);
        }

        protected override ushort Kind => 2;

        protected override BankObj NewBank()
        {
            return new VbBank();
        }

        /// <summary>Bit k is set when a pin carries INPUT(k+1), k = 0..2.</summary>
        public override byte PinCode()
        {
            byte code = 0;
            for (var k = 0; k < 3; k++)
                if (Ios.Any(io => (int)io.Function == (int)PinIo.INPUT1 + k)) code |= (byte)(1 << k);
            return code;
        }
    }

    /// <summary>VB bank: area 0 switches OUTPUT 1 (OffSwitch), area 1 OUTPUT 2 (PreWarning), area 2 OUTPUT 3.</summary>
    public class VbBank : BankObj
    {
        public VbBank()
        {
            ((VbArea)Areas[0]).OutputPinA = SafeIdOutput.OffSwitch;
            ((VbArea)Areas[1]).OutputPinA = SafeIdOutput.PreWarning;
            ((VbArea)Areas[2]).OutputPinA = SafeIdOutput.Collaborative;
        }

        protected override AreaObj NewArea()
        {
            return new VbArea();
        }
    }

    /// <summary>VB area.</summary>
    public class VbArea : GsBinArea
    {
    }
}

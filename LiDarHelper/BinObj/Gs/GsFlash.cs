using System;
using System.Linq;
using LiDarHelper.BinObj.Base;

namespace LiDarHelper.BinObj.Gs
{
    /// <summary>
    /// GS image (kind 1, model 0x0301): 28 IO slots and 64 banks of three areas (OSSD1, OSSD2,
    /// warning).
    /// </summary>
    public class GsFlash : GsBin
    {
        /// <summary>
        /// A new image: slots laid out as the configuration page saves them (0 OUTPUT5, 2 OUTPUT1 =
        /// OSSD1, 3 OUTPUT3 = OSSD2, 8 OUTPUT6, 10/11 OUTPUT2/OUTPUT4 mirroring 2/3; the OSSDs with
        /// automatic reset, no start lock, no EDM, 90 minimum off time), pins 9-20 (slots 16-27)
        /// free, so only bank 0 is selectable.
        /// </summary>
        public GsFlash()
        {
            ModelId = 0x0301;
            Ios = Enumerable.Range(0, 28).Select(_ => new SafePinInput()).ToArray();
            var ossd = (uint)(Option.Disable | Option.EdmDisable | Option.AutoReset) | 3 << 8;
            Ios[0].Function = PinIo.OUTPUT5;
            Ios[2] = new SafePinInput { Function = PinIo.OUTPUT1, Cfg32 = ossd };
            Ios[3] = new SafePinInput { Function = PinIo.OUTPUT3, Cfg32 = ossd };
            Ios[8].Function = PinIo.OUTPUT6;
            Ios[10] = new SafePinInput { Function = PinIo.OUTPUT2, Cfg32 = ossd };
            Ios[11] = new SafePinInput { Function = PinIo.OUTPUT4, Cfg32 = ossd };
            Banks = NewBanks(64);
        }

        protected override ushort Kind => 1;

        protected override BankObj NewBank()
        {
            return new GsBank();
        }
    }
}

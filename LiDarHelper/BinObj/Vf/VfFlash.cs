using LiDarHelper.BinObj.Base;

namespace LiDarHelper.BinObj.Vf
{
    /// <summary>VF image (kind 3, model 0x0121): 16 banks (<see cref="VfBank"/>), no IO pins.</summary>
    public class VfFlash : FlashObj
    {
        public VfFlash()
        {
            ModelId = 0x0121;
            Banks = NewBanks(16);
        }

        protected override ushort Kind => 3;

        protected override BankObj NewBank()
        {
            return new VfBank();
        }
    }

    /// <summary>VFD image (kind 4, model 0x0241), laid out as VF and edited on the VF pages.</summary>
    public class VfdFlash : VfFlash
    {
        public VfdFlash()
        {
            ModelId = 0x0241;
        }

        protected override ushort Kind => 4;
    }
}

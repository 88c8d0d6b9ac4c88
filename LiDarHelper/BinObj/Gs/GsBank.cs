using LiDarHelper.BinObj.Base;

namespace LiDarHelper.BinObj.Gs
{
    /// <summary>Bank of a GS or VB image.</summary>
    public class GsBinBank : BankObj
    {
    }

    /// <summary>GS bank: area 0 switches OSSD1, area 1 OSSD2, area 2 the warning output.</summary>
    public class GsBank : GsBinBank
    {
        public GsBank()
        {
            ((GsArea)Areas[0]).OutputPinA = SafeIdOutput.Output1;
            ((GsArea)Areas[1]).OutputPinA = SafeIdOutput.Output2;
            ((GsArea)Areas[2]).OutputPinA = SafeIdOutput.Warning;
        }

        protected override AreaObj NewArea()
        {
            return new GsArea();
        }
    }
}

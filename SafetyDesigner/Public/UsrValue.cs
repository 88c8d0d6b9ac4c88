/*
 * Pairs an integer with a composite format string; ToString inserts the value, e.g. mask "{0} mm"
 * with 5 gives "5 mm".
 */
namespace SafetyDesigner.Public
{
    public struct UsrValue
    {
        public int Value { get; set; }
        public string MaskStr { get; set; }

        public UsrValue(int value, string mask)
        {
            Value = value;
            MaskStr = mask;
        }

        public override string ToString()
        {
            return string.Format(MaskStr, Value);
        }
    }
}

namespace LiDarHelper.Public.Function
{
    public static class IrPublicExpand
    {
        public static int ToInt(this string text, int def)
        {
            return int.TryParse(text?.Trim(), out int value) ? value : def;
        }
    }
}

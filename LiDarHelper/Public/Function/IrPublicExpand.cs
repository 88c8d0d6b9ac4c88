/*
 * Parses trimmed text as an integer, giving def for null or unparsable text.
 */
namespace LiDarHelper.Public.Function
{
    public static class IrPublicExpand
    {
        public static int ToInt(this string text, int def = 0)
        {
            return int.TryParse(text?.Trim(), out int value) ? value : def;
        }
    }
}

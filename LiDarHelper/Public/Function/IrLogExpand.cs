/*
 * Extension methods log exceptions and strings to the console; each passes its level to Write,
 * which prefixes local time to the millisecond.
 */
using System;

namespace LiDarHelper.Public.Function
{
    /// <summary>Log lines on the console: time, level, tag and text.</summary>
    public static class IrLogExpand
    {
        public static void ToError(this Exception ex, string tag = "")
        {
            // A null exception yields an empty message.
            Write("ERROR", tag, ex?.ToString());
        }

        public static void ToError(this string msg, string tag = "")
        {
            Write("ERROR", tag, msg);
        }

        public static void ToDebug(this string msg, string tag = "")
        {
            Write("DEBUG", tag, msg);
        }

        private static void Write(string level, string tag, string text)
        {
            // Tag and text join without a space.
            Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {tag}{text}");
        }
    }
}

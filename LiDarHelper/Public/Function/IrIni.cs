using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LiDarHelper.Public.Function
{
    /// <summary>
    /// Settings: an ini file (lines "[section]" and "key=value") beside the program,
    /// SafetyDesigner.ini, section Main unless another file or section is named.
    /// </summary>
    public static class IrIni
    {
        private static readonly object Gate = new object();

        public static string DefaultFile => AppDomain.CurrentDomain.BaseDirectory + "SafetyDesigner.ini";

        public static bool ReadBoolean(string key, bool def = false, string file = "", string section = "Main")
        {
            var text = ReadString(key, null, file, section);
            if (bool.TryParse(text, out var value)) return value;
            return int.TryParse(text, out var number) ? number != 0 : def;
        }

        /// <summary>The value of key, or def when the file, section or key is missing.</summary>
        public static string ReadString(string key, string def = "", string file = "", string section = "Main")
        {
            lock (Gate)
            {
                var lines = Lines(file);
                var (start, end) = Section(lines, section);
                for (var i = start; i < end; i++)
                    if (string.Equals(KeyOf(lines[i]), key, StringComparison.OrdinalIgnoreCase)) return lines[i].Substring(lines[i].IndexOf('=') + 1).Trim();
                return def;
            }
        }

        /// <summary>Sets key to value, adding the key and the section when missing.</summary>
        public static void WriteString(string key, string value, string file = "", string section = "Main")
        {
            lock (Gate)
            {
                var lines = Lines(file);
                var (start, end) = Section(lines, section);
                if (start < 0)
                {
                    lines.Add($"[{section}]");
                    start = end = lines.Count;
                }
                var index = Enumerable.Range(start, end - start).FirstOrDefault(i => string.Equals(KeyOf(lines[i]), key, StringComparison.OrdinalIgnoreCase), -1);
                if (index >= 0) lines[index] = $"{key}={value}";
                else lines.Insert(end, $"{key}={value}");
                File.WriteAllLines(string.IsNullOrEmpty(file) ? DefaultFile : file, lines);
            }
        }

        private static List<string> Lines(string file)
        {
            var path = string.IsNullOrEmpty(file) ? DefaultFile : file;
            return File.Exists(path) ? File.ReadAllLines(path).ToList() : new List<string>();
        }

        /// <summary>First line after the header and the line that ends the section; (-1, -1) when absent.</summary>
        private static (int, int) Section(List<string> lines, string section)
        {
            var start = lines.FindIndex(l => l.Trim().Equals($"[{section}]", StringComparison.OrdinalIgnoreCase));
            if (start < 0) return (-1, -1);
            var end = lines.FindIndex(start + 1, l => l.TrimStart().StartsWith("["));
            // Blank lines at the end of the section stay after keys added to it.
            end = end < 0 ? lines.Count : end;
            while (end > start + 1 && string.IsNullOrWhiteSpace(lines[end - 1])) end--;
            return (start + 1, end);
        }

        private static string KeyOf(string line)
        {
            var i = line.IndexOf('=');
            return i < 0 || line.TrimStart().StartsWith(";") ? null : line.Substring(0, i).Trim();
        }
    }
}

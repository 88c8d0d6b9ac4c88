// Stand-in for PdfiumViewer's PdfDocument: it reads the page sizes (MediaBox) of a PDF file and
// renders every page as a blank bitmap of the asked size; it draws no page content.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace PdfiumViewer
{
    /// <summary>
    /// Render options; Transparent leaves the page background transparent instead of white.
    /// </summary>
    [Flags]
    public enum PdfRenderFlags
    {
        Transparent = 0x1000
    }

    /// <summary>
    /// A loaded PDF document: its page sizes in points (1/72 inch), in file order.
    /// </summary>
    public class PdfDocument : IDisposable
    {
        private readonly List<SizeF> pageSizes = new List<SizeF>();

        private PdfDocument(string text)
        {
            foreach (Match m in Regex.Matches(text, @"/MediaBox\s*\[\s*([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s*\]"))
            {
                float Num(int i) => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture);
                pageSizes.Add(new SizeF(Num(3) - Num(1), Num(4) - Num(2)));
            }
        }

        /// <summary>
        /// Loads the file; a file that is not a PDF with at least one page throws.
        /// </summary>
        public static PdfDocument Load(string path)
        {
            var text = Encoding.Latin1.GetString(File.ReadAllBytes(path));
            var document = new PdfDocument(text);
            if (!text.StartsWith("%PDF-") || document.pageSizes.Count == 0)
                throw new InvalidDataException("Not a PDF document: " + path);
            return document;
        }

        /// <summary>
        /// Renders the page at the page's own size scaled to dpiX/dpiY.
        /// </summary>
        public Image Render(int page, float dpiX, float dpiY, PdfRenderFlags flags)
        {
            var size = pageSizes[page];
            return Blank((int) Math.Round(size.Width * dpiX / 72), (int) Math.Round(size.Height * dpiY / 72),
                dpiX, dpiY, (flags & PdfRenderFlags.Transparent) != 0);
        }

        /// <summary>
        /// Renders the page into a bitmap of width x height pixels.
        /// </summary>
        public Image Render(int page, int width, int height, float dpiX, float dpiY, bool forPrinting)
        {
            if (page < 0 || page >= pageSizes.Count) throw new ArgumentOutOfRangeException(nameof(page));
            return Blank(width, height, dpiX, dpiY, false);
        }

        private static Image Blank(int width, int height, float dpiX, float dpiY, bool transparent)
        {
            var bitmap = new Bitmap(width, height);
            bitmap.SetResolution(dpiX, dpiY);
            if (!transparent)
                using (var g = Graphics.FromImage(bitmap))
                    g.Clear(Color.White);
            return bitmap;
        }

        public void Dispose()
        {
            pageSizes.Clear();
        }
    }
}

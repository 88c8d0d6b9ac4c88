using System;
using System.Drawing;
using System.IO;
using System.Linq;

namespace LiDarHelper.BinObj.Base
{
    /// <summary>
    /// One bank (group) of areas. Image layout: BankId (uint16), area count (byte), each area
    /// (<see cref="AreaObj"/>).
    /// </summary>
    public class BankObj
    {
        private Brush[] areaBrush;

        public BankObj()
        {
            Areas = new[] { NewArea(), NewArea(), NewArea() };
        }

        public ushort BankId { get; set; }

        public AreaObj[] Areas { get; set; }

        /// <summary>
        /// Fill of each area, in step with <see cref="Areas"/>: 0 is OSSD1 (red), 1 is OSSD2
        /// (yellow), 2 is SSD (blue). Made on first use: GDI+ is not touched before.
        /// </summary>
        public Brush[] AreaBrush => areaBrush ??= new Brush[]
        {
            new SolidBrush(Color.FromArgb(160, 239, 83, 80)),
            new SolidBrush(Color.FromArgb(160, 255, 213, 79)),
            new SolidBrush(Color.FromArgb(160, 128, 222, 234))
        };

        /// <summary>A new area of this bank's kind.</summary>
        protected virtual AreaObj NewArea()
        {
            return new AreaObj();
        }

        /// <summary>
        /// Thumbnail of the bank: every area's mask, filled with its brush, around the scanner at
        /// the centre. Scaled so the farthest point fits; plot Y points up.
        /// </summary>
        public Image GetImage()
        {
            const int size = 120;
            var bitmap = new Bitmap(size, size);
            var extent = Math.Max(1f, Areas.SelectMany(a => a.Mask.Masks).Select(p => Math.Max(Math.Abs(p.X), Math.Abs(p.Y))).DefaultIfEmpty().Max());
            var scale = (size / 2f - 2) / extent;
            using var graphics = Graphics.FromImage(bitmap);
            // Drawn last to first, so OSSD1 lies on top.
            for (var i = Math.Min(Areas.Length, AreaBrush.Length) - 1; i >= 0; i--)
            {
                var points = Areas[i].Mask.Masks.Select(p => new PointF(size / 2f + p.X * scale, size / 2f - p.Y * scale)).ToArray();
                if (points.Length >= 3) graphics.FillPolygon(AreaBrush[i], points);
                else if (points.Length == 2)
                {
                    using var pen = new Pen(AreaBrush[i], 2);
                    graphics.DrawLines(pen, points);
                }
            }
            graphics.FillEllipse(Brushes.Black, size / 2f - 2, size / 2f - 2, 4, 4);
            return bitmap;
        }

        internal virtual void Write(BinaryWriter writer)
        {
            writer.Write(BankId);
            writer.Write((byte)Areas.Length);
            foreach (var area in Areas) area.Write(writer);
        }

        internal virtual void Read(BinaryReader reader)
        {
            BankId = reader.ReadUInt16();
            var areas = new AreaObj[reader.ReadByte()];
            for (var i = 0; i < areas.Length; i++)
            {
                areas[i] = NewArea();
                areas[i].Read(reader);
            }
            Areas = areas;
        }
    }
}

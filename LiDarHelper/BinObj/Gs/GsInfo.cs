using System;

namespace LiDarHelper.BinObj.Gs
{
    /// <summary>
    /// Project information of a GS/VB image. Image layout: SerialNo, Connector, Author, Name (32
    /// bytes of text each), Date (20 bytes of text, yyyy-MM-ddTHH:mm:ss), Notes (128 bytes of
    /// text). ModelId is the header's model id.
    /// </summary>
    public class GsInfo
    {
        public int ModelId { get; set; }
        public string SerialNo { get; set; } = "";
        public string Connector { get; set; } = "";
        public string Author { get; set; } = "";
        public string Name { get; set; } = "";
        public DateTime Date { get; set; } = DateTime.Now;
        public string Notes { get; set; } = "";
    }
}

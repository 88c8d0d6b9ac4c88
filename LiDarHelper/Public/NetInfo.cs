using System.Windows.Media;
using LiDarHelper.LiDarObject.Base;

namespace LiDarHelper.Public
{
    /// <summary>
    /// A scanner model or a found scanner. Built from a plug-in it is a model entry (IP and
    /// SerialNo stay null: an offline model); <see cref="SearchLiDar"/> fills the rest from the
    /// scanner's description.
    /// </summary>
    public class NetInfo
    {
        public NetInfo()
        {
        }

        public NetInfo(LiDarBase plugin)
            : this(plugin.ModelName, plugin.ModelId)
        {
            BinPort = plugin.BinPort;
            Icon = plugin.Icon;
        }

        public NetInfo(string model, int modelId)
        {
            Model = model;
            ModelID = modelId;
        }

        /// <summary>Address of the scanner.</summary>
        public string IP { get; set; }

        /// <summary>"ip:port" the scanner sends its stream to.</summary>
        public string Host { get; set; }

        /// <summary>Local address the scanner was found from.</summary>
        public string Bind { get; set; }

        public string SerialNo { get; set; }
        public string Model { get; set; }
        public int ModelID { get; set; }
        public string PartNo { get; set; }
        public string SoftVer { get; set; }

        /// <summary>TFTP port of the bank image.</summary>
        public int BinPort { get; set; } = 69;

        public ImageSource Icon { get; set; }
    }
}

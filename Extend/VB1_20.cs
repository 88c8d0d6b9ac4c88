/*
 * Defines the VB1-20 model on top of VB1_x: it sets the name and numeric id, then loads an icon
 * keyed by that id, with a fixed image as a fallback.
 */
using LiDarHelper.LiDarObject._2D;
using System;
using System.Windows.Media.Imaging;

namespace Extend
{
    public class VB1_20 : VB1_x
    {
        public VB1_20() : base()
        {
            ModelName = "VB1-20";
            ModelId = 0x0141;

            try
            {
                // ModelId is formatted in decimal, so 0x0141 loads 321.png.
                Icon = new BitmapImage(new Uri(
                    string.Format("pack://application:,,,/LiDarHelper;component/Plugin/Resources/{0}.png", ModelId),
                    UriKind.RelativeOrAbsolute));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                // If loading fails, the exception is logged and 577.png is used, so the model
                // still gets an icon.
                Icon = new BitmapImage(new Uri(
                    "pack://application:,,,/LiDarHelper;component/Plugin/Resources/577.png",
                    UriKind.RelativeOrAbsolute));
            }
        }
    }
}

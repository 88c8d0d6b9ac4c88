/*
 * Defines the VFD1-10 model on top of VFD_X: it sets the name and numeric id, then loads an icon
 * keyed by that id, with a fixed image as a fallback.
 */
using LiDarHelper.LiDarObject._2D;
using System;
using System.Windows.Media.Imaging;

namespace Extend
{

    public class VFD1_10 : VFD_X
    {
        public VFD1_10() : base()
        {
            ModelName = "VFD1-10";
            ModelId = 0x0241;
            try
            {
                // ModelId is formatted in decimal, so 0x0241 loads 577.png.
                Icon = new BitmapImage(new Uri(
                    string.Format("pack://application:,,,/LiDarHelper;component/Plugin/Resources/{0}.png", ModelId),
                    UriKind.RelativeOrAbsolute));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                // After any load exception is logged, the icon is loaded again from the fixed
                // 577.png path.
                Icon = new BitmapImage(new Uri(
                    "pack://application:,,,/LiDarHelper;component/Plugin/Resources/577.png",
                    UriKind.RelativeOrAbsolute));
            }

        }
    }
}

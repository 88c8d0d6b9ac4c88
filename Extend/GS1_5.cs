/*
 * Defines the GS1-5 model on top of Gs_x: it sets the model name, numeric id and angle range, then
 * loads an icon keyed by that id.
 */
using LiDarHelper.LiDarObject._2D;
using System;
using System.Windows.Media.Imaging;

namespace Extend
{
    public class GS1_5 : Gs_x
    {
        public GS1_5() : base()
        {
            ModelName = "GS1-5";
            ModelId = 0x0301;
            StartAng = 4500;
            EndAng = 31500;
            try
            {
                // ModelId is formatted in decimal, so 0x0301 loads 769.png.
                Icon = new BitmapImage(new Uri(
            string.Format("pack://application:,,,/LiDarHelper;component/Plugin/Resources/{0}.png", ModelId),
            UriKind.RelativeOrAbsolute));
            }
            catch (Exception ex)
            {
                // If the image fails to load, the exception is logged and this model has no icon.
                Console.WriteLine(ex);
                Icon = null;
            }
        }
    }

}

/*
 * About dialog that, once loaded, shows the executing assembly's version and a logo icon chosen by
 * the OEM name from Resources/public.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;

namespace SafetyDesigner.ItemGrid
{
    public partial class FrmAbout : Window
    {
        public FrmAbout()
        {
            InitializeComponent();
           
        }

        private void FrmAbout_OnLoaded(object sender, RoutedEventArgs e)
        {
            LabVer.Content = string.Format("Version:{0}", Assembly.GetExecutingAssembly().GetName().Version);
            // The icon file name is built from Model.Oem verbatim, e.g. Oem "LIDAR" gives
            // ".../Resources/public/LIDAR_logo.ico".
            Img.Source = new BitmapImage(new Uri(string.Format("pack://application:,,,/SafetyDesigner;component/Resources/public/{0}_logo.ico", Public.Model.Oem), UriKind.RelativeOrAbsolute));
        }
    }
}

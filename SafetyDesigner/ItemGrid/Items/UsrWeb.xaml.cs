/*
 * Wraps a browser control that displays a local file.
 */
using System;
using System.IO;
using System.Windows.Controls;
using LiDarHelper.Public.Function;

namespace SafetyDesigner.ItemGrid.Items {
    /// <summary>
    /// UsrWeb.xaml 的交互逻辑
    /// </summary>
    public partial class UsrWeb : UserControl {

        public UsrWeb() {
            InitializeComponent();
        }

        /// <summary>
        /// 加载文件
        /// </summary>
        public void Load(string fileName) {
            try {
                // Navigates only when the file exists and does nothing for a missing path. new Uri
                // needs an absolute path, so a relative path that File.Exists accepts throws here
                // and is passed to ToError instead of being rethrown.
                if (File.Exists(fileName))
                    web.Navigate(new Uri(fileName));
            }
            catch (Exception ex) {
                ex.ToError();
            }
        }

    }
}

using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LiDarHelper.Public;

namespace LiDarHelper.Plugin.ResetConfig
{
    /// <summary>
    /// Finds the scanners of the listed models and sends the mode command ("FactoryReset" or
    /// "Net Config Recovery") to the one the user picks; the scanner's reply is shown below.
    /// </summary>
    public partial class FrmResetConfig : Window
    {
        private readonly string mode;
        private readonly SearchLiDar search = new SearchLiDar();

        public FrmResetConfig(string mode, List<NetInfo> models)
        {
            InitializeComponent();
            this.mode = mode;
            Title = mode;
            btnSend.Content = mode;
            // Found scanners arrive off the UI thread; models not in the list are left out.
            search.NewLiDar += (s, info) => Dispatcher.Invoke(() =>
            {
                if (models.Exists(m => m.ModelID == info.ModelID))
                    lstBox.Items.Add(new ListBoxItem {Content = info.Model + "   " + info.IP, Tag = info});
            });
            Loaded += (s, e) => search.Start();
            Closed += (s, e) => search.Dispose();
        }

        private void BtnFind_OnClick(object sender, RoutedEventArgs e)
        {
            lstBox.Items.Clear();
            search.Start();
        }

        private void BtnSend_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(lstBox.SelectedItem is ListBoxItem {Tag: NetInfo info}))
            {
                tip.Text = "Select a scanner first.";
                return;
            }
            if (MessageBox.Show(this, mode + ": " + info.Model + " " + info.IP + "?", mode, MessageBoxButton.YesNo)
                != MessageBoxResult.Yes) return;
            var reply = LiDarCmd.SendCrptyStr(mode, info.IP);
            tip.Text = string.IsNullOrEmpty(reply) ? "No answer from " + info.IP : reply;
        }
    }
}

using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using LiDarHelper.Public;
using LiDarHelper.Public.Net.TFTP;
using Microsoft.Win32;

namespace LiDarHelper.Plugin.Upgrade
{
    /// <summary>
    /// Finds the scanners in the network and sends a chosen firmware file to the one the user picks,
    /// by TFTP on the BinPort of its model; the scanner keeps the file under its own name.
    /// </summary>
    public partial class FrmUpgrade : Window
    {
        private readonly SearchLiDar search = new SearchLiDar();
        private TftpSession tftp;

        public FrmUpgrade()
        {
            InitializeComponent();
            // Found scanners arrive off the UI thread; only models with a plug-in (and so a BinPort)
            // are listed.
            var plugins = new OleLiDarFactory().PluginsList.Select(p => new NetInfo(p)).ToList();
            search.NewLiDar += (s, info) => Dispatcher.Invoke(() =>
            {
                var plugin = plugins.Find(p => p.ModelID == info.ModelID);
                if (plugin == null) return;
                info.BinPort = plugin.BinPort;
                lstBox.Items.Add(new ListBoxItem {Content = info.Model + "   " + info.IP, Tag = info});
            });
            Loaded += (s, e) => search.Start();
            // Closing mid-transfer ends the transfer with the session.
            Closed += (s, e) =>
            {
                search.Dispose();
                tftp?.Dispose();
            };
        }

        private void BtnFind_OnClick(object sender, RoutedEventArgs e)
        {
            lstBox.Items.Clear();
            search.Start();
        }

        private void BtnFile_OnClick(object sender, RoutedEventArgs e)
        {
            var dlg = new OpenFileDialog();
            if (dlg.ShowDialog(this) == true) labFile.Text = dlg.FileName;
        }

        private void BtnUpgrade_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(lstBox.SelectedItem is ListBoxItem {Tag: NetInfo info}) || !File.Exists(labFile.Text))
            {
                tip.Text = "Select a scanner and a firmware file first.";
                return;
            }
            var data = File.ReadAllBytes(labFile.Text);
            var name = Path.GetFileName(labFile.Text);
            btnUpgrade.IsEnabled = false;
            pb.Value = 0;
            tip.Text = "";
            tftp = new TftpSession {Port = info.BinPort};
            tftp.Transferring += (transferred, total) => Dispatcher.Invoke(() => pb.Value = transferred * 100.0 / total);
            tftp.TransferFailed += (code, msg) => Dispatcher.Invoke(() => tip.Text = string.Format("ErrCode[{0}]:{1}", code, msg));
            tftp.TransferFinished += () => Dispatcher.Invoke(() => tip.Text = "Transfer Finished");
            var session = tftp;
            Task.Run(() => session.Put(data, name, info.IP, TftpSession.Modes.Octet, 512)).ContinueWith(t =>
                Dispatcher.Invoke(() =>
                {
                    if (t.Exception != null) tip.Text = t.Exception.GetBaseException().Message;
                    session.Dispose();
                    btnUpgrade.IsEnabled = true;
                }));
        }
    }
}

/*
 * Reads SafeAreaBank.bin from a device over TFTP into the public Data field while a modal window
 * shows progress. Loading the window starts a worker thread. The thread opens a session with
 * Timeout 30, hooks its events to UI updates through the Dispatcher, calls Get, and disposes the
 * session in finally. A finished transfer closes the window, and the Close button sets Data to
 * null before closing.
 */
using System;
using System.Windows;
using System.Windows.Input;
using LiDarHelper.Public.Function;
using LiDarHelper.Public.Net.TFTP;
using SafetyDesigner.I18n;
using Thread = System.Threading.Thread;

namespace SafetyDesigner.BinObj.Base
{
    /// <summary>
    /// FrmUpLoad.xaml 的交互逻辑
    /// </summary>
    public partial class FrmUpLoad : Window, IDisposable
    {
        private Thread thread;
        private TftpSession tftp;

        public byte[] Data;
        /// <summary>
        /// Progress is measured against this fixed 1048576 rather than the total the session
        /// reports. For example, 524288 bytes received shows "50.00 % Completed".
        /// </summary>
        private readonly float Len = 1048576F;
        private readonly string Ip;
        private readonly int Port = 69;

        /// <summary>
        /// The private constructor only runs InitializeComponent. The public one chains to it and
        /// then stores the address and port.
        /// </summary>
        private FrmUpLoad()
        {
            InitializeComponent();
        }

        public FrmUpLoad(string ip, int port = 69) : this()
        {
            Ip = ip;
            Port = port;
        }

        private void FrmOnLoad(object sender, RoutedEventArgs e)
        {
            labUpload.Content = Lang.ToI18N("LiDar Bank UpLoad");
            thread = new Thread(() =>
            {
                Console.WriteLine("UpLoad from liDar[" + Ip + "]");
                tftp = new TftpSession {Timeout = 30, Port = Port};
                try
                {
                    tftp.Transferring += (transferred, total) =>
                    {
                        Dispatcher.Invoke(() =>
                        {
                            lab.Content = string.Format("{0:P2} Completed", transferred / Len);
                            // The bar maximum is reset on every event to Len + 1, so at 1048576
                            // bytes the bar stops one unit short of full.
                            pb.Maximum = Len + 1;
                            pb.Value = transferred;
                        });
                    };
                    tftp.TransferFailed += (code, msg) =>
                    {
                        // A failure only shows the code and message, and the window stays open
                        // until the user closes it.
                        Dispatcher.Invoke(() => { return tip.Text = string.Format("ErrCode[{0}] {1}", code, msg); });
                    };
                    tftp.TransferFinished += () => { Dispatcher.Invoke(Close); };
                    tftp.Get(out Data, "SafeAreaBank.bin", Ip, TftpSession.Modes.Octet, 512);
                }
                catch (Exception ex)
                {
                    IrLogExpand.ToDebug(ex.Message, "FrmUpLoad:");
                    Dispatcher.Invoke(() => tip.Text = ex.Message);
                }
                finally
                {
                    // The session is disposed whether Get returns normally or throws.
                    tftp.Dispose();
                }
            });
            thread.Start();
        }


        private void UIElement_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            Data = null;
            // Dispose ends a running transfer before the window closes.
            Dispose();
            Close();
        }

        public void Dispose()
        {
            // Disposing the TFTP session ends the transfer, so the thread ends too.
            tftp?.Dispose();
        }

        private void FrmOnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Dispose();
        }
    }
}

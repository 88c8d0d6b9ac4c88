/*
 * Sends a byte array to a device over TFTP in a modal progress window, and closes the window when
 * the session reports the send finished. Work starts once the window has loaded. A dedicated
 * thread opens the session and calls Put, while a thread-pool loop fills the first part of the bar
 * during the initial wait. The session's events switch the bar to real progress, show error text,
 * or close the window, each marshalled to the UI thread with Dispatcher.Invoke. The bar runs to
 * 120: the timed pre-fill owns 0 to 20 and the transfer owns 20 to 120.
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
    /// FrmDownLoad.xaml 的交互逻辑
    /// </summary>
    public partial class FrmDownLoad : Window, IDisposable
    {
        private Thread thread;
        private TftpSession tftp;
        public FrmDownLoad(byte[] data, string fileName, string ip, int port = 69)
        {
            InitializeComponent();
            labDownLoad.Content = Lang.ToI18N("LiDar Bank DownLoad");
            pb.Maximum = 120;
            this.Loaded += (sender, e) =>
            {
                thread = new Thread(() =>
                {
                    IrLogExpand.ToDebug(string.Format("Download {0}[size:{1}] to liDar[{2}]", fileName, data.Length, ip));
                    // This flag is shared by the worker, the pre-fill loop and all three event
                    // handlers. Any transfer event sets it false, which ends the pre-fill loop on
                    // its next check.
                    var preFilling = true;
                    try
                    {
                        // The ClearTime setting, 40 when unset, serves as the session timeout and
                        // as the pre-fill duration in seconds. Values below 2 are raised to 2.
                        var clearTime = IrCommon.ReadInt("ClearTime", 40);
                        if (clearTime < 2) clearTime = 2;

                        using (tftp = new TftpSession {Timeout = clearTime, Port = port})
                        {
                            System.Threading.ThreadPool.QueueUserWorkItem(callBack =>
                            {
                                var start = DateTime.Now;
                                // The loop redraws about every 100 ms and stops at clearTime
                                // seconds or as soon as preFilling turns false, whichever comes
                                // first.
                                while ((DateTime.Now - start).TotalSeconds < clearTime && preFilling)
                                {
                                    var elapsed = (DateTime.Now - start).TotalSeconds;
                                    this.Dispatcher.Invoke(() =>
                                    {
                                        // Pre-fill is elapsed/clearTime scaled to 0.2. With
                                        // clearTime 40 and 10 s elapsed, 10/40*0.2 = 0.05, so the
                                        // label reads 5 % and the bar sits at 5 of 120.
                                        double transferring = elapsed / clearTime * 0.2F;
                                        lab.Content = string.Format("{0:P0} Transferring", transferring);
                                        pb.Value = transferring * 100;
                                    });
                                    Thread.Sleep(100);
                                }
                            });
                            tftp.Transferring += (transferred, total) =>
                            {
                                preFilling = false;
                                this.Dispatcher.Invoke(() =>
                                {
                                    // Real progress maps onto 20 to 120. With 256 of 512 bytes
                                    // sent, progress is 0.5, the label shows 0.5*0.8+0.2 = 60 %
                                    // and the bar is set to 70. Multiplying total by 1F makes the
                                    // division floating-point.
                                    var progress = transferred / (total * 1F);
                                    lab.Content = string.Format("{0:P0} Transferring", progress * 0.8 + 0.2);
                                    pb.Value = progress * 100F + 20;
                                });
                            };
                            tftp.TransferFailed += (code, msg) =>
                            {
                                preFilling = false;
                                this.Dispatcher.Invoke(() =>
                                {
                                    // Code 7 gets a translated password message in place of the
                                    // text sent with the failure. Every other code shows that
                                    // text, and the window stays open.
                                    if (code == 7)
                                        return tip.Text = string.Format("ErrCode[{0}]:{1}", code,
                                            Lang.ToI18N("Password Error!"));
                                    return tip.Text = string.Format("ErrCode[{0}]:{1}", code, msg);
                                });
                            };
                            tftp.TransferFinished += () =>
                            {
                                preFilling = false;
                                this.Dispatcher.Invoke(() =>
                                {
                                    tip.Text = Lang.ToI18N("Transfer Finished");
                                    // Close raises the closing handler, which disposes the
                                    // session.
                                    Close();
                                });
                            };
                            // Octet mode sends the bytes unchanged, and 512 is passed as the block
                            // size.
                            tftp.Put(data, fileName, ip, TftpSession.Modes.Octet, 512);
                            tftp.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed send stops the pre-fill and shows its reason, as a refusal does.
                        preFilling = false;
                        IrLogExpand.ToError(ex, "FrmDownLoad:");
                        this.Dispatcher.Invoke(() => tip.Text = ex.Message);
                    }
                });
                thread.Start();
            };
        }

        /// <summary>
        /// DragMove throws unless the left button is down, which is why the button state is checked
        /// first.
        /// </summary>
        private void UIElement_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public void Dispose()
        {
            // Closing disposes the TFTP session, so closing mid-transfer ends the send and its thread.
            tftp?.Dispose();
        }

        private void FrmDownLoad_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Dispose();
        }
    }
}

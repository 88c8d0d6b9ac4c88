/*
 * Shows a live monitoring page for the selected LiDAR, using the flash object passed in to map the
 * device's reported input to a bank. On load, it builds a view-only plot for a model-specific
 * LiDAR from Model.LiDarFactory and subscribes to safe-zone events when that LiDAR implements
 * ISafeLiDar. Each event is marshalled to the UI thread, switches Model.CurrentBank when the input
 * changes, refreshes the output indicators, and stores the RPM and point count. LangUpdate formats
 * those values, plus response and restore times for Vf banks. The page menu offers actions that
 * depend on the flash type.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Gs;
using LiDarHelper.BinObj.Vb;
using LiDarHelper.BinObj.Vf;
using LiDarHelper.LiDarObject.Base;
using LiDarHelper.LiDarObject._2D;

using System.Threading;
using LiDarHelper.Interface;
using LiDarHelper.Public;
using LiDarHelper.Public.Function;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.I18n;
using SafetyDesigner.ItemGrid.ConfigItem;
using SafetyDesigner.ItemGrid.FindItems;
using PdfiumViewer;
using SafetyDesigner.BinObj.Gs;
using SafetyDesigner.BinObj.Vb;
using SafetyDesigner.BinObj.Vf;
using SafetyDesigner.Properties;
using SafetyDesigner.Public;
using System.Collections.Generic;
using System.Windows.Shapes;
using Path = System.Windows.Shapes.Path;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
using Label = System.Windows.Controls.Label;
using MessageBox = System.Windows.MessageBox;
using System.Diagnostics;

namespace SafetyDesigner.ItemGrid
{
    /// <summary>
    /// LiDarShow.xaml 的交互逻辑
    /// </summary>
    public partial class LiDarShow : UsrControl
    {
        /// <summary>
        /// Bank source for the whole page. SafeZoneReceive indexes its Banks by the device input,
        /// and GetMenu chooses entries by its type.
        /// </summary>
        protected FlashObj FlashBin;
        /// <summary>
        /// Written with Interlocked inside the event's UI callback and read by LangUpdate to fill
        /// the RPM and point labels.
        /// </summary>
        private int rpm;
        private int count;

        protected LiDarShow()
        {
            InitializeComponent();
        }

        public LiDarShow(FlashObj bin)
            : this()
        {
            FlashBin = bin;
        }


        private void LiDarShow_Loaded(object sender, RoutedEventArgs e)
        {
            // No bank is current until the first safe-zone event, so the LangUpdate call below
            // hides the Vf panel.
            Model.CurrentBank = null;
            LangUpdate();
            ThisBank.SetOutputGs(byte.MaxValue);

            liDarItem.Child = new FindLiDarItem(Model.CurrentLiDar) { IsEnabled = false };
            
            // Only a LiDAR implementing ISafeLiDar gets a view and an event subscription. For any
            // other LiDAR, the page shows no plot.
            var lidar = Model.LiDarFactory.Create(Model.CurrentLiDar.ModelID);

            if (lidar is ISafeLiDar)
            {
                var safeLiDar = (ISafeLiDar)lidar;
                safeLiDar.SafeZoneReceive += SafeLiDar_SafeZoneReceive;
                var view = new UsrViewOnly(lidar);
                view.CfView.AddPolygon = false;
                view.CfView.PlotInit();
                view.ConnLiDar();
                View.Child = view;
                // ShowMode gets false only for model 289.
                view.CfView.ShowMode(FlashBin.ModelId != 289);
                // Called last, once the handler is attached and the view is in place.
                safeLiDar.CheckSafeZone();
            }
            
            // Models other than Gs_x relabel the three indicators as generic outputs in black.
            if (!(lidar is Gs_x))
            {
                ThisBank.OSSD1.Foreground = ThisBank.OSSD2.Foreground = ThisBank.SSD.Foreground = Brushes.Black;
                ThisBank.OSSD1.Content = "OUT 1";
                ThisBank.OSSD2.Content = "OUT 2";
                ThisBank.SSD.Content = "OUT 3";
            }
        }

        /// <summary>
        /// Starts at ushort.MaxValue, which the guard below never lets through, so the first valid
        /// input always selects a bank.
        /// </summary>
        private ushort lastInput = ushort.MaxValue;
        private void SafeLiDar_SafeZoneReceive(object sender, SafeZoneEventArgs e)
        {
            // Events with no input (ushort.MaxValue) or an input past the last bank are ignored,
            // keeping Banks[e.Input] in range; for example, with 16 banks, input 16 is dropped.
            if (e.Input != ushort.MaxValue && e.Input < FlashBin.Banks.Length)
            {
                IrLogExpand.ToDebug(string.Format("OnBankChanged:BankId Input[{0}]\t AreaId Output[{1}]", e.Input, e.Output), "");


                Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        //切换Bank
                        if (e.Input != lastInput)
                        {
                            // The bank and the OnBankChanged notice change only when the input
                            // differs. Brushes and outputs below refresh on every event.
                            lastInput = e.Input;
                            Model.CurrentBank = FlashBin.Banks[lastInput];
                            Model.OnBankChanged(Model.CurrentBank);
                            ThisBank.Id = lastInput.ToString();
                            ThisBank.Bank = Model.CurrentBank;
                        }
                        //保护区
                        ThisBank.SetBrush(Model.CurrentBank);
                        // A Vb flash uses the Vb output mapping. Every other flash type uses the
                        // Gs mapping.
                        if (FlashBin is VbFlash)
                        {
                            ThisBank.SetOutputVb(e.Output);
                        }
                        else
                        {

                            ThisBank.SetOutputGs(e.Output);
                        }
                        ThisBank.Update();
                        if (e.Data != null)
                        {

                            // RPM is the 16-bit value at byte 24 with its top bit cleared. The
                            // point count is the 16-bit value at byte 26. Both are read in
                            // BitConverter's machine byte order.
                            Interlocked.Exchange(ref rpm, BitConverter.ToUInt16(e.Data, 24) & 0x7FFF);
                            Interlocked.Exchange(ref count, BitConverter.ToUInt16(e.Data, 26));
                        }

                        // Also redraws the RPM, point and timing labels from the values just
                        // stored.
                        LangUpdate();
                    }
                    catch (Exception ex)
                    {
                        // Errors are logged inside the callback, so one bad event does not stop
                        // later updates.
                        ex.ToError("SafeLiDar_SafeZoneReceive:");
                    }
                }));
            }
        }

        /// <summary>
        /// Menu tags also serve as handler keys. The reset entry is named FactoryReset for Vf flash
        /// objects and Net Config Recovery otherwise. Firmware and web entries are added only for
        /// Vf, and the web entry only when an IP is known.
        /// </summary>
        public override List<UserMenuItem> GetMenu()
        {
            var menu = new List<UserMenuItem>();
            var item = new UserMenuItem { Tag = "UserManual", Header = "UserManual".ToI18N() };
            item.Click += Menu_OnClick;
            menu.Add(item);

            var str = "Net Config Recovery";
            if (FlashBin is VfFlash)
            {
                str = "FactoryReset";
            }
            var reset = new UserMenuItem { Tag = str, Header = str.ToI18N() };
            reset.Click += Menu_OnClick;
            menu.Add(reset);

            if (FlashBin is VfFlash)
            {
                var firmware = new UserMenuItem { Tag = "FirmwareUpgrade", Header = "FirmwareUpgrade".ToI18N() };
                firmware.Click += Menu_OnClick;
                menu.Add(firmware);

                if (Model.CurrentLiDar != null && !string.IsNullOrEmpty(Model.CurrentLiDar.IP))
                {
                    var web = new UserMenuItem { Tag = "LiDAR Web Page", Header = "LiDAR Web Page".ToI18N() };
                    web.Click += Menu_OnClick;
                    menu.Add(web);
                }
            }
            return menu;
        }

        protected override void Menu_OnClick(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu != null)
            {
                // Only the web entry is handled here, by opening the device's address through the
                // shell. Every other tag goes to the base handler.
                if (menu.Tag as string == "LiDAR Web Page")
                {
                    if (Model.CurrentLiDar != null && !string.IsNullOrEmpty(Model.CurrentLiDar.IP))
                    {
                        Process.Start(new ProcessStartInfo("http://" + Model.CurrentLiDar.IP) {UseShellExecute = true});
                    }
                }
                else
                {
                    base.Menu_OnClick(sender, e);
                }
            }
        }

        /// <summary>
        /// Releases the view created in Loaded, if there is one.
        /// </summary>
        public override void Dispose()
        {
            if (View.Child is IDisposable)
            {
                (View.Child as IDisposable).Dispose();
            }
        }

        public override void LangUpdate()
        {
            try
            {
                labMonitoring.Content = Lang.ToI18N("Monitoring");
                LabRpm.Content = string.Format("RPM: {0}", rpm);
                LabPointCount.Content = string.Format("{0}: {1}", Lang.ToI18N("Points"), count);

                var bank = Model.CurrentBank;
                if (bank is VfBank)
                {
                    var vf = (VfBank)bank;
                    LabDetectionCapability.Content = string.Format("{0}: {1}", Lang.ToI18N("DetectionCapability"), vf.SizeMin);
                    LabResponseTime.Content = string.Format("{0}: {1}", Lang.ToI18N("ResponseTime"), vf.StayTime);
                    // The RPM is bucketed by hundreds to choose the scan period. 1530 rpm gives
                    // stage 15 and 40 ms, 550 gives 100 ms, and 850 gives 66.7 ms. Any other
                    // stage, such as 7 for 700 rpm, gives 0 and so 0 ms times.
                    var rpmStage = Math.Floor((float)(rpm / 100));
                    float periodMs;
                    switch ((int)rpmStage)
                    {
                        case 5:
                        case 6:
                            periodMs = 100f;
                            break;
                        case 8:
                        case 9:
                            periodMs = 66.7f;
                            break;
                        case 14:
                        case 15:
                        case 16:
                            periodMs = 40f;
                            break;
                        default:
                            periodMs = 0;
                            break;
                    }
                    // Response spans StayTime + 1 periods and restore spans four periods; with
                    // StayTime 2 at 40 ms, they show 120 ms and 160 ms.
                    labResponse.Content = string.Format("{0}: {1:f0} ms", Lang.ToI18N("Response"), (vf.StayTime + 1) * periodMs);
                    labRestore.Content = string.Format("{0}: {1:f0} ms", Lang.ToI18N("Restore"), periodMs * 4);
                    vfInfo.Visibility = Visibility.Visible;
                }
                else if (bank is GsBinBank)
                {
                    // A GsBinBank, and any other bank including none, hides the Vf panel.
                    vfInfo.Visibility = Visibility.Collapsed;
                }
                else
                {
                    vfInfo.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception e)
            {
                // A failure is logged, and labels already set in this call keep their new text.
                e.ToError();
            }

        }
    }
}

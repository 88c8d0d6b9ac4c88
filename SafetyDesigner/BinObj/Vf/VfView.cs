/*
 * Shows and edits the zonesets of a VF-type flash image, each built from areas whose drawn masks
 * are picked from a toolbar. Update(FlashObj) rebuilds the bank list and selects the first entry.
 * Update() then fills the detection-size and stay-time combos from the current bank's allowed
 * arrays. Safe-zone packets from the lidar carry its speed, which is stored in rpm. UpdateRestore
 * turns that speed and the chosen stay time into the response and restore times shown under the
 * combos, both when a packet arrives and when the stay time changes.
 */
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.DwMask;
using LiDarHelper.BinObj.Vf;
using LiDarHelper.Interface;
using LiDarHelper.LiDarObject.Base;
using SafetyDesigner;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.I18n;
using SafetyDesigner.ItemGrid.Items;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SafetyDesigner.BinObj.Vf
{
    /// <summary>
    /// Interaction logic for VfView.xaml
    /// </summary>
    public partial class VfView : UserBaseView
    {
        /// <summary>
        /// 雷达转速
        /// </summary>
        private int rpm = 900;

        public VfView(LiDarBase liDar, FlashObj bin) : base(liDar, bin)
        {
            InitializeComponent();
        }

        protected override void OnLoaded(object sender, RoutedEventArgs e)
        {
            CfView.AddPolygon = false;
            // Subscribed on every load; the handler is taken off first, so a reload adds it once.
            if (OleLiDar is ISafeLiDar lidar)
            {
                lidar.SafeZoneReceive -= SafeLiDar_SafeZoneReceive;
                lidar.SafeZoneReceive += SafeLiDar_SafeZoneReceive;
            }
            base.OnLoaded(view, e);
            CfView.ShowMode(_bin.ModelId != 289);
            LangUpdate();
        }

        private void SafeLiDar_SafeZoneReceive(object sender, SafeZoneEventArgs e)
        {
            // The speed is the 16-bit value at byte offset 24 of the packet with its top bit
            // cleared. It is swapped atomically because the label is updated through the
            // dispatcher, which shows this handler can run off the UI thread.
            _ = System.Threading.Interlocked.Exchange(ref rpm, BitConverter.ToUInt16(e.Data, 24) & 0x7FFF);

            if (Model.CurrentBank is VfBank bankVf)
            {
                Dispatcher.Invoke(() => UpdateRestore(bankVf.StayTime));
            }
        }

        protected override void CfView_Changed(object sender, int id)
        {
            // Pushes the selected area of the current bank into the data panel, passing the id
            // given by the drawing view.
            Data.SetAreaData(Model.CurrentBank.Areas[AreaId], id);
            base.CfView_Changed(BankList, id);
        }

        protected override void Draw_OnClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is Border border)
            {
                // The clicked border's name, in any case, picks the new mask type, and the old
                // mask is replaced. An unmatched name keeps the mask but still redraws.
                AreaObj area = Model.CurrentBank.Areas[AreaId];
                switch (border.Name.ToLower())
                {
                    case "clear":
                        area.Mask = new DmBase();
                        break;

                    case "poly":
                        area.Mask = new DmPoly();
                        break;

                    case "poly_fix":
                        area.Mask = new DmPolyFix();
                        break;

                    case "rect":
                        area.Mask = new DmRect();
                        break;

                    case "rect_fix":
                        area.Mask = new DmRectFix();
                        break;

                    case "area":
                        // An outline mask is built from CfView.Cf and only while the lidar
                        // connection is open; otherwise the click changes nothing but the redraw.
                        if (OleLiDar?.IsOpen ?? false)
                        {
                            area.Mask = new DmOutline(CfView.Cf);
                        }
                        break;
                    case "line":
                        area.Mask = new DmLine();
                        break;
                    case "line_free":
                        area.Mask = new DmLineFree();
                        break;
                    case "sector":
                        area.Mask = new DmSector();
                        break;
                }
                CfView.Refresh();
                CfView.LoadDraw(area);
                CfView.LoadDraw(Model.CurrentBank, AreaId);
                // The id -1 is the same value Model_BankChanged sends, used here after the mask is
                // replaced.
                CfView_Changed(null, -1);
            }
        }

        protected override void Model_BankChanged(BankObj bank, int areaId)
        {
            base.Model_BankChanged(bank, areaId);
            // After the base handler switches bank, the data panel is reloaded for the new area
            // with id -1.
            Data.SetAreaData(bank.Areas[areaId], -1);
        }

        protected override void BankList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ListBox listBox)
            {
                if (listBox.SelectedItem is BankItem bankItem)
                {
                    // Only a real BankItem selection updates the header and reloads the combos.
                    // The event is marked handled in every case, so it does not bubble to parent
                    // controls.
                    base.BankList_OnSelectionChanged(sender, e);
                    grbConfig.Header = title.Content = $"{"Zoneset".ToI18N()}[{bankItem.Id}]";
                    Update();
                }
            }
            e.Handled = true;
        }

        #region base

        public override void LangUpdate()
        {
            Min.Title = "DetectionCapability".ToI18N();
            Sample.Title = "ResponseTime".ToI18N();
            Data.LangUpdate();
            foreach (var item in BankList.Items.OfType<ILangUpdate>())
            {
                item.LangUpdate();
            }
            if (BankList.SelectedItem is BankItem bankItem)
            {
                grbConfig.Header = title.Content = $"{"Zoneset".ToI18N()}[{bankItem.Id}]";
            }
            else
            {
                grbConfig.Header = title.Content = "Zoneset".ToI18N();
            }
            foreach (var item in spTool.Children.OfType<Border>())
            {
                // Each tool border's Tag holds the text key for its tooltip.
                item.ToolTip = Lang.ToI18N(item.Tag.ToString());
            }
        }

        private void OnComboTextChanged(object sender, string e)
        {
            if (sender is IUsrOut combo)
            {
                // Edits are ignored unless the current bank is a VfBank.
                if (Model.CurrentBank is VfBank vfBank)
                {
                    switch (e)
                    {
                        case "Min":
                            vfBank.SizeMin = (byte)combo.Text;
                            break;

                        case "Sample":
                            vfBank.StayTime = (byte)combo.Text;
                            // A new stay time also recomputes the response line straight away.
                            labTime.Visibility = Visibility.Visible;
                            UpdateRestore(vfBank.StayTime);
                            break;
                    }
                }
            }
        }

        public override bool Update(FlashObj flash)
        {
            _bin = flash;
            BankList.Items.Clear();
            // Every bank gets a fresh list item whose three output labels are reset to OUT 1–3 in
            // black.
            for (ushort i = 0; i < _bin.Banks.Length; i++)
            {
                BankItem bankItem = new(_bin.Banks[i])
                {
                    OSSD1 =
                    {
                        Content = "OUT 1",
                        Foreground = System.Windows.Media.Brushes.Black,
                    },
                    OSSD2 =
                    {
                        Content = "OUT 2",
                        Foreground = System.Windows.Media.Brushes.Black
                    },
                    SSD =
                    {
                        Content = "OUT 3",
                        Foreground = System.Windows.Media.Brushes.Black
                    }
                };
                bankItem.MenuEvent += Bank_MenuEvent;
                _ = BankList.Items.Add(bankItem);
            }
            // After the first bank is selected, Update() reloads the combos for the current bank.
            if (BankList.Items.Count > 0)
            {
                BankList.SelectedIndex = 0;
            }
            Update();
            return true;
        }

        public override void Update()
        {
            if (Model.CurrentBank is VfBank bank)
            {
                // Combo choices come from the bank's own allowed arrays, and its current value is
                // preselected.
                UsrValue[] times = new UsrValue[bank.StayTimeArray.Length];
                for (int i = 0; i < bank.StayTimeArray.Length; i++)
                {
                    times[i] = new UsrValue(bank.StayTimeArray[i], "{0}");
                }
                Sample.AddItem(times, bank.StayTime);

                UsrValue[] len = new UsrValue[bank.SizeMinArray.Length];
                for (int i = 0; i < bank.SizeMinArray.Length; i++)
                {
                    len[i] = new UsrValue(bank.SizeMinArray[i], "{0}");
                }
                Min.AddItem(len, bank.SizeMin);

                labTime.Visibility = Visibility.Visible;
                UpdateRestore(bank.StayTime);
            }
        }

        /// <summary>
        /// 根据停留时间与雷达转速更新恢复时间
        /// </summary>
        /// <param name="stayTime"></param>
        public void UpdateRestore(int stayTime)
        {
            // Rounds rpm to hundreds, so 900 rpm gives 9 and 1450 rpm gives 14 (14.5 rounds to
            // even, then hits the 14/15/16 case).
            var rpmHundreds = Math.Round(rpm / 100f, 0);
            // One scan period per speed band. A speed outside these bands gives 0, so both labels
            // read 0 ms.
            float stepMs = rpmHundreds switch
            {
                5 or 6 => 100,
                8 or 9 => 66.7f,
                14 or 15 or 16 => 40,
                _ => 0
            };
            // Response spans stayTime + 1 periods. For example, at 900 rpm with stay time 2 the
            // step is 66.7, giving 3 × 66.7 = 200.1, shown as 200 ms. Restore is always four
            // periods, 266.8, shown as 267 ms.
            labResponse.Content = $"{"Response".ToI18N()}: {(stayTime + 1) * stepMs:f0} ms";
            labRestore.Content = $"{"Restore".ToI18N()}: {stepMs * 4:f0} ms";
        }

        #endregion base
    }
}

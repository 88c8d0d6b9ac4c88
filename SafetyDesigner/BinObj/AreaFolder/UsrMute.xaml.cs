/*
 * Edits the muting settings of one GsBinArea. After Init supplies the flash image and the area,
 * LoadGsIo scans the flash's IO functions for mute input pairs that match the area's output
 * channel and lists them. It also copies the area's mute interval, maximum mute time and on/off
 * flag into the controls. Clicking the checkbox writes the flag and the chosen pair back, then
 * reloads; changing either time list writes its value straight into the area. Init must run before
 * any of this, since LoadGsIo and the handlers all read the stored area and flash.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Gs;
using SafetyDesigner.I18n;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;

namespace SafetyDesigner.BinObj.AreaFolder
{
    /// <summary>
    ///     UsrMute.xaml 的交互逻辑
    /// </summary>
    public partial class UsrMute : UserControl, ILangUpdate
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(UsrMute));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(nameof(Text), typeof(int), typeof(UsrMute));

        /// <summary>
        /// Mute intervals in seconds; the chosen Value is stored in MuteInterval unchanged.
        /// </summary>
        private readonly UsrValue[] interval =
        {
            new UsrValue(1, "{0} s"),
            new UsrValue(3, "{0} s"),
            new UsrValue(5, "{0} s"),
            new UsrValue(10, "{0} s")
        };

        /// <summary>
        /// Twelve consecutive safety inputs; each adjacent pair of entries forms the A and B inputs
        /// of a candidate mute pair.
        /// </summary>
        private readonly SafeInput[] inArray =
        {
            SafeInput.SafetyInput1,
            SafeInput.SafetyInput2,
            SafeInput.SafetyInput3,
            SafeInput.SafetyInput4,
            SafeInput.SafetyInput5,
            SafeInput.SafetyInput6,
            SafeInput.SafetyInput7,
            SafeInput.SafetyInput8,
            SafeInput.SafetyInput9,
            SafeInput.SafetyInput10,
            SafeInput.SafetyInput11,
            SafeInput.SafetyInput12
        };

        /// <summary>
        /// Maximum mute times in minutes; the area stores seconds, so 30 becomes 1800 and the 255
        /// "∞" entry becomes 15300, which still fits the ushort cast in the handler.
        /// </summary>
        private readonly UsrValue[] time =
        {
            new UsrValue(1, "{0}" + Lang.ToI18N("min.")),
            new UsrValue(5, "{0}" + Lang.ToI18N("min.")),
            new UsrValue(10, "{0}" + Lang.ToI18N("min.")),
            new UsrValue(20, "{0}" + Lang.ToI18N("min.")),
            new UsrValue(30, "{0}" + Lang.ToI18N("min.")),
            new UsrValue(255, "∞")
        };

        private GsBinArea areaObj;

        private GsBin flashBin;

        public UsrMute()
        {
            InitializeComponent();
            foreach (var ut in interval) muteInterval.Items.Add(ut);
            foreach (var ut in time) muteTime.Items.Add(ut);

            // This runs before Init assigns the area, so the selection-change handler returns
            // early here without writing anything.
            muteInterval.SelectedIndex = muteTime.SelectedIndex = 0;
            LangUpdate();
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public int Text
        {
            get => (int)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public void Init(GsBin flash, GsBinArea area)
        {
            flashBin = flash;
            areaObj = area;
            LoadGsIo();
        }

        public bool LoadGsIo()
        {
            cmBox.Items.Clear();
            cmBox.IsEnabled = false;
            grdMute.Visibility = Visibility.Hidden;

            // Runs i from 0 to 10, pairing inArray[i] with inArray[i + 1]; the IO entry checked
            // for pair i sits at index i + 16, so flashBin.Ios must hold at least 27 entries.
            for (var i = 0; i < inArray.Length - 1; i++)
            {
                var func = flashBin.Ios[i + 16].Function;
                var pair = new Pin(func, inArray[i], inArray[i + 1]);

                // An area whose OutputPinA is Output2 accepts only MUTE1 inputs; any other output
                // accepts only MUTE2.
                var acceptedMute = areaObj.OutputPinA == SafeIdOutput.Output2
                    ? PinIo.MUTE1
                    : PinIo.MUTE2;
                if (func == PinIo.MUTE1 || func == PinIo.MUTE2)
                    if (acceptedMute == func)
                    {
                        cmBox.Items.Add(pair);
                        // Resetting to 0 on every add keeps the first matching pair selected.
                        cmBox.SelectedIndex = 0;
                    }
            }

            if (cmBox.Items.Count > 0)
            {
                cmBox.IsEnabled = true;
                // Clearing both selections first lets the fallback below detect that no stored
                // value matched.
                muteInterval.SelectedIndex = muteTime.SelectedIndex = -1;
                foreach (var ut in interval)
                    if (ut.Value == areaObj.MuteInterval)
                        muteInterval.SelectedItem = ut;
                if (muteInterval.SelectedIndex == -1) muteInterval.SelectedIndex = 0;

                // The area keeps seconds, so integer division maps it back to minutes: 600 gives
                // 10 and selects the 10-minute entry, and 90 gives 1 and selects the 1-minute
                // entry.
                foreach (var ut in time)
                    if (ut.Value == areaObj.MaxMuteTime / 60)
                        muteTime.SelectedItem = ut;
                if (muteTime.SelectedIndex == -1) muteTime.SelectedIndex = 0;

                cBox.IsChecked = areaObj.MuteOnOff == Option.Enable;
                // The time settings are shown only while muting is enabled.
                grdMute.Visibility = areaObj.MuteOnOff == Option.Enable ? Visibility.Visible : Visibility.Hidden;
                return true;
            }

            // With no matching mute pair, muting is forced off in the area, and returning false
            // tells the caller that no pair is available.
            cBox.IsChecked = false;
            areaObj.MuteOnOff = Option.Disable;
            return false;
        }

        private void CBox_OnClick(object sender, RoutedEventArgs e)
        {
            areaObj.MuteOnOff = cBox.IsChecked == true ? Option.Enable : Option.Disable;

            // The pair comes from the list built by the previous LoadGsIo; when that list is
            // empty, no pins are written.
            if (cmBox.SelectedItem is Pin pin)
            {
                areaObj.MutePin1 = pin.PinA;
                areaObj.MutePin2 = pin.PinB;
            }

            // Reloading rebuilds the pair list, which reselects the first pair, and shows or hides
            // the time settings to match the new flag.
            LoadGsIo();
        }

        private void CmBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Null until Init runs, which keeps selection changes made during construction from
            // touching an area.
            if (areaObj == null) return;

            if (sender is ComboBox box)
                if (box.SelectedItem is UsrValue value)
                    switch (box.Name)
                    {
                        case "muteInterval":
                            areaObj.MuteInterval = (ushort)value.Value;
                            break;
                        case "muteTime":
                            areaObj.MaxMuteTime = (ushort)(value.Value * 60);
                            break;
                    }
        }

        public void LangUpdate()
        {
            labInterval.Content = Lang.ToI18N("MuteInterval");
            labTime.Content = Lang.ToI18N("MaxMuteTime");
        }
    }

    /// <summary>
    ///     IO复用列举
    /// </summary>
    public struct Pin
    {
        public PinIo Io { get; set; }
        public SafeInput PinA { get; set; }
        public SafeInput PinB { get; set; }

        public Pin(PinIo func, SafeInput pinA, SafeInput pinB)
        {
            Io = func;
            PinA = pinA;
            PinB = pinB;
        }

        /// <summary>
        /// The label is chosen from the enum name's prefix: any function whose name does not start
        /// with MUTE1 is shown as the MUTE2 pair.
        /// </summary>
        public override string ToString()
        {
            if (Io.ToString().StartsWith("MUTE1")) return "MUTE1A→MUTE1B";
            return "MUTE2A→MUTE2B";
        }
    }
}

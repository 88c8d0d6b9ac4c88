/*
 * Edits one OSSD output's restart behaviour by unpacking and packing the bits of a SafePinInput.
 * Init fills the time lists and calls Update, which decodes Cfg32 and TimeCfg into the radio
 * buttons, the EDM checkbox and the lists. Save encodes the controls back into the SafePinInput.
 * Radio and EDM clicks only update the mode and edm fields and raise UpdateInfo with a "RESET" or
 * "EDM" tag; nothing reaches the SafePinInput until Save runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Gs;
using SafetyDesigner.I18n;
using SafetyDesigner.Public.Interface;

namespace SafetyDesigner.BinObj.AreaFolder
{
    /// <summary>
    ///     UsrOssdInfo.xaml 的交互逻辑
    /// </summary>
    public partial class UsrOssdInfo : UserControl, ILangUpdate
    {
        public static readonly DependencyProperty OssdProperty =
            DependencyProperty.Register(nameof(Ossd), typeof(int), typeof(UsrOssdInfo));

        /// <summary>
        /// Set by Init; Update does nothing while it is null, and Save writes into it.
        /// </summary>
        public SafePinInput AreaIo;
        public Option edm = Option.EdmDisable;
        public Option mode = Option.AutoReset;

        public Option startLock = Option.Disable;

        public UsrOssdInfo()
        {
            InitializeComponent();
        }

        public int Ossd
        {
            get => (int)GetValue(OssdProperty);
            set => SetValue(OssdProperty, value);
        }

        public event EventHandler<string> UpdateInfo;

        protected virtual void OnUpdateInfo(string tag)
        {
            UpdateInfo?.Invoke(this, tag);
        }

        public void Init(SafePinInput io)
        {
            // Naming the group after the OSSD number keeps the radio buttons of different
            // instances of this control from unselecting one another.
            radAuto.GroupName =
                radReset.GroupName =
                    radSleep.GroupName = Ossd.ToString();
            LangUpdate();

            offTime.Items.Clear();
            // Minimum shutdown times from 90 to 330 in steps of 30, matching the 30-unit scale
            // stored in byte 1 of Cfg32.
            for (var i = 90; i < 360; i += 30) offTime.Items.Add(i);
            offTime.SelectedIndex = 0;
            // The reset delay offers 0 to 990 in steps of 30, like the input delay.
            cmbSleep.Items.Clear();
            for (var i = 0; i < 1000; i += 30) cmbSleep.Items.Add(i);

            AreaIo = io;
            Update();
        }

        public void Update()
        {
            if (AreaIo == null) return;
            // Only the first two bytes are read; BitConverter uses machine byte order, so on
            // little-endian systems byte 0 is the lowest byte of Cfg32.
            var buffer = BitConverter.GetBytes(AreaIo.Cfg32);
            // A set bit 0 means the start lock is off, and a set bit 2 (value 4) means EDM is off.
            startLock = (buffer[0] & 1) == 1 ? Option.Disable : Option.Enable;
            edm = (buffer[0] & 4) == 4 ? Option.EdmDisable : Option.EdmEnable;
            // These tests run in order and a later match overrides an earlier one: 0xD0 contains
            // both 0x90 and 0xC0 and ends as CInterlock; if none match, mode keeps its previous
            // value.
            if ((buffer[0] & 0x90) == 0x90) mode = Option.AutoReset;
            if ((buffer[0] & 0x60) == 0x60) mode = Option.AntCompat;
            if ((buffer[0] & 0xC0) == 0xC0) mode = Option.CInterlock;

            ckEdm.IsChecked = edm == Option.EdmEnable;
            radAuto.IsChecked = mode == Option.AutoReset;
            radSleep.IsChecked = mode == Option.AntCompat;
            radReset.IsChecked = mode == Option.CInterlock;

            // Byte 1 counts 30-unit steps, so 4 shows 120; a value not in the list leaves no
            // selection, which falls back to the first entry, 90.
            offTime.Text = (buffer[1] * 30).ToString();
            if (offTime.SelectedIndex == -1) offTime.SelectedIndex = 0;

            cmbSleep.Text = AreaIo.TimeCfg.ToString();
            if (cmbSleep.SelectedIndex == -1) cmbSleep.SelectedIndex = 0;
        }

        public void Save()
        {
            if (radAuto.IsChecked == true) mode = Option.AutoReset;
            if (radSleep.IsChecked == true) mode = Option.AntCompat;
            if (radReset.IsChecked == true) mode = Option.CInterlock;

            // The start lock is enabled only together with the CInterlock mode.
            startLock = mode == Option.CInterlock ? Option.Enable : Option.Disable;
            edm = ckEdm.IsChecked == true ? Option.EdmEnable : Option.EdmDisable;

            var buffer = new byte[4];
            // Byte 0 is the OR of the three Option values cast to a byte; bytes 2 and 3 stay zero,
            // so the upper half of Cfg32 is written as zero.
            buffer[0] = (byte)(startLock | edm | mode);
            // Stores the time in 30-unit steps, so 150 becomes 5; non-numeric text makes int.Parse
            // throw.
            buffer[1] = (byte)(int.Parse(offTime.Text) / 30);
            AreaIo.TimeCfg = ushort.Parse(cmbSleep.Text);
            AreaIo.Cfg32 = BitConverter.ToUInt32(buffer, 0);
        }

        public void LangUpdate()
        {
            grb.Header = string.Format("[OSSD{0}]", Ossd) + Lang.ToI18N("property");
            radAuto.Content = Lang.ToI18N("Enable automatic reset");
            radReset.Content = Lang.ToI18N("Use") + string.Format(" [RESET{0}]Pin ", Ossd) + Lang.ToI18N("reset");
            radSleep.Content = Lang.ToI18N("Delay automatic reset, Delay:");
            ckEdm.Content = Lang.ToI18N("Enable External Device Monitoring (EDM)");
            labTime.Content = Lang.ToI18N("Minimum shutdown time:");
        }

        private void Rad_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is RadioButton radioButton)
            {
                switch (radioButton.Name)
                {
                    case "radAuto":
                        mode = Option.AutoReset;
                        break;
                    case "radReset":
                        mode = Option.CInterlock;
                        break;
                    case "radSleep":
                        mode = Option.AntCompat;
                        break;
                }

                // The tag tells listeners which setting changed; the new mode is held only in the
                // field until Save.
                OnUpdateInfo("RESET");
            }
        }

        private void CkEdm_OnClick(object sender, RoutedEventArgs e)
        {
            edm = ckEdm.IsChecked == true ? Option.EdmEnable : Option.EdmDisable;
            OnUpdateInfo("EDM");
        }
    }
}

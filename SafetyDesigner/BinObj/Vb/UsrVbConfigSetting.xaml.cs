/*
 * A WPF settings panel that shows and edits the input settings of a VbFlash object.
 * Update(FlashObj) binds the object to Bin, gives each of the eight pin combo boxes one fixed
 * function, builds the input-delay choices and reads three flag bits from the first input-type
 * pin's Cfg32. The parameterless Update writes the three checkbox states back into every
 * input-type pin, and the delay combo handler writes Bin.InputDelay. Update(FlashObj) must run
 * with a VbFlash before the other two, since both use Bin.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Gs;
using LiDarHelper.BinObj.Vb;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.I18n;
using SafetyDesigner.ItemGrid.Items;
using SafetyDesigner.Public.Interface;

namespace SafetyDesigner.BinObj.Vb
{
    public partial class UsrVbConfigSetting : UserBaseSetting,IUpdate
    {

        public UsrVbConfigSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Calling this() first builds the XAML controls that Update fills; a flash that is not a
        /// VbFlash leaves Bin unset.
        /// </summary>
        public UsrVbConfigSetting(FlashObj flash) : this()
        {
            Update(flash);
        }

        /**
         * Search Io by Id on the level of IN and Out;
         */
        private UsrIoPin FindIo(ushort id)
        {
            // Inputs are searched first, so an Id present in both panels resolves to the input
            // pin; null comes back when neither panel has it.
            foreach (var child in spIn.Children.OfType<UsrIoPin>())
            {
                if (id == child.Id)
                {
                    return child;
                }
            }

            return spOut.Children.OfType<UsrIoPin>().FirstOrDefault(child => id == child.Id);
        }

        /**
         * Initialize the list box based on the number of IO;
         */
        private void InitializeListBox()
        {
            // Ids 1 to 4 get the three inputs and inhibit, and 5 to 8 get the four outputs; each
            // combo ends up with exactly one option, selected at index 0, and Ids missing from
            // both panels are skipped.
            for (ushort i = 1; i <= 8; i++)
            {
                UsrIoPin usrIoPin = FindIo(i);
                if (usrIoPin != null)
                {
                    usrIoPin.Cmb.Items.Clear();
                    // Add the pin function option based on the value of i
                    switch (i)
                    {
                        case 1:
                            usrIoPin.Cmb.Items.Add(PinIo.INPUT1);
                            break;
                        case 2:
                            usrIoPin.Cmb.Items.Add(PinIo.INPUT2);
                            break;
                        case 3:
                            usrIoPin.Cmb.Items.Add(PinIo.INPUT3);
                            break;
                        case 4:
                            usrIoPin.Cmb.Items.Add(PinIo.INHIBIT);
                            break;
                        case 5:
                            usrIoPin.Cmb.Items.Add(PinIo.OUTPUT1);
                            break;
                        case 6:
                            usrIoPin.Cmb.Items.Add(PinIo.OUTPUT2);
                            break;
                        case 7:
                            usrIoPin.Cmb.Items.Add(PinIo.OUTPUT3);
                            break;
                        case 8:
                            usrIoPin.Cmb.Items.Add(PinIo.OUTPUT4);
                            break;
                    }

                    usrIoPin.Cmb.SelectedIndex = 0;
                }
            }
        }

        public bool Update(FlashObj flash)
        {
            if (flash is VbFlash vbFlash)
            {
                Bin = vbFlash;
                InitializeListBox();

                cmbInputDelay.Items.Clear();
                // Steps of 30 give 0, 30, 60 up to 990, 34 entries in all; the next step, 1020,
                // passes 1000 and ends the loop, so 1000 is never offered.
                for (ushort i = 0; i <= 1000; i += 30)
                {
                    if (i == 0)
                    {
                        cmbInputDelay.Items.Add("OFF");
                    }
                    else
                    {
                        cmbInputDelay.Items.Add(i);
                    }
                }

                // A stored delay such as 60 matches a listed item; a value off the 30-step grid,
                // or 0 whose text is "0" rather than "OFF", matches nothing, and index -1 then
                // falls back to "OFF".
                cmbInputDelay.Text = Bin.InputDelay.ToString();
                if (cmbInputDelay.SelectedIndex == -1)
                {
                    cmbInputDelay.SelectedIndex = 0;
                }

                foreach (var pin in Bin.Ios)
                {
                    switch (pin.Function)
                    {
                        case PinIo.INPUT1:
                        case PinIo.INPUT2:
                        case PinIo.INPUT3:
                        case PinIo.INHIBIT:
                            // The bytes follow machine byte order, so on a little-endian machine
                            // bytes[2] holds bits 16 to 23; for example Cfg32 0x00050000 gives
                            // 0x05, checking mode and test pulse but not push-pull.
                            byte[] bytes = BitConverter.GetBytes(pin.Cfg32);
                            int modeBit = bytes[2] & 0x01;
                            int pushPullBit = bytes[2] & 0x02;
                            int testPulseBit = bytes[2] & 0x04;
                            usrMode.IsCheck = modeBit > 0;
                            usrPushPull.IsCheck = pushPullBit > 0;
                            usrTestPulse.IsCheck = testPulseBit > 0;
                            // Returning at the first input-type pin makes its bits stand for every
                            // input pin.
                            return true;
                    }
                }

                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Unified update interface without parameters
        /// </summary>
        public void Update()
        {
            // Each checkbox maps to one bit of the byte written below, for example all three
            // checked give 0x07.
            int modeBit = usrMode.IsCheck ? 0x01 : 0x00;
            int pushPullBit = usrPushPull.IsCheck ? 0x02 : 0x00;
            int testPulseBit = usrTestPulse.IsCheck ? 0x04 : 0x00;
            // 设置对应的bit
            foreach (var pin in Bin.Ios)
            {
                switch (pin.Function)
                {
                    case PinIo.INPUT1:
                    case PinIo.INPUT2:
                    case PinIo.INPUT3:
                    case PinIo.INHIBIT:
                        byte[] bytes = BitConverter.GetBytes(pin.Cfg32);
                        // The whole byte is replaced, so its upper five bits become zero while the
                        // other three bytes of Cfg32 are kept.
                        bytes[2] = (byte) (modeBit | pushPullBit | testPulseBit);
                        pin.Cfg32 = BitConverter.ToUInt32(bytes, 0);
                        break;
                }
            }
        }

        public override void LangUpdate()
        {
            // Each label text is passed through Lang.ToI18N again, so calling this after a
            // language switch relabels the panel.
            outputOption.Header = Lang.ToI18N("Output Option");
            labOutputMode.Content = Lang.ToI18N("Output Mode:");
            labPushPull.Content = Lang.ToI18N("Push Pull:");
            labTestPulse.Content = Lang.ToI18N("Test Pulse:");
            LabInputDelay.Content = Lang.ToI18N("Input Delay:");
            title.Content = Lang.ToI18N("Configuration Settings");
        }

        private void CmbInputDelay_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ComboBox cmb)
            {
                if (cmb.SelectedItem != null)
                {
                    // "OFF" does not parse and is stored as zero, which switches the delay off.
                    if (ushort.TryParse(cmb.SelectedItem.ToString(),out ushort delay))
                    {
                        Bin.InputDelay = delay;
                    }
                    else Bin.InputDelay = 0;
                }
            }
        }
    }
}

/*
 * Binds a GsBin configuration to a WPF panel of pin combo boxes, two OSSD controls and selectors
 * for input delay, CAN ID and baud rate. Update(flash) fills each pin combo with its allowed
 * functions, loads pin IDs 9–20 from Bin.Ios[16..27], initialises the OSSD controls from the
 * outputs it finds, and replays their RESET and EDM state onto pins 17–20. Later combo or OSSD
 * changes adjust partner pins, then call Update(), which writes the combos back into Bin.Ios and
 * rewrites the fixed output slots, and LangUpdate(), which refreshes the labels and the area-group
 * count. Every handler reads or writes Bin, which Update(flash) assigns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Gs;
using SafetyDesigner.BinObj.AreaFolder;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.ItemGrid.Items;
using SafetyDesigner.Public.Interface;
using SafetyDesigner.I18n;
using Console = System.Console;

namespace SafetyDesigner.BinObj.Gs
{
    /// <summary>
    /// configuration setting
    /// </summary>
    public partial class UsrConfigSetting : UserBaseSetting, IUpdate
    {
        #region pin functions

        /// <summary>
        /// Short aliases for the PinIo and Option values used below; PinNone is the "unassigned"
        /// choice offered on every pin.
        /// </summary>
        private const PinIo PinNone = PinIo.None;

        private const PinIo Out1 = PinIo.OUTPUT1;
        private const PinIo Out2 = PinIo.OUTPUT2;
        private const PinIo Out3 = PinIo.OUTPUT3;
        private const PinIo Out4 = PinIo.OUTPUT4;
        private const PinIo Out5 = PinIo.OUTPUT5;
        private const PinIo Out6 = PinIo.OUTPUT6;

        private const PinIo Edm1 = PinIo.EDM1;
        private const PinIo Edm2 = PinIo.EDM2;
        private const PinIo Reset1 = PinIo.RESET1;
        private const PinIo Reset2 = PinIo.RESET2;

        private const PinIo In1 = PinIo.INPUT1;
        private const PinIo In2 = PinIo.INPUT2;
        private const PinIo In3 = PinIo.INPUT3;
        private const PinIo In4 = PinIo.INPUT4;
        private const PinIo In5 = PinIo.INPUT5;
        private const PinIo In6 = PinIo.INPUT6;
        private const PinIo In7 = PinIo.INPUT7;
        private const PinIo In8 = PinIo.INPUT8;
        private const PinIo In9 = PinIo.INPUT9;
        private const PinIo In10 = PinIo.INPUT10;
        private const PinIo In11 = PinIo.INPUT11;
        private const PinIo In12 = PinIo.INPUT12;

        /// <summary>
        /// Mute1..Mute4 map in order to MUTE1, MUTE1B, MUTE2, MUTE2B, so Mute1/Mute2 form one mute
        /// pair and Mute3/Mute4 the other, which CheckLock relies on.
        /// </summary>
        private const PinIo Mute1 = PinIo.MUTE1;
        private const PinIo Mute2 = PinIo.MUTE1B;
        private const PinIo Mute3 = PinIo.MUTE2;
        private const PinIo Mute4 = PinIo.MUTE2B;

        /// <summary>
        /// Compared against an OSSD control's mode to decide whether reset pins are claimed.
        /// </summary>
        private const Option DynamicMode = Option.CInterlock;
        private const Option EdmEnabled = Option.EdmEnable;

        #endregion pin functions

        #region event handle

        /// <summary>
        /// OSSD Configuration information update event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UsrOssd_UpdateInfo(object sender, string e)
        {
            if (sender is UsrOssdInfo usr)
            {
                var edm = usr.edm;
                var mode = usr.mode;
                // "RESET" drives the reset pins 19/20; any other string is treated as the EDM case
                // for pins 17/18.
                if (e == "RESET") //RESET
                {
                    // Defaults suit the Out1 control (own pin 19, partner 20); the Out3 branch
                    // swaps them.
                    var sa = FindIo(19);
                    var sb = FindIo(20);
                    if (usr.AreaIo.Function == Out1)
                    {
                        if (mode == DynamicMode)
                        {
                            // Reset1 is added to pin 19's choices only while dynamic mode is on,
                            // then selected; the partner keeps Reset2 if it already shows it,
                            // otherwise it is cleared.
                            sa.Cmb.Items.Add(Reset1);
                            sa.Cmb.SelectedItem = Reset1;
                            if (sb.Cmb.Text != Reset2.ToString())
                                sb.Cmb.SelectedItem = PinNone;
                        }
                        else
                        {
                            // Leaving dynamic mode removes Reset1 again; pin 19 keeps In11 if that
                            // is chosen, otherwise it falls back to None.
                            sa.Cmb.Items.Remove(Reset1);
                            if (sa.Cmb.Text != In11.ToString())
                                sa.Cmb.SelectedItem = PinNone;
                        }
                    }

                    if (usr.AreaIo.Function == Out3)
                    {
                        sa = FindIo(20);
                        sb = FindIo(19);
                        if (mode == DynamicMode)
                        {
                            sa.Cmb.Items.Add(Reset2);
                            sa.Cmb.SelectedItem = Reset2;
                            if (sb.Cmb.Text != Reset1.ToString())
                                sb.Cmb.SelectedItem = PinNone;
                        }
                        else
                        {
                            sa.Cmb.Items.Remove(Reset2);
                            if (sa.Cmb.Text != In12.ToString())
                                sa.Cmb.SelectedItem = PinNone;
                        }
                    }

                    // Both reset pins stay locked while either output uses dynamic mode. They are
                    // editable only when neither does.
                    sb.IsEnabled = sa.IsEnabled = usrOssd1.mode != DynamicMode &&
                                                  usrOssd2.mode != DynamicMode;
                }
                else //EDM
                {
                    // Same pattern as the reset branch, using Edm1/Edm2 on pins 17/18 with
                    // In9/In10 as their plain inputs.
                    var sa = FindIo(17);
                    var sb = FindIo(18);
                    if (usr.AreaIo.Function == Out1)
                    {
                        if (edm == EdmEnabled)
                        {
                            sa.Cmb.Items.Add(Edm1);
                            sa.Cmb.SelectedItem = Edm1;
                            if (sb.Cmb.Text != Edm2.ToString())
                                sb.Cmb.SelectedItem = PinNone;
                        }
                        else
                        {
                            sa.Cmb.Items.Remove(Edm1);
                            if (sa.Cmb.Text != In9.ToString())
                                sa.Cmb.SelectedItem = PinNone;
                        }
                    }

                    if (usr.AreaIo.Function == Out3)
                    {
                        sa = FindIo(18);
                        sb = FindIo(17);
                        if (edm == EdmEnabled)
                        {
                            sa.Cmb.Items.Add(Edm2);
                            sa.Cmb.SelectedItem = Edm2;
                            if (sb.Cmb.Text != Edm1.ToString())
                                sb.Cmb.SelectedItem = PinNone;
                        }
                        else
                        {
                            sa.Cmb.Items.Remove(Edm2);
                            if (sa.Cmb.Text != In10.ToString())
                                sa.Cmb.SelectedItem = PinNone;
                        }
                    }

                    // The EDM pins stay locked while either output has EDM enabled.
                    sb.IsEnabled = sa.IsEnabled = usrOssd1.edm != EdmEnabled &&
                                                  usrOssd2.edm != EdmEnabled;
                }

                // Writes the changed pins back to Bin and refreshes the labels, including the
                // area-group count.
                Update();
                LangUpdate();
            }
        }

        /// <summary>
        /// Does nothing when no pin has this id.
        /// </summary>
        private void SetIo(ushort id, PinIo value)
        {
            var child = FindIo(id);
            if (child != null)
            {
                child.Cmb.SelectedValue = value;
            }
        }

        /// <summary>
        /// Returns None for an unknown id and for pins whose value is not a PinIo, e.g. ids 1, 2,
        /// 21 and 22, which hold strings like "24V DC".
        /// </summary>
        private PinIo GetIo(ushort id)
        {
            var child = FindIo(id);
            if (child != null)
            {
                return child.Cmb.SelectedValue is PinIo io ? io : PinNone;
            }

            return PinNone;
        }

        private UsrIoPin FindIo(ushort id)
        {
            // Searches the input panel first, then the output panel; null when neither holds the
            // id.
            return spIn.Children.OfType<UsrIoPin>().FirstOrDefault(child => id == child.Id)
                   ?? spOut.Children.OfType<UsrIoPin>().FirstOrDefault(child => id == child.Id);
        }

        private void InitializeListBox()
        {
            // Rebuilds every pin's choice list from Init; ids with no pin control are skipped.
            for (ushort i = 1; i <= 22; i++)
            {
                var usr = FindIo(i);
                if (usr != null)
                {
                    var items = Init(i);
                    usr.Cmb.Items.Clear();
                    foreach (var item in items)
                        usr.Cmb.Items.Add(item);

                    // Init puts PinNone last, so index 0 selects the pin's own default function.
                    usr.Cmb.SelectedIndex = 0;
                }
            }
        }


        /// <summary>
        /// 初始化下拉框选项
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private List<object> Init(ushort id)
        {
            // Each pin gets its own fixed function, then PinNone; an id with no case gets only
            // PinNone.
            var items = new List<object>();
            switch (id)
            {
                case 1:
                    items.Add("24V DC");
                    break;

                case 2:
                    items.Add("0V DC");
                    break;

                case 21:
                    items.Add("CANH");
                    break;

                case 22:
                    items.Add("CANL");
                    break;

                case 3:
                    items.Add(Out1);
                    break;

                case 4:
                    items.Add(Out2);
                    break;

                case 5:
                    items.Add(Out3);
                    break;

                case 6:
                    items.Add(Out4);
                    break;

                case 7:
                    items.Add(Out5);
                    break;

                case 8:
                    items.Add(Out6);
                    break;

                case 9:
                    items.Add(In1);
                    break;

                case 10:
                    items.Add(In2);
                    break;

                case 11:
                    items.Add(In3);
                    break;

                case 12:
                    items.Add(In4);
                    break;

                case 13:
                    items.Add(In5);
                    // Pins 13–16 can also be switched to a muting function instead of their plain
                    // input.
                    items.Add(Mute1);
                    break;

                case 14:
                    items.Add(In6);
                    items.Add(Mute2);
                    break;

                case 15:
                    items.Add(In7);
                    items.Add(Mute3);
                    break;

                case 16:
                    items.Add(In8);
                    items.Add(Mute4);
                    break;

                case 17:
                    items.Add(In9);
                    break;

                case 18:
                    items.Add(In10);
                    break;

                case 19:
                    items.Add(In11);
                    break;

                case 20:
                    items.Add(In12);
                    break;
            }

            items.Add(PinNone);
            return items;
        }

        private void UsrCombo_OnIoChanged(object sender, EventArgs e)
        {
            if (sender is UsrIoPin usr)
            {
                var id = usr.Id;
                Console.WriteLine($"OnIoChanged\t id:{id}\t ComboBox:{usr.Cmb.Text}");
                // Reads the new value once; the switch below maps each id to its input pair (odd
                // id = first input, even id = second).
                var io = GetIo(id);
                switch (id)
                {
                    case 9:
                    case 10:
                        CheckLock(id, io, In1, In2);
                        break;

                    case 11:
                    case 12:
                        CheckLock(id, io, In3, In4);
                        break;

                    case 13:
                    case 14:
                        CheckLock(id, io, In5, In6);
                        break;

                    case 15:
                    case 16:
                        CheckLock(id, io, In7, In8);
                        break;

                    case 17:
                    case 18:
                        CheckLock(id, io, In9, In10);
                        break;

                    case 19:
                    case 20:
                        CheckLock(id, io, In11, In12);
                        break;
                }

                // Keeps functions unique over pins 5–20: any other pin holding the same function
                // is cleared. None is exempt, since many pins may be unassigned.
                if (io != PinNone)
                {
                    for (ushort i = 5; i < 21; i++)
                    {
                        if (id != i && GetIo(i) == io)
                            SetIo(i, PinNone);
                    }
                }

                Update();
                LangUpdate();
            }
        }

        public void CheckLock(ushort id, PinIo cio, PinIo p, PinIo n)
        {
            // Partner pin id: odd ids pair upward, even ids downward, e.g. 13→14 and 14→13.
            var fid = (ushort)(id + (id % 2 != 0 ? 1 : -1));
            var fio = GetIo(fid);
            // onePin is this pin's own input and twoPin the partner's. Example: pin 10 (even)
            // selecting In2 sets pin 9 to In1.
            var onePin = id % 2 != 0 ? p : n;
            var twoPin = id % 2 != 0 ? n : p;
            if (cio == onePin && fio != twoPin)
                SetIo(fid, twoPin);

            // When this pin leaves its own input, a partner still holding the paired input is
            // released to None.
            if (cio != onePin && fio == twoPin)
                SetIo(fid, PinNone);

            // A non-mute choice also clears a mute value left on the partner; GetIo is re-read
            // because the steps above may have changed it.
            if (!cio.ToString().StartsWith("MUTE"))
            {
                if (GetIo(fid).ToString().StartsWith("MUTE"))
                    SetIo(fid, PinNone);
            }

            if (cio.ToString().StartsWith("MUTE"))
            {
                // Mute choices force the matching partner: for odd ids MUTE1 sets the partner to
                // MUTE1B; for even ids the roles swap, e.g. pin 16 choosing MUTE2B sets pin 15 to
                // MUTE2.
                var io1 = id % 2 != 0 ? Mute1 : Mute2;
                var io2 = id % 2 != 0 ? Mute2 : Mute1;
                if (cio == io1 && fio != io2)
                    SetIo(fid, io2);

                var io3 = id % 2 != 0 ? Mute3 : Mute4;
                var io4 = id % 2 != 0 ? Mute4 : Mute3;
                if (cio == io3 && fio != io4)
                    SetIo(fid, io4);

                // The first five characters of the enum name ("MUTE1" for both MUTE1 and MUTE1B)
                // identify the mute group, so any other input pin in that group is cleared,
                // leaving only this pair.
                var name = cio.ToString().Substring(0, 5);
                foreach (var child in spIn.Children.OfType<UsrIoPin>())
                {
                    if (child.Cmb.SelectedItem is PinIo pin)
                    {
                        if (pin.ToString().StartsWith(name) && child.Id != id && child.Id != fid)
                            SetIo(child.Id, PinNone);
                    }
                }
            }
        }

        #endregion event handle

        #region funcation

        public UsrConfigSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads the given configuration straight away; a non-GsBin object leaves the control
        /// unbound.
        /// </summary>
        public UsrConfigSetting(FlashObj flash) : this()
        {
            Update(flash);
        }

        public bool Update(FlashObj flash)
        {
            // Returns false and changes nothing unless the object is a GsBin.
            if (flash is GsBin gs)
            {
                Bin = gs;
                // Choice lists must exist before SetIo, or the loaded values would have no
                // matching item to select.
                InitializeListBox();
                for (ushort i = 0; i < 12; i++)
                {
                    // Slot i+16 maps to pin i+9, e.g. Ios[16] → pin 9 and Ios[27] → pin 20.
                    var input = Bin.Ios[i + 16];
                    SetIo((ushort)(i + 9), input.Function);
                }

                // Scans every slot for the two safety outputs; if several slots hold Out1 or Out3,
                // the last one initialises the control.
                for (var i = 0; i < Bin.Ios.Length; i++)
                {
                    var input = Bin.Ios[i];
                    if (input.Function == Out1)
                    {
                        usrOssd1.Init(input);
                    }

                    if (input.Function == Out3)
                    {
                        usrOssd2.Init(input);
                    }
                }

                // Replays both controls so the reset options and lock state match the loaded
                // modes; each replay also runs Update(), writing back to Bin during the load.
                if (usrOssd1.mode == DynamicMode || usrOssd2.mode == DynamicMode)
                {
                    UsrOssd_UpdateInfo(usrOssd1, "RESET");
                    UsrOssd_UpdateInfo(usrOssd2, "RESET");
                }

                if (usrOssd1.edm == EdmEnabled || usrOssd2.edm == EdmEnabled)
                {
                    UsrOssd_UpdateInfo(usrOssd1, "EDM");
                    UsrOssd_UpdateInfo(usrOssd2, "EDM");
                }

                cmbInputDelay.Items.Clear();
                // Offers 0, 30, …, 990 ms (34 entries; 1020 exceeds the bound).
                for (ushort i = 0; i <= 1000; i += 30)
                    cmbInputDelay.Items.Add(i);

                cmbInputDelay.Text = Bin.InputDelay.ToString();
                // A stored delay off this grid stays as text; only an empty text falls back to the
                // first entry.
                if (cmbInputDelay.SelectedIndex == -1 && string.IsNullOrEmpty(cmbInputDelay.Text))
                    cmbInputDelay.SelectedIndex = 0;

                cmbId.Items.Clear();
                // Offers node IDs 1–127; a stored value outside them selects 1.
                for (byte i = 1; i < 128; i++)
                    cmbId.Items.Add(i);

                cmbId.Text = Bin.CanNodeId.ToString();
                if (cmbId.SelectedIndex == -1)
                    cmbId.SelectedIndex = 0;


                cmbBaud.Items.Clear();
                foreach (var baud in new ushort[] { 100, 125, 200, 250, 400, 500, 800, 1000 })
                    cmbBaud.Items.Add(baud);

                // A stored baud rate not in the list selects the first entry, 100.
                cmbBaud.Text = Bin.CanBaud.ToString();
                if (cmbBaud.SelectedIndex == -1)
                    cmbBaud.SelectedIndex = 0;

                return true;
            }

            return false;
        }

        public void Update()
        {
            // Inverse of the load: pins 9–20 go back into Ios[16..27].
            for (byte i = 0; i < 12; i++)
            {
                Bin.Ios[i + 16].Function = GetIo((ushort)(i + 9));
            }

            usrOssd1.Save();
            usrOssd2.Save();

            // The remaining slots are rewritten to a fixed layout regardless of their previous
            // contents.
            Bin.Ios[0].Function = Out5;
            Bin.Ios[0].Cfg32 = 0;

            Bin.Ios[2].Function = Out1;
            Bin.Ios[3].Function = Out3;

            // Unused slots 1 and 4–7 are reset to a fresh SafePinInput.
            Bin.Ios[1] = Bin.Ios[4] = Bin.Ios[5] =
                Bin.Ios[6] = Bin.Ios[7] = new SafePinInput();

            Bin.Ios[8].Function = Out6;
            Bin.Ios[8].Cfg32 = 0;

            Bin.Ios[10].Function = Out2;
            // Out2 and Out4 mirror the timing and config of Out1 (slot 2) and Out3 (slot 3) as
            // they stand after the OSSD controls have saved.
            Bin.Ios[10].TimeCfg = Bin.Ios[2].TimeCfg;
            Bin.Ios[10].Cfg32 = Bin.Ios[2].Cfg32;
            Bin.Ios[11].Function = Out4;
            Bin.Ios[11].TimeCfg = Bin.Ios[3].TimeCfg;
            Bin.Ios[11].Cfg32 = Bin.Ios[3].Cfg32;
            Bin.Ios[9] = Bin.Ios[12] = Bin.Ios[13] =
                Bin.Ios[14] = Bin.Ios[15] = new SafePinInput();
        }

        public override void LangUpdate()
        {
            LabInputDelay.Content = Lang.ToI18N("Input Delay:");
            title.Content = Lang.ToI18N("Configuration Settings");
            // The count comes from Bin.PinCount(), so this must run after Update() to reflect the
            // current pins.
            areaCount.Content = string.Format("{0}{1}", Lang.ToI18N("Available area groups:"), Bin.PinCount());
            labCanId.Content = Lang.ToI18N("CAN ID:");
            labCanBaud.Content = Lang.ToI18N("Baud Rate:");
            usrOssd1.LangUpdate();
            usrOssd2.LangUpdate();
        }

        #endregion funcation

        #region event

        private void CmbInputDelay_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores the selection only when its text parses as a ushort; otherwise Bin is
            // unchanged.
            if (sender is ComboBox cmb
                && cmb.SelectedItem != null
                && ushort.TryParse(cmb.SelectedItem.ToString(), out var delay))
            {
                Bin.InputDelay = delay;
            }
        }

        private void CmbCanId_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // CAN ID items are bytes; their text is parsed as a ushort before storing.
            if (sender is ComboBox cmb
                && cmb.SelectedItem != null
                && ushort.TryParse(cmb.SelectedItem.ToString(), out var id))
            {
                Bin.CanNodeId = id;
            }
        }

        private void CmbCanBaud_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores the chosen rate as listed, without conversion.
            if (sender is ComboBox cmb
                && cmb.SelectedItem != null
                && ushort.TryParse(cmb.SelectedItem.ToString(), out var baud))
            {
                Bin.CanBaud = baud;
            }
        }

        #endregion
    }
}

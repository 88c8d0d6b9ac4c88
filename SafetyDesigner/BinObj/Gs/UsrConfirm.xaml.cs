/*
 * Builds a read-only confirmation page for a GsFlash image before it is sent to the sensor. It
 * shows the project info, the OSSD1/OSSD2 settings decoded from the Io2 and Io3 pin
 * configurations, and one UsrConfirmBank for each selectable bank that has masks. The save button
 * checks that every bank is configured, asks for a password, and passes the result into the
 * download file name. BuildBin then serializes Bin and sends it through FrmDownLoad.
 */
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Gs;
using LiDarHelper.Public.Function;
using SafetyDesigner.BinObj.AreaFolder;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.ItemGrid.Items;
using SafetyDesigner.I18n;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using SafetyLib.Public;

namespace SafetyDesigner.BinObj.Gs;

/// <summary>
/// UsrConfirm.xaml 的交互逻辑
/// </summary>
public partial class UsrConfirm : UserBaseSetting, IUpdate
{
    public UsrConfirm()
    {
        InitializeComponent();
    }

    public UsrConfirm(FlashObj flash) : this()
    {
        Update(flash);
    }

    public bool Update(FlashObj flash)
    {
        if (flash is not GsFlash bin) return false;
        Bin = bin;
        // Both panels are cleared first, so calling this again rebuilds the page instead of adding
        // to it.
        ProInfo.Children.Clear();
        ProInfo.Children.Add(new UsrLabel(Lang.ToI18N("Connector:"), bin.Info.Connector));
        ProInfo.Children.Add(new UsrLabel(Lang.ToI18N("SerialNo:"), bin.Info.SerialNo));
        ProInfo.Children.Add(new UsrLabel(Lang.ToI18N("Author:"), bin.Info.Author));
        ProInfo.Children.Add(new UsrLabel(Lang.ToI18N("Date:"), bin.Info.Date.ToString("d")));
        ProInfo.Children.Add(new UsrLabel(Lang.ToI18N("Name:"), bin.Info.Name));
        ProInfo.Children.Add(new UsrLabel(Lang.ToI18N("Notes:"), bin.Info.Notes));
        foreach (var io in bin.Ios)
        {
            // Only the two OSSD output pins are summarised; Io2 fills the OSSD1 column and Io3
            // fills OSSD2.
            if (io.Function is not (PinIo.Io2 or PinIo.Io3)) continue;
            // BitConverter uses the machine byte order, so on a little-endian machine cfg32[0] is
            // the low byte, which holds the option flags, and cfg32[1] is the next byte.
            var cfg32 = BitConverter.GetBytes(io.Cfg32);
            Option op = Option.RestartReset;
            bool reset = (cfg32[0] & (byte)Option.Enable) == (byte)Option.Enable;
            bool edm = (cfg32[0] & (byte)Option.EdmEnable) == (byte)Option.EdmEnable;
            // The checks run in a fixed order and each match overwrites op, so StartReset wins
            // over RestartClear, which wins over RestartReset. If no flag is set, the RestartReset
            // default is kept.
            if ((cfg32[0] & (byte)Option.RestartReset) == (byte)Option.RestartReset)
            {
                op = Option.RestartReset;
            }
            if ((cfg32[0] & (byte)Option.RestartClear) == (byte)Option.RestartClear)
            {
                op = Option.RestartClear;
            }
            if ((cfg32[0] & (byte)Option.StartReset) == (byte)Option.StartReset)
            {
                op = Option.StartReset;
            }
            // The second config byte is scaled by 30 for the EDM minimum shutdown time; for
            // example, a byte value of 4 shows "120".
            string fix = (cfg32[1] * 30).ToString();
            string dynamic = io.TimeCfg.ToString();
            switch (io.Function)
            {
                case PinIo.Io2:
                    ossd1Mode.Text = op.ToString();
                    edmStatus1.Text = edm ? Lang.ToI18N("Enabled") : Lang.ToI18N("Disabled");
                    edmPin1.Text = edm ? "IN5P" : @"--";
                    edmTime1.Text = edm ? fix : @"--";
                    resetStatus1.Text = reset ? Lang.ToI18N("Enabled") : Lang.ToI18N("Disabled");
                    resetPin1.Text = reset ? "IN6P" : @"--";
                    // The delay from TimeCfg is shown only in RestartClear mode; every other mode
                    // shows "--".
                    resetTime1.Text = op == Option.RestartClear ? dynamic : @"--";
                    break;
                case PinIo.Io3:
                    ossd2Mode.Text = op.ToString();
                    edmStatus2.Text = edm ? Lang.ToI18N("Enabled") : Lang.ToI18N("Disabled");
                    edmPin2.Text = edm ? "IN5N" : @"--";
                    edmTime2.Text = edm ? fix : @"--";
                    resetStatus2.Text = reset ? Lang.ToI18N("Enabled") : Lang.ToI18N("Disabled");
                    resetPin2.Text = reset ? "IN6N" : @"--";
                    resetTime2.Text = op == Option.RestartClear ? dynamic : @"--";
                    break;
            }
        }
        BankPanel.Children.Clear();
        var pinCode = Bin.PinCode();
        // A bank index is kept only if all its bits are also set in pinCode. With pinCode 3, banks
        // 0 to 3 pass; with pinCode 2, only banks 0 and 2 pass.
        for (byte i = 0; i < Bin.Banks.Length; i++)
        {
            if ((byte)(pinCode & i) != i) continue;
            var bank = Bin.Banks[i];
            // The mask counts are summed over all areas in the bank, and banks with no masks at
            // all are left off the page.
            var maskCount = bank.Areas.Aggregate(0,
                (current, area) => current + area.Mask.Masks.Count);
            if (maskCount <= 0) continue;
            BankPanel.Children.Add(new UsrConfirmBank(bank, i));
        }
        return true;
    }

    /// <summary>
    /// The page only shows the image, so there are no edits to write back.
    /// </summary>
    public void Update()
    {
    }

    public override void LangUpdate()
    {
        title.Content = Lang.ToI18N("Configuration Confirm");
        gBoxInfo.Header = Lang.ToI18N("ProjectInfo");
        grbOssd1.Header = $"[OSSD1]{Lang.ToI18N("property")}";
        grbOssd2.Header = $"[OSSD2]{Lang.ToI18N("property")}";
        ossd1Mode.Title = ossd2Mode.Title = Lang.ToI18N("Mode");
        grbEdm1.Header = grbEdm2.Header = Lang.ToI18N("EDM Setting");
        grbInter1.Header = grbInter2.Header = Lang.ToI18N("InterLock Setting");
        edmStatus1.Title = edmStatus2.Title = resetStatus1.Title = resetStatus2.Title = Lang.ToI18N("Status");
        edmPin1.Title = edmPin2.Title = resetPin1.Title = resetPin2.Title = Lang.ToI18N("Enable PIN");
        edmTime1.Title = edmTime2.Title = Lang.ToI18N("Minimum shutdown time:");
        resetTime1.Title = resetTime2.Title = Lang.ToI18N("Delay");
        BtnSave.Content = Lang.ToI18N("Save to sensor");
        grbArea.Header = Lang.ToI18N("Area Setting");
        // The save button is hidden whenever no sensor IP is set, so BtnSave_OnClick can rely on
        // Model.CurrentLiDar.IP being present.
        BtnSave.Visibility = string.IsNullOrEmpty(Model.CurrentLiDar?.IP) ? Visibility.Hidden : Visibility.Visible;
    }

    private void BtnSave_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            // Each shown bank panel stands for a configured bank, so fewer panels than PinCount()
            // means some groups are empty, and the user must agree before continuing.
            int count = BankPanel.Children.Count;
            var pincount = Bin.PinCount();
            if (count != pincount)
            {
                if (MessageBox.Show(Lang.ToI18N("Not all Groups are Configured,Continue?"),
                        Lang.ToI18N("Continue?"), MessageBoxButton.YesNo, MessageBoxImage.Question)
                    == MessageBoxResult.No) return;
            }

            FrmPassword frm = new FrmPassword(Lang.ToI18N("Save SafeAreaBank to LiDar"))
            {
                Owner = Owner
            };
            frm.ShowDialog();
            // Closing the password dialog without Enter cancels the save without any message.
            if (frm.Enter)
            {
                var passwd = Common.GsCheckPassword(new IPEndPoint(IPAddress.Parse(Model.CurrentLiDar.IP), 13700),
                    frm.Pw);
                // The value returned by the password check becomes part of the download file name,
                // as "SA" + passwd + ".sa".
                BuildBin("SA" + passwd + ".sa");
            }
        }
        catch (Exception exception)
        {
            exception.ToError();
        }
    }

    protected void BuildBin(string fileName = "SafeAreaBank.bin")
    {
        try
        {
            // The image is serialized once, and these same bytes go both to the debug file and to
            // the download.
            byte[] data = Bin.GetBytes();
            // 开发者模式下生成差异文件
            if (IrIni.ReadBoolean("Debug", false, "", "Main"))
            {
                File.WriteAllBytes(AppDomain.CurrentDomain.BaseDirectory + Bin.GetType().Name + "SafeAreaBankDown.bin", data);
            }
            // OnBankBuild is raised before the download, including when no sensor is connected and
            // nothing is sent.
            Model.OnBankBuild(null);
            if (Model.CurrentLiDar != null && !string.IsNullOrEmpty(Model.CurrentLiDar.IP))
            {
                using FrmDownLoad frm = new FrmDownLoad(data, fileName, Model.CurrentLiDar.IP, Model.CurrentLiDar.BinPort) { Owner = Owner, ShowActivated = true };
                frm.ShowDialog();
            }
        }
        catch (Exception exception)
        {
            exception.ToError("BuildBin:");
        }
    }

    /// <summary>
    /// Prints the summary; choosing a PDF printer (e.g. "Microsoft Print to PDF") saves it as a PDF.
    /// </summary>
    private void BtnPdf_OnClick(object sender, RoutedEventArgs e)
    {
        var dialog = new PrintDialog();
        if (dialog.ShowDialog() == true)
            dialog.PrintVisual(Report, Lang.ToI18N("Configuration Confirm"));
    }
}

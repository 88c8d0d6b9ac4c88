/*
 * Shows a GsFlash image's project details (serial number, connector, author, name, date, notes) in
 * editable fields and writes them back. Update(FlashObj) fills the fields, first asking the
 * connected LiDar for its serial number when an IP is set. The parameterless Update() copies the
 * edited text back into the same Bin.Info. It should run only after a successful Update(FlashObj),
 * because it does nothing while Bin is null.
 */
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Gs;
using LiDarHelper.Public;
using LiDarHelper.Public.Function;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using SafetyDesigner.I18n;
using SafetyDesigner.BinObj.Base;
using static System.Net.Mime.MediaTypeNames;

namespace SafetyDesigner.BinObj.Gs
{
    /// <summary>
    /// UsrConfigBase.xaml 的交互逻辑
    /// </summary>
    public partial class UsrConfigBase : UserBaseSetting, IUpdate
    {
        public UsrConfigBase()
        {
            InitializeComponent();
        }
        public UsrConfigBase(FlashObj flash) : this()
        {
            Update(flash);
        }

        public bool Update(FlashObj flash)
        {
            try
            {
                // Any other FlashObj type leaves Bin and the fields unchanged and falls through to
                // return false.
                if (flash is GsFlash bin)
                {
                    Bin = bin;
                    // With no sensor selected, the serial is set to "Undefined", and Connector
                    // keeps whatever value the image already holds.
                    if (Model.CurrentLiDar == null || string.IsNullOrEmpty(Model.CurrentLiDar.IP))
                    {
                        Bin.Info.SerialNo = "Undefined";
                    }
                    else
                    {
                        // IPAddress.Parse throws on a malformed IP; the catch below reports it,
                        // and the method then returns false before any field is filled.
                        var remote = new IPEndPoint(IPAddress.Parse(Model.CurrentLiDar.IP), 13700);
                        var info = LiDarCmd.QueryNet(remote);
                        // If the query returns null, the serial number stored in the image stays
                        // as it was, but Connector is still replaced by the sensor model.
                        if (info != null)
                        {
                            Bin.Info.SerialNo = info.SerialNo;
                        }
                        Bin.Info.Connector = Model.CurrentLiDar.Model;
                    }
                    proSn.Text = Bin.Info.SerialNo;
                    proConnector.Text = Bin.Info.Connector;
                    proAuthor.Text = Bin.Info.Author;
                    proName.Text = Bin.Info.Name;
                    // The short date string is stripped of NUL and space characters at both ends
                    // before it is shown.
                    proDate.Text = Bin.Info.Date.ToShortDateString().Trim(['\0', ' ']);
                    proNotes.Text = Bin.Info.Notes;
                    return true;
                }
            }
            catch (Exception ex)
            {
                ex.ToError();
            }
            return false;
        }

        public void Update()
        {
            try
            {
                if (Bin != null)
                {
                    Bin.Info.SerialNo = proSn.Text;
                    Bin.Info.Connector = proConnector.Text;
                    Bin.Info.Author = proAuthor.Text;
                    Bin.Info.Name = proName.Text;
                    // The date is not read from the field; each write-back stamps the current
                    // time, so saving changes it.
                    Bin.Info.Date = DateTime.Now;
                    Bin.Info.Notes = proNotes.Text;
                }
            }
            catch (Exception ex)
            {
                ex.ToError("UsrConfigBase:");
            }
        }

        public override void LangUpdate()
        {
            title.Content = Lang.ToI18N("ProjectInfo");
            titProject.Content = Lang.ToI18N("Sensor");
            labConnector.Content = Lang.ToI18N("Connector:");
            labSn.Content = Lang.ToI18N("SerialNo:");
            ellOwner.Content = Lang.ToI18N("Owner");
            labAuthor.Content = Lang.ToI18N("Author:");
            labDate.Content = Lang.ToI18N("Date:");
            ellProject.Content = Lang.ToI18N("Project");
            labName.Content = Lang.ToI18N("Name:");
            labNotes.Content = Lang.ToI18N("Notes:");
        }
    }
}

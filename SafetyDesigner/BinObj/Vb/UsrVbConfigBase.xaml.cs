/*
 * Shows and edits the project header kept in a VbFlash's Info: serial number, connector, author,
 * name, date and notes. Update(FlashObj) loads the flash into the text boxes. When an IP is known,
 * it first asks the current LiDAR over the network for its serial number. The parameterless Update
 * copies the boxes back into the same Info object. VbConfigs calls the parameterless Update before
 * it swaps pages or saves, so edits reach the flash only through it.
 */
using System;
using System.Windows.Controls;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.I18n;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Vb;
using LiDarHelper.Public.Function;
using LiDarHelper.Public;
using System.Net;

namespace SafetyDesigner.BinObj.Vb
{
    /// <summary>the Project Information</summary>
    public partial class UsrVbConfigBase : UserBaseSetting, IUpdate
    {
        /// <summary>the Project Information</summary>
        public UsrVbConfigBase()
        {
            InitializeComponent();
        }

        /// <summary>the Project Information</summary>
        /// <param name="flash">FlashObj</param>
        public UsrVbConfigBase(FlashObj flash) : this()
        {
            Update(flash);
        }

        /// <summary>Refresh the MenuView</summary>
        /// <param name="flash">FlashObj</param>
        /// <returns>trigger result</returns>
        public bool Update(FlashObj flash)
        {
            try
            {
                // Any other flash type leaves the boxes unchanged and the method returns false.
                if (flash is VbFlash bin)
                {
                    Bin = bin;
                    // With no current LiDAR or no IP, the serial is marked Undefined and the
                    // stored Connector is shown unchanged.
                    if (Model.CurrentLiDar == null || string.IsNullOrEmpty(Model.CurrentLiDar.IP))
                    {
                        Bin.Info.SerialNo = "Undefined";
                    }
                    else
                    {
                        // IPAddress.Parse throws on a malformed IP. The catch logs it and the
                        // method returns false before any box is filled. The port is fixed.
                        IPEndPoint address = new IPEndPoint(IPAddress.Parse(Model.CurrentLiDar.IP), 13700);
                        QueryNet netInfo = LiDarCmd.QueryNet(address);
                        // A null reply keeps the serial already stored in the flash, but the
                        // connector is still taken from the current LiDAR.
                        if (netInfo != null)
                        {
                            Bin.Info.SerialNo = netInfo.SerialNo;
                        }
                        Bin.Info.Connector = Model.CurrentLiDar.Model;
                    }
                    proSn.Text = Bin.Info.SerialNo;
                    proConnector.Text = Bin.Info.Connector;
                    proAuthor.Text = Bin.Info.Author;
                    proName.Text = Bin.Info.Name;
                    // Trim removes NUL and space padding from both ends of the formatted date.
                    proDate.Text = Bin.Info.Date.ToShortDateString().Trim('\0', ' ');
                    proNotes.Text = Bin.Info.Notes;

                    return true;
                }
            }
            catch (Exception ex)
            {
                IrLogExpand.ToError(ex);
            }

            return false;
        }

        /// <summary>Reversing update relation</summary>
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
                    // The date box is never read back; each write-back stamps the current time
                    // instead.
                    Bin.Info.Date = DateTime.Now;
                    Bin.Info.Notes = proNotes.Text;
                }
            }
            catch (Exception ex)
            {
                IrLogExpand.ToError(ex, "UsrConfigBase:");
            }
        }

        /// <summary>Update multilanguage</summary>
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

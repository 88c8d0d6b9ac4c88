/*
 * Dialog that changes the password of the currently selected LiDar. On load it focuses the
 * old-password box and applies translated labels. The change button checks the device and the
 * entered passwords, points the shared CurrentInfo.Ip endpoint at the device, and calls
 * Common.GsChangePassword. Every failure, whether from a check or from the call, is thrown and
 * caught in the same handler and shown in an error box, so the window stays open; only success
 * closes it.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using LiDarHelper.Public.Function;
using SafetyDesigner.I18n;
using SafetyDesigner.Public.Interface;
using SafetyDesigner.Public;
using SafetyLib.Public;

namespace SafetyDesigner.BinObj.AreaFolder
{
    /// <summary>
    /// Interaction logic for FrmChangePassword.xaml
    /// </summary>
    public partial class FrmChangePassword : Window, ILangUpdate
    {
        public FrmChangePassword()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.pOld.Focus();
            LangUpdate();
        }

        /// <summary>
        /// Checks run in a fixed order, so the first rule that fails decides the message. A missing
        /// device or empty IP is checked first. Next comes a new password shorter than 4
        /// characters: "abc" fails and "abcd" passes. A mismatch with the repeat box is checked
        /// last.
        /// </summary>
        private void OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Model.CurrentLiDar is null)
                    throw new Exception(Lang.ToI18N("Current LiDar is NULL."));

                if (string.IsNullOrEmpty(Model.CurrentLiDar.IP))
                    throw new Exception(Lang.ToI18N("Current LiDar is NULL."));

                if (this.pNew.Password.Length < 4)
                    throw new Exception(Lang.ToI18N("Password length is 4 ~ 12, letters or numbers"));

                if (this.repeat.Password == this.pNew.Password)
                {
                    string pw = this.pOld.Password;
                    string newPw = this.pNew.Password;
                    // GsChangePassword changes the password on the scanner at CurrentInfo.Ip (command
                    // port 13700) itself; "false" means the scanner refused the old password.
                    CurrentInfo.Ip = new IPEndPoint(IPAddress.Parse(Model.CurrentLiDar.IP), 13700);
                    // IPAddress.Parse above throws on a malformed IP string, and the catch below
                    // reports that like any other error. Only the exact string "true" counts as
                    // success.
                    if (Common.GsChangePassword(pw, newPw) != "true")
                        throw new Exception(Lang.ToI18N("Password Error!"));
                    MessageBox.Show(Lang.ToI18N("Success"), Lang.ToI18N("Success"), MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
                    this.Close();
                }
                else
                {
                    throw new Exception(Lang.ToI18N("Your confirmed password and new password do not match."));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Lang.ToI18N("Error"), MessageBoxButton.OK,
                    MessageBoxImage.Hand);
            }
        }

        public void LangUpdate()
        {
            // The chained assignment gives the button and the window title the same translated
            // text.
            this.btnChange.Content = this.Title = Lang.ToI18N("ChangePassword");
            this.labOld.Content = Lang.ToI18N("Old Password");
            this.labNew.Content = Lang.ToI18N("New Password");
            this.labRep.Content = Lang.ToI18N("Repeat Password");
        }
    }
}

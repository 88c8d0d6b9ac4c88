/*
 * Dialog that resets the current LiDar's password over HTTP using a verification code. When it
 * loads, it asks the device's ResetPwdRequest endpoint for a key and shows the key, or the
 * device's error text, in pKey. The reset button then sends the code typed into txtVerify,
 * together with the GetMd5 result of the new password, to the ResetPassword endpoint. Both steps
 * parse the JSON reply as UTF-8 and treat Code 200 as success. Any exception is shown in an error
 * box.
 */
using System;
using System.Text;
using System.Windows;
using LiDarHelper.Public.Function;
using SafetyDesigner.I18n;
using SafetyDesigner.Public.Interface;
using SafetyDesigner.Public;
using SafetyLib.Public;

namespace SafetyDesigner.BinObj.AreaFolder
{
    /// <summary>
    /// Interaction logic for FrmPasswordReset.xaml
    /// </summary>
    public partial class FrmPasswordReset : ILangUpdate
    {
        public FrmPasswordReset()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Labels are translated before the device checks, so the window is localized even
                // when the request below fails.
                LangUpdate();
                if (Model.CurrentLiDar is null)
                    throw new Exception(Lang.ToI18N("Current LiDar is NULL."));

                if (string.IsNullOrEmpty(Model.CurrentLiDar.IP))
                    throw new Exception(Lang.ToI18N("Current LiDar is NULL."));

                string json = IrCommon.GetStringFromUrl($"http://{Model.CurrentLiDar.IP}/ResetPwdRequest?user=0", true, 30);
                ResetPwd data =
                    IrConvertFormat.Read<ResetPwd>(Encoding.UTF8.GetBytes(json));
                this.pKey.Text = data.Code == 200 ? data.ToString() : data.ErrMsg;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Lang.ToI18N("Error"), MessageBoxButton.OK,
                    MessageBoxImage.Hand);
            }
        }

        private void OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Model.CurrentLiDar is null)
                    throw new Exception(Lang.ToI18N("Current LiDar is NULL."));

                if (string.IsNullOrEmpty(Model.CurrentLiDar.IP))
                    throw new Exception(Lang.ToI18N("Current LiDar is NULL."));

                if (this.pRepeat.Password == this.pNew.Password)
                {
                    // The code is normalized before sending: dashes are removed, letters are
                    // uppercased and outer spaces are trimmed. For example, " ab12-cd34" becomes
                    // "AB12CD34"; spaces inside the code stay.
                    string verify = this.txtVerify.Text.Replace("-", "").ToUpper().Trim();
                    // Only the GetMd5 result of the password's UTF-8 bytes goes into the new
                    // parameter, not the typed text.
                    string newPw = IrCommon.GetMd5(Encoding.UTF8.GetBytes(this.pNew.Password));
                    string json = IrCommon.GetStringFromUrl(
                        $"http://{Model.CurrentLiDar.IP}/ResetPassword?verify={verify}&new={newPw}", true, 30);
                    Pwd data = IrConvertFormat.Read<Pwd>(Encoding.UTF8.GetBytes(json));
                    if (data.Code != 200)
                        throw new Exception(data.ErrMsg);
                    // On success, the message shown is the device's ErrMsg text passed through
                    // translation.
                    MessageBox.Show(Lang.ToI18N(data.ErrMsg), Lang.ToI18N("Success"), MessageBoxButton.OK,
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
            this.btnReset.Content = this.Title = Lang.ToI18N("ResetPassword");
            this.labVerify.Content = Lang.ToI18N("Verify");
            this.labNew.Content = Lang.ToI18N("New Password");
            this.labRep.Content = Lang.ToI18N("Repeat Password");
        }
    }
}

/*
 * Prompt that collects one password. On every change, the password box copies its text into the Pw
 * dependency property. Either the OK button or releasing Return closes the window, and Enter
 * becomes true only when Pw is non-empty. After the window closes, a caller can read Enter and Pw.
 */
using System.Windows;
using System.Windows.Input;
using SafetyDesigner.I18n;

namespace SafetyDesigner.BinObj.AreaFolder
{
    /// <summary>
    /// FrmPassword.xaml 的交互逻辑
    /// </summary>
    public partial class FrmPassword : Window
    {
        public static readonly DependencyProperty MsgProperty =
            DependencyProperty.Register("Msg", typeof(string), typeof(FrmPassword));

        public string Msg
        {
            get => (string)GetValue(MsgProperty);
            set => SetValue(MsgProperty, value);
        }

        public static readonly DependencyProperty PwProperty =
            DependencyProperty.Register("Pw", typeof(string), typeof(FrmPassword));

        public string Pw
        {
            get => (string)GetValue(PwProperty);
            set => SetValue(PwProperty, value);
        }

        /// <summary>
        /// Stays false when the window is closed any other way, or when the entered password is
        /// empty.
        /// </summary>
        public bool Enter { get; set; }

        public FrmPassword()
        {
            InitializeComponent();
        }

        public FrmPassword(string msg) : this()
        {
            Msg = msg;
        }

        private void Pw_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            Pw = pw.Password;
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            Enter = !string.IsNullOrEmpty(Pw);
            Close();
        }

        /// <summary>
        /// Focus goes to the password box so typing can start at once. The label and the title
        /// share one translated string.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.pw.Focus();
            this.labPw.Content = this.Title = Lang.ToI18N("Password:");
        }

        private void Pw_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            Enter = !string.IsNullOrEmpty(Pw);
            Close();
        }
    }
}

/*
 * An integer entry box with a title. Typed input is filtered to digits. Each key release parses
 * the text box into the int Text property, clamps it to the range Min to Max, and raises
 * TextChanged with the control's Name, so one handler can tell several boxes apart.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LiDarHelper.Public.Function;
using SafetyDesigner.Public.Interface;

namespace SafetyDesigner.ItemGrid.Items {
    /// <summary>
    /// UsrText.xaml 的交互逻辑
    /// </summary>
    public partial class UsrText : UserControl, IUsrOut {

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(UsrText));

        public string Title {
            get { return (string) GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }


        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(int), typeof(UsrText));

        public int Text {
            get { return (int) GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }


        public event System.EventHandler<string> TextChanged;
        protected virtual void OnTextChanged(string e) {
            TextChanged?.Invoke(this, e);
        }


        public int Min { get; set; } = int.MinValue;
        public int Max { get; set; } = int.MaxValue;


        public UsrText() {
            InitializeComponent();
        }

        private void Text_OnInput(object sender, TextCompositionEventArgs e) {
            // Rejects any typed text that contains a character outside 0-9, such as a minus sign
            // or a decimal point, so a negative value can only come from clamping to a negative
            // Min.
            var regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void UIElement_OnPreviewKeyUp(object sender, KeyEventArgs e) {
            Text = txtBox.Text.ToInt();
            // Clamping example: with Min 1 and Max 10, entering 25 leaves Text at 10, and entering
            // 0 leaves it at 1.
            if (Text < Min) Text = Min;
            if (Text > Max) Text = Max;
            OnTextChanged(Name);
        }

    }
}

/*
 * A title-and-text label whose two strings are dependency properties that markup can bind. The
 * second constructor sets both directly for labels created in code.
 */
using System.Windows;
using System.Windows.Controls;

namespace SafetyDesigner.ItemGrid.Items {
    /// <summary>
    /// UsrLabel.xaml 的交互逻辑
    /// </summary>
    public partial class UsrLabel : UserControl {

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(UsrLabel));

        public string Title {
            get { return (string) GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }


        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(UsrLabel));

        public string Text {
            get { return (string) GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }


        public UsrLabel() {
            InitializeComponent();
        }

        /// <summary>
        /// Calls the parameterless constructor first so the markup is loaded before the values are
        /// stored. Either argument may be null and is kept as given.
        /// </summary>
        public UsrLabel(string title, string text) : this() {
            Title = title;
            Text = text;
        }

    }
}

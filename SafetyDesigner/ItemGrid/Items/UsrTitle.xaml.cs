/*
 * A clickable title with a checked state shown by a coloured underline. Each mouse-up toggles
 * Check through SetCheck, which also recolours the label and the line using the shared TitleMenuOn
 * and TitleMenuOff brushes. Loaded reapplies the starting Check value so the look matches it. A
 * title built as a menu header ignores every SetCheck call, so its Check value and look stay
 * unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using SafetyDesigner.Public.Interface;
using static SafetyDesigner.Public.Model;

namespace SafetyDesigner.ItemGrid.Items {
    /// <summary>
    /// UsrTitle.xaml 的交互逻辑
    /// </summary>
    public partial class UsrTitle : UserControl, ISetCheck {

        private readonly bool isMenuHeader;
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(UsrTitle));

        public string Text {
            get { return (string) GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }


        public static readonly DependencyProperty CheckProperty =
            DependencyProperty.Register("Check", typeof(bool), typeof(UsrTitle));

        public bool Check {
            get { return (bool) GetValue(CheckProperty); }
            set { SetValue(CheckProperty, value); }
        }


        public UsrTitle(bool menuHeader) {
            isMenuHeader = menuHeader;
            InitializeComponent();
            // This runs at Loaded rather than in the constructor because a Check value set in
            // markup is applied only after construction.
            Loaded += (a, b) => SetCheck(Check);
            MouseUp += (a, b) => SetCheck(!Check);
        }

        public UsrTitle() : this(false) { }


        public void SetCheck(bool value) {
            if (!isMenuHeader) {
                Check = value;
                // The label and the line share one brush: TitleMenuOn when checked and
                // TitleMenuOff when not. An unchecked line is also hidden but keeps its space in
                // the layout.
                myLab.Foreground = myline.Background = Check ? TitleMenuOn : TitleMenuOff;
                myline.Visibility = Check ? Visibility.Visible : Visibility.Hidden;
            }
        }

    }
}

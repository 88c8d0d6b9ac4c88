/*
 * A user control whose two string dependency properties, Num and Title, can be bound or styled
 * from markup; the code-behind only registers them and loads the markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace SafetyDesigner.ItemGrid.ConfigItem {
    /// <summary>
    /// EllipseIco.xaml 的交互逻辑
    /// </summary>
    public partial class EllipseIco : UserControl {

        #region Property ====================================================

        /// <summary>
        /// 序号
        /// </summary>
        public static readonly DependencyProperty NumProperty = DependencyProperty.Register("Num", typeof(string), typeof(EllipseIco));
        /// <summary>
        /// This is the CLR wrapper over NumProperty. WPF bindings and styles read and write the
        /// dependency property directly, not through this accessor, so logic added to this getter
        /// or setter would be bypassed by them. Title below follows the same rule.
        /// </summary>
        public string Num {
            get { return (string) GetValue(NumProperty); }
            set { SetValue(NumProperty, value); }
        }


        /// <summary>
        /// 标题
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(EllipseIco));
        public string Title {
            get { return (string) GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        #endregion Property =====================================================


        public EllipseIco() {
            InitializeComponent();
        }
    }
}

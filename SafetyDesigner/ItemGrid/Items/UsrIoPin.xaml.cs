/*
 * A pin control whose Id and two brushes, C1 and C2, are dependency properties for its markup. It
 * raises Changed when its combo box's dropdown closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SafetyDesigner.ItemGrid.Items
{
    /// <summary>
    /// UsrIoPin.xaml 的交互逻辑
    /// </summary>
    public partial class UsrIoPin : UserControl
    {
        public static readonly DependencyProperty IdProperty = DependencyProperty.Register("Id", typeof(ushort), typeof(UsrIoPin));
        public static readonly DependencyProperty C1Property = DependencyProperty.Register("C1", typeof(Brush), typeof(UsrIoPin));
        public static readonly DependencyProperty C2Property = DependencyProperty.Register("C2", typeof(Brush), typeof(UsrIoPin));

        public event EventHandler Changed;

        public ushort Id
        {
            get => (ushort)GetValue(IdProperty);
            set => SetValue(IdProperty, value);
        }

        public Brush C1
        {
            get => (Brush)GetValue(C1Property);
            set => SetValue(C1Property, value);
        }

        public Brush C2
        {
            get => (Brush)GetValue(C2Property);
            set => SetValue(C2Property, value);
        }

        public UsrIoPin()
        {
            InitializeComponent();
        }

        private void Cmb_OnDropDownClosed(object sender, EventArgs e)
        {
            // Fires on every close, whether or not the selection changed. It carries no data, so
            // handlers read the control's state themselves.
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}

/*
 * A titled combo box of UsrValue entries whose selected entry's Value is copied into the integer
 * Text property. Each selection change raises TextChanged with the control's Name. Callers fill it
 * with the bulk AddItem, which replaces the list and selects the current value, or append entries
 * one at a time. The IUsrOut.Tag member forwards to the element's own Tag.
 */
using System.Windows;
using System.Windows.Controls;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;

namespace SafetyDesigner.ItemGrid.Items
{
    /// <summary>
    /// UsrCombo.xaml 的交互逻辑
    /// </summary>
    public partial class UsrCombo : UserControl, IUsrOut
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(UsrCombo));
        /// <summary>
        /// Despite its name, Text holds an int: the Value of the selected UsrValue.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(int), typeof(UsrCombo));


        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public int Text
        {
            get => (int)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public event System.EventHandler<string> TextChanged;
        object IUsrOut.Tag
        {
            get => Tag;
            set => Tag = value;
        }
        protected virtual void OnTextChanged(string e)
        {
            TextChanged?.Invoke(this, e);
        }

        public UsrCombo()
        {
            InitializeComponent();
        }

        public void AddItem(UsrValue[] values, ushort currentValue)
        {
            // The bulk overload replaces any existing entries rather than appending to them.
            cmbBox.Items.Clear();
            foreach (var usrValue in values)
            {
                cmbBox.Items.Add(usrValue);
                if (currentValue == usrValue.Value) cmbBox.SelectedItem = usrValue;
            }

            // No entry matched currentValue, so the first entry is selected. For example, with
            // values 1 and 2 and a currentValue of 9, entry 1 is chosen.
            if (cmbBox.SelectedIndex == -1)
                cmbBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Appends without clearing, and the current selection stays unless current is true.
        /// </summary>
        public void AddItem(UsrValue value, bool current = false)
        {
            cmbBox.Items.Add(value);
            if (current) cmbBox.SelectedItem = value;
        }

        private void CmbBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection that is not a UsrValue, such as none after the list is cleared, leaves
            // Text unchanged but still raises the event.
            if (cmbBox.SelectedItem is UsrValue item)
                Text = item.Value;
            // Passes the control's Name rather than the value, so one handler can tell several
            // combos apart and read Text itself.
            OnTextChanged(Name);
        }
    }
}

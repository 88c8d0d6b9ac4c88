/*
 * Shows one bank as a card with a rendered image, three coloured area labels (OSSD1, OSSD2, SSD)
 * and a context menu. Building it from a BankObj takes the bank's id as the displayed Id and
 * stores the bank. It then turns the bank's three area brushes into WPF brushes, which become both
 * the label backgrounds and the stored colours, renders the bank image and translates the menu.
 * SetOutputGs and SetOutputVb later grey out labels from output bits and otherwise fall back to
 * those stored colours. Clicking an area reports the bank and area index to Model and moves the
 * border, and menu clicks raise MenuEvent.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LiDarHelper.BinObj.Base;
using LiDarHelper.Public.Function;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using Color = System.Windows.Media.Color;
using Lang = SafetyDesigner.I18n.Lang;

namespace SafetyDesigner.ItemGrid.Items
{
    /// <summary>
    /// BankItem.xaml 的交互逻辑
    /// </summary>
    public partial class BankItem : UserControl, ILangUpdate
    {
        public static readonly DependencyProperty IdProperty = DependencyProperty.Register("Id", typeof(string), typeof(BankItem));

        public event EventHandler<string> MenuEvent;

        public string Id
        {
            get => (string)GetValue(IdProperty);
            set => SetValue(IdProperty, value);
        }


        public BankObj Bank { get; set; }

        protected virtual void OnMenuEvent(object sender, string e)
        {
            MenuEvent?.Invoke(sender, e);
        }

        /// <summary>
        /// Default area colours. SetBrush overwrites all three with the bank's own, and SetOutputGs
        /// and SetOutputVb use whatever is stored here as the colour of a clear bit.
        /// </summary>
        public Brush BrushRed = new SolidColorBrush(Color.FromRgb(239, 83, 80));
        public Brush BrushYellow = new SolidColorBrush(Color.FromRgb(255, 213, 79));
        public Brush BrushBlue = new SolidColorBrush(Color.FromRgb(128, 222, 234));
      


        public BankItem()
        {
            // Parameterless construction leaves Id as "--" and Bank null. Bank has to be assigned
            // before Update, which reads it.
            Id = "--";
            InitializeComponent();
        }

        protected BankItem(ushort id, BankObj bank) : this()
        {
            Id = id.ToString();
            Bank = bank;
            // Bank is assigned first because Update renders from the Bank property, not from the
            // parameter.
            SetBrush(bank);
            Update();
            LangUpdate();
        }

        public BankItem(BankObj bank) : this(bank.BankId, bank) { }

        #region 设置Bank颜色 

        public void SetBrush(BankObj bank)
        {
            // AreaBrush is read at indexes 0, 1 and 2, so it needs at least three entries. Each
            // converted brush is also stored so that SetOutputGs and SetOutputVb can restore it.
            OSSD1.Background = BrushRed = ToBrush(bank.AreaBrush[0]);
            OSSD2.Background = BrushYellow = ToBrush(bank.AreaBrush[1]);
            SSD.Background = BrushBlue = ToBrush(bank.AreaBrush[2]);
        }

        public void SetOutputGs(ushort output)
        {
            // A set bit turns its label grey, and bits 0 to 2 map to OSSD1, OSSD2 and SSD. For
            // example, output 0x05 greys OSSD1 and SSD and leaves OSSD2 in its stored colour.
            OSSD1.Background = (output & 0x01) == 0x01 ? Brushes.Gray : BrushRed;
            OSSD2.Background = (output & 0x02) == 0x02 ? Brushes.Gray : BrushYellow;
            SSD.Background = (output & 0x04) == 0x04 ? Brushes.Gray : BrushBlue;
        }

        public void SetOutputVb(ushort output)
        {
            // Same as SetOutputGs but shifted up one bit, so bit 0 is ignored. For example, output
            // 0x06 greys OSSD1 and OSSD2 and leaves SSD in its stored colour.
            OSSD1.Background = (output & 0x02) == 0x02 ? Brushes.Gray : BrushRed;
            OSSD2.Background = (output & 0x04) == 0x04 ? Brushes.Gray : BrushYellow;
            SSD.Background = (output & 0x08) == 0x08 ? Brushes.Gray : BrushBlue;
        }

        #endregion


        /// <summary>
        /// The header label (Tag 0, the first area) raises this on MouseUp and the area labels
        /// (Tags 0–2, the area index) on MouseDown. The model is told about the choice before the
        /// borders are redrawn.
        /// </summary>
        protected void Area_OnMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (sender is Label label)
            {
                // The label's Tag string is the area index. The model hears of the change before
                // the border moves.
                int index = label.Tag.ToString().ToInt(0);
                Model.OnBankChanged(Bank, index);
                Set(index);
            }
        }

        #region Set

        /// <summary>
        /// Only the labels in Sp (Tags 0–2) get a border; an index outside them clears all borders.
        /// </summary>
        public void Set(int index)
        {
            // Every label in Sp gets thickness 1 if its Tag matches the index and 0 otherwise, so
            // at most the matching labels are outlined.
            foreach (var control in Sp.Children.OfType<Label>())
                control.BorderThickness = new Thickness(control.Tag.ToString().ToInt(0) == index ? 1 : 0);
        }

        #endregion


        #region Update

        public void Update()
        {
            // Re-renders from the current Bank. Call it again after the bank's contents change.
            Img.Source = Bank.GetImage().BitmapToBitmapImage();
        }

        #endregion

        protected void MenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem item)
            {
                // The event sender is the Bank, not this control, and the argument is the menu
                // item's Tag string. Subscribers therefore get the bank to act on and the command
                // key.
                OnMenuEvent(Bank, item.Tag.ToString());
            }
        }



        private Brush ToBrush(System.Drawing.Brush brush)
        {
            // Only a System.Drawing SolidBrush converts. A null brush or any other brush type
            // becomes Transparent.
            if (!(brush is System.Drawing.SolidBrush solid))
            {
               return  Brushes.Transparent;
            }

            // Copies all four channels, so the source brush's alpha is kept.
            return new SolidColorBrush(Color.FromArgb(solid.Color.A, solid.Color.R, solid.Color.G, solid.Color.B));
        }


        public void LangUpdate()
        {
            // Each header is looked up from its item's Tag key. This runs at construction and is
            // also the ILangUpdate entry point.
            MeuClear.Header = Lang.ToI18N(MeuClear.Tag.ToString());
            MeuPaste.Header = Lang.ToI18N(MeuPaste.Tag.ToString());
            MeuCopy.Header = Lang.ToI18N(MeuCopy.Tag.ToString());
        }
    }
}

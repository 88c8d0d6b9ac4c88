/*
 * An image that switches between ImgOn and ImgOff as a checked state. Check holds the state, and
 * SetCheck updates both it and Source together. On load the image for the initial Check is shown,
 * and each mouse-up flips the state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SafetyDesigner.Public.Interface;

namespace SafetyDesigner.ItemGrid.Items
{
    /// <summary>
    /// UsrIcon.xaml 的交互逻辑
    /// </summary>
    public partial class UsrIcon : Image, ISetCheck
    {
        public static readonly DependencyProperty ImgOnProperty = DependencyProperty.Register("ImgOn", typeof(ImageSource), typeof(UsrIcon));
        public static readonly DependencyProperty ImgOffProperty = DependencyProperty.Register("ImgOff", typeof(ImageSource), typeof(UsrIcon));
        /// <summary>
        /// Assigning Check directly does not swap the picture. Only SetCheck keeps Source in step.
        /// </summary>
        public static readonly DependencyProperty CheckProperty = DependencyProperty.Register("Check", typeof(bool), typeof(UsrIcon));

        public ImageSource ImgOn
        {
            get => (ImageSource)GetValue(ImgOnProperty);
            set => SetValue(ImgOnProperty, value);
        }

        public ImageSource ImgOff
        {
            get => (ImageSource)GetValue(ImgOffProperty);
            set => SetValue(ImgOffProperty, value);
        }

        public bool Check
        {
            get => (bool)GetValue(CheckProperty);
            set => SetValue(CheckProperty, value);
        }
        object ISetCheck.Tag
        {
            get => Tag;
            set => Tag = value;
        }

        public UsrIcon()
        {

            InitializeComponent();
        }


        private void OnLoad(object sender, RoutedEventArgs e)
        {
            // This waits for Loaded because ImgOn, ImgOff and Check given in markup where the
            // control is used are set after the constructor has run.
            SetCheck(Check);
        }

        private void ImgMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            // Each mouse-up flips the state and its picture.
            SetCheck(!Check);

        }

        public void SetCheck(bool value)
        {
            Check = value;
            Source = Check ? ImgOn : ImgOff;
        }
    }
}

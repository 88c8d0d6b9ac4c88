/*
 * A tile that shows an icon, a text and a tip, and is highlighted on hover. ImgOff is the icon
 * after loading and after the mouse leaves, and ImgOn is the icon while the mouse is over the
 * tile. At the same moments the background swaps between a dark brush and a light brush, and both
 * labels swap between white and grey.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SafetyDesigner.ItemGrid.Items {
    /// <summary>
    /// ProjectItem.xaml 的交互逻辑
    /// </summary>
    public partial class ProjectItem : UserControl {

        public static readonly DependencyProperty ImgOnProperty = DependencyProperty.Register("ImgOn", typeof(ImageSource), typeof(ProjectItem));

        public ImageSource ImgOn {
            get { return (ImageSource) GetValue(ImgOnProperty); }
            set { SetValue(ImgOnProperty, value); }
        }

        public static readonly DependencyProperty ImgOffProperty = DependencyProperty.Register("ImgOff", typeof(ImageSource), typeof(ProjectItem));

        public ImageSource ImgOff {
            get { return (ImageSource) GetValue(ImgOffProperty); }
            set { SetValue(ImgOffProperty, value); }
        }
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ProjectItem));

        public string Text {
            get { return (string) GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }


        public static readonly DependencyProperty TipProperty = DependencyProperty.Register("Tip", typeof(string), typeof(ProjectItem));

        public string Tip {
            get { return (string) GetValue(TipProperty); }
            set { SetValue(TipProperty, value); }
        }

        /// <summary>
        /// These two brushes are built once per instance and reused on every hover, while the grey
        /// label brush in the leave handler is created anew each time.
        /// </summary>
        private readonly Brush _onBrush = new SolidColorBrush(Color.FromRgb(47, 65, 89));
        private readonly Brush _offBrush = new SolidColorBrush(Color.FromRgb(247, 247, 247));

        public ProjectItem() {
            InitializeComponent();
            MouseEnter += (a, b) => {
                Background = _onBrush;
                tipLab.Foreground = txtLab.Foreground = Brushes.White;
                ico.Source = ImgOn;
            };
            MouseLeave += (a, b) => {
                Background = _offBrush;
                tipLab.Foreground = txtLab.Foreground = new SolidColorBrush(Color.FromRgb(80, 80, 80));
                ico.Source = ImgOff;
            };
            // The first icon is set at Loaded, not in the constructor. ImgOff is assigned from
            // markup or a binding only after construction, so it would still be null at that
            // point.
            Loaded += (sender, args) => {
                ico.Source = ImgOff;
            };

        }

    }
}

/*
 * A read-only view of one LiDar that passes null as the base's second argument. Whenever the model
 * reports a bank change it redraws CfView from that bank, and it puts CfView into the view host
 * once loaded.
 */
using System.Windows;
using LiDarHelper.LiDarObject.Base;
using SafetyDesigner.BinObj.Base;

namespace SafetyDesigner.ItemGrid.ConfigItem {
    /// <summary>
    /// UsrViewOnly.xaml 的交互逻辑
    /// </summary>
    public partial class UsrViewOnly : UserBaseView {

        public UsrViewOnly(LiDarBase liDar) : base(liDar, null) {
            InitializeComponent();
        }

        protected override void Model_BankChanged(LiDarHelper.BinObj.Base.BankObj bank, int areaIndex) {
            CfView.LoadDraw(bank, int.MaxValue);
        }

        protected override void OnLoaded(object sender, RoutedEventArgs e) {
            view.Child = CfView;
        }
    }
}

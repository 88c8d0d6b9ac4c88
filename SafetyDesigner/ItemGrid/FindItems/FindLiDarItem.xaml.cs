/*
 * Shows one found or offline LiDar device as a list entry. The NetInfo given to the constructor is
 * kept unchanged. LangUpdate copies its model, IP, serial number and icon into the bound
 * properties and the image. Because LangUpdate is the ILangUpdate member, calling it again after a
 * language switch refreshes the translated offline label.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LiDarHelper.Public;
using LiDarHelper.Public.Function;
using SafetyDesigner.I18n;
using SafetyDesigner.Public.Interface;

namespace SafetyDesigner.ItemGrid.FindItems {
    /// <summary>
    /// FindLiDarItem.xaml 的交互逻辑
    /// </summary>
    public sealed partial class FindLiDarItem : UserControl, ILangUpdate {

        public static readonly DependencyProperty LiDarTypeProperty = DependencyProperty.Register("LiDarType", typeof(string), typeof(FindLiDarItem));

        public string LiDarType {
            get { return (string) GetValue(LiDarTypeProperty); }
            set { SetValue(LiDarTypeProperty, value); }
        }


        public static readonly DependencyProperty IpProperty = DependencyProperty.Register("Ip", typeof(string), typeof(FindLiDarItem));

        public string Ip {
            get { return (string) GetValue(IpProperty); }
            set { SetValue(IpProperty, value); }
        }


        public static readonly DependencyProperty SerialNoProperty = DependencyProperty.Register("SerialNo", typeof(string), typeof(FindLiDarItem));

        public string SerialNo {
            get { return (string) GetValue(SerialNoProperty); }
            set { SetValue(SerialNoProperty, value); }
        }


        public NetInfo Info { get; }


        public FindLiDarItem() {
            InitializeComponent();
        }


        /// <summary>
        /// Chains to the parameterless constructor first so the markup, including liDarImg, exists
        /// before LangUpdate writes to it.
        /// </summary>
        public FindLiDarItem(NetInfo info) : this() {
            Info = info;
            LangUpdate();
        }


        public void LangUpdate() {
            // Items built with the parameterless constructor have no Info, so there is nothing to
            // copy.
            if (Info == null) return;
            try {
                LiDarType = Info.Model;
                // A null IP shows the translated offline label. A null serial shows "S/N:--",
                // while serial ABC123 shows "S/N:ABC123".
                Ip = Info.IP ?? "Offline Config".ToI18N();
                SerialNo = "S/N:" + (Info.SerialNo ?? "--");
                liDarImg.Source = Info.Icon;
            }
            catch (Exception ex) {
                ex.ToError();
            }
        }
    }
}

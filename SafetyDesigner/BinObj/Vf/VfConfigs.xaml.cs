/*
 * Hosts the VF configuration editor inside a shared config page and switches between an offline
 * view and a live, sensor-connected view. On load it picks the view from the online flag and the
 * current sensor, and releases the previous hosted view before placing the new one. The save
 * control is shown and enabled only in the connected case. Menu clicks and language updates are
 * passed on to the hosted view, and a menu entry that opens the sensor's web page is added when an
 * IP is known.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Vf;
using LiDarHelper.Public;
using LiDarHelper.Public.Function;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.I18n;
using SafetyDesigner.ItemGrid;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;

namespace SafetyDesigner.BinObj.Vf
{
    /// <summary>
    /// VfConfigs.xaml 的交互逻辑
    /// </summary>
    public partial class VfConfigs : UserBaseConfig
    {
        /// <summary>
        /// Starts with an empty VfFlash; the online flag keeps its default of true.
        /// </summary>
        public VfConfigs() : this(new VfFlash())
        {
        }

        public VfConfigs(FlashObj data, bool isOnline = true) : base(data,isOnline)
        {
            InitializeComponent();
        }

        protected override void ConfigOnLoad(object sender, RoutedEventArgs e)
        {
            try
            {
                // liDarItem is passed as the sender instead of the original sender.
                base.ConfigOnLoad(liDarItem, e);

                // With no sensor, the view gets a null LiDAR object and can only edit FlashBin.
                if (!IsOnline || Model.CurrentLiDar == null)
                {
                    Dispose();
                    ConfigContent.Child = new VfView(null,FlashBin);
                    save.Visibility = Visibility.Hidden;
                    save.IsEnabled = false;
                    return;
                }
                // A null result means the factory cannot build this model; the else branch handles
                // that.
                var liDar = Model.LiDarFactory.Create(Model.CurrentLiDar.ModelID);
                if (liDar != null)
                {
                    FlashBin.ModelId = Model.CurrentLiDar.ModelID;

                    var vfView = new VfView(liDar,FlashBin){Tag = Tag};
                    vfView.ConnLiDar();
                    save.Visibility = Visibility.Visible;
                    save.IsEnabled = true;

                    // The new view connects first, and only then is the old hosted view released.
                    Dispose();
                    ConfigContent.Child = vfView;
                }
                else
                {
                    // X2 formats the model id as two hex digits, so 10 shows as "0x0A".
                    IrLogExpand.ToDebug(string.Format("Can't create LiDAR object ModelId:[0x{0:X2}]",
                        Model.CurrentLiDar.ModelID), "");
                    MessageBox.Show(Lang.ToI18N("Can't create LiDAR object"),
                        string.Format("Model Id:[0x{0:X2}]", Model.CurrentLiDar.ModelID), MessageBoxButton.OK,
                        MessageBoxImage.Hand);
                    // After the message box is closed, the page goes back to the sensor search
                    // step.
                    Model.OnStepPageChanged(new FindLiDar());
                }

            }
            catch (Exception ex)
            {
                // Any load error is only logged, so the page stays in whatever state it reached.
                IrLogExpand.ToError(ex);
            }
        }

        public override System.Collections.Generic.List<UserMenuItem> GetMenu()
        {
            var menus = base.GetMenu();
            // The entry is added only when a URL can be built from the IP.
            if (IsOnline && Model.CurrentLiDar != null && !string.IsNullOrEmpty(Model.CurrentLiDar.IP))
            {
                var menu = new UserMenuItem()
                {
                    Tag = "LiDAR Web Page",
                    Header = Lang.ToI18N("LiDAR Web Page")
                };
                menu.Click += Menu_OnClick;
                menus.Add(menu);
            }

            return menus;
        }

        protected override void Menu_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menuItem)
            {
                switch (menuItem.Tag as string)
                {
                    case "LiDAR Web Page":
                        // The checks are repeated because the sensor or its IP may have changed
                        // since the menu was built.
                        if (IsOnline && Model.CurrentLiDar != null && !string.IsNullOrEmpty(Model.CurrentLiDar.IP))
                        {
                            // UseShellExecute lets the system's default browser open the URL.
                            Process.Start(new ProcessStartInfo("http://" + Model.CurrentLiDar.IP) {UseShellExecute = true});
                        }

                        return;
                    default:
                        base.Menu_OnClick(sender, e);
                        break;
                }
            }
        }

        protected override void MenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            // Replaces the event source so the base handler gets the hosted view and not this
            // page.
            e.Source = ConfigContent.Child;
            base.MenuItem_OnClick(sender, e);
        }

        public override void LangUpdate()
        {
            meuNew.Header = Lang.ToI18N("New");
            meuOpen.Header = Lang.ToI18N("Open");
            meuSaveAs.Header = Lang.ToI18N("SaveAs");
            labSave.Content = Lang.ToI18N("Save to sensor");
            labConfiguration.Content = Lang.ToI18N("Configuration");

            if (ConfigContent.Child is ILangUpdate view) view.LangUpdate();
            if (liDarItem.Child is ILangUpdate findItem) findItem.LangUpdate();
        }

        public override void Dispose()
        {
            // Releases only the hosted view; the page itself keeps no other disposable state here.
            if (ConfigContent.Child is IDisposable disposable) disposable.Dispose();
        }
    }
}

/*
 * Hosts the three pages of a VbFlash configuration in ConfigContent and switches between them when
 * a title label is clicked. Before a page leaves, its IUpdate.Update is called so its edits are
 * written into FlashBin. Dispose then releases the page before the new one is attached. The Save
 * button is hidden on load and on every tab switch. It is shown only when the monitoring tab opens
 * with a LiDAR built for the current model. When online, loading also writes the current LiDAR's
 * model id into the flash's Info.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.I18n;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Vb;
using LiDarHelper.Public.Function;

namespace SafetyDesigner.BinObj.Vb
{
    /// <summary>SdConfigs </summary>
    public partial class VbConfigs : UserBaseConfig
    {
        /// <summary>SdConfigs </summary>
        public VbConfigs() : this(new VbFlash()) { }

        /// <summary>SdConfigs </summary>
        /// <param name="data">FlashObj</param>
        /// <param name="isOnline">Is online</param>
        public VbConfigs(FlashObj data, bool isOnline = true) : base(data, isOnline)
        {
            InitializeComponent();
        }

        /// <summary>View of itself</summary>
        /// <param name="sender">trigger object</param>
        /// <param name="e">trigger parameters</param>
        protected override void ConfigOnLoad(object sender, RoutedEventArgs e)
        {
            try
            {
                // The base handler is given liDarItem as sender rather than the routed sender.
                base.ConfigOnLoad(liDarItem, e);
                save.Visibility = Visibility.Hidden;
                save.IsEnabled = false;
                // The project info page is shown first, matching tab 1.
                ConfigContent.Child = new UsrVbConfigBase(FlashBin) { Owner = Owner };
                // Offline, the flash keeps whatever ModelId it was opened with.
                if (IsOnline)
                {
                    var vb = FlashBin as VbFlash;
                    if (vb != null)
                    {
                        vb.Info.ModelId = Model.CurrentLiDar.ModelID;
                    }
                }
            }
            catch (Exception ex)
            {
                IrLogExpand.ToError(ex);
            }
        }

        /// <summary>Message bus distribution</summary>
        /// <param name="sender">trigger object</param>
        /// <param name="e">trigger parameters</param>
        protected override void MenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            // Re-pointing Source makes the base menu handler see the shown page as the event
            // origin, not the clicked menu item.
            e.Source = ConfigContent.Child;
            base.MenuItem_OnClick(sender, e);
        }

        /// <summary>Save to LiDAR pulls the shown page's edits into FlashBin first, as the menu's Save does.</summary>
        /// <param name="sender">trigger object</param>
        /// <param name="e">trigger parameters</param>
        protected override void Save_OnMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (ConfigContent.Child is IUpdate update) update.Update();
            base.Save_OnMouseUp(sender, e);
        }

        /// <summary>Switch Title</summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发参数</param>
        private void MenuTitle_OnClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Labels sit at opacity 1 when selected and 0.5 otherwise, so a click on the tab
                // already shown is ignored.
                if (!(sender is Label item)) return;
                if (item.Opacity > 0.6) return;

                UIElement view = null;
                // Save belongs to the connected monitoring view only; tab 3 shows it again.
                save.Visibility = Visibility.Hidden;
                save.IsEnabled = false;
                // Tags "1", "2" and "3" pick the page. Any other tag leaves view null, so nothing
                // else changes.
                switch (item.Tag.ToString())
                {
                    case "1":
                        view = new UsrVbConfigBase(FlashBin) { Owner = Owner };
                        break;
                    case "2":
                        view = new UsrVbConfigSetting(FlashBin) { Owner = Owner };
                        break;
                    case "3":
                        // Offline, or with no current LiDAR, the monitoring page is built without
                        // a device and Save stays hidden.
                        if (!IsOnline || Model.CurrentLiDar == null)
                            view = new VbView(null, FlashBin);
                        else
                        {
                            var liDar = Model.LiDarFactory.Create(Model.CurrentLiDar.ModelID);
                            if (liDar != null)
                            {
                                var vbView = new VbView(liDar, FlashBin);
                                // The connection is started before the view is attached to
                                // ConfigContent.
                                vbView.ConnLiDar();
                                view = vbView;
                                // Save is shown only while a connected monitoring view is up.
                                save.Visibility = Visibility.Visible;
                                save.IsEnabled = true;
                            }
                            else
                            {
                                IrLogExpand.ToError(string.Format("Can't Created LiDAR,Model ID :[{0}] Error", Model.CurrentLiDar.ModelID));
                                // If the factory returns null, view stays null and the current tab
                                // content and its highlighted label are kept.
                                MessageBox.Show("Can't Created LiDAR", $"Error id:{Model.CurrentLiDar.ModelID}",MessageBoxButton.OK);
                            }
                        }

                        break;
                }

                if (view != null)
                {
                    // The clicked label gets full opacity and size 16; all others get half opacity
                    // and size 14.
                    foreach (var label in menuTitle.Children.OfType<Label>())
                    {
                        label.Opacity = label.Equals(item) ? 1 : 0.5;
                        label.FontSize = label.Equals(item) ? 16 : 14;
                    }
                    // The outgoing page writes its edits into FlashBin before Dispose clears
                    // ConfigContent. In the reverse order those edits would be lost.
                    if (ConfigContent.Child is IUpdate update)
                    {
                        update.Update();
                    }
                    Dispose();
                    ConfigContent.Child = view;
                }
            }
            catch (Exception ex)
            {
                IrLogExpand.ToError(ex, "GsConfig:");
            }
        }

        /// <summary>Expand the menu</summary>
        /// <returns>Null or menu</returns>
        public override System.Collections.Generic.List<UserMenuItem> GetMenu()
        {
            var menus = new System.Collections.Generic.List<UserMenuItem>();
            // Both items share Menu_OnClick and differ only by Tag and header text.
            var manualItem = new UserMenuItem() { Tag = "UserManual", Header = Lang.ToI18N("UserManual") };
            manualItem.Click += Menu_OnClick;
            menus.Add(manualItem);
            var recoveryItem = new UserMenuItem() { Tag = "Net Config Recovery", Header = Lang.ToI18N("Net Config Recovery") };
            recoveryItem.Click += Menu_OnClick;
            menus.Add(recoveryItem);
            return menus;
        }

        /// <summary>Update multilanguage</summary>
        public override void LangUpdate()
        {
            meuNew.Header = Lang.ToI18N("New");
            meuOpen.Header = Lang.ToI18N("Open");
            meuSave.Header = Lang.ToI18N("Save");
            meuSaveAs.Header = Lang.ToI18N("SaveAs");

            labProject.Content = Lang.ToI18N("ProjectInfo");
            labConfiguration.Content = Lang.ToI18N("Configuration");
            labMonitoring.Content = Lang.ToI18N("Monitoring");

            // The shown page and the LiDAR item hold their own translated labels, so they are
            // refreshed too.
            if (ConfigContent.Child is ILangUpdate view)
            {
                view.LangUpdate();
            }
            if (liDarItem.Child is ILangUpdate item)
            {
                item.LangUpdate();
            }
        }

        /// <summary>Release Childs</summary>
        public override void Dispose()
        {
            // Only a page that implements IDisposable is disposed; the slot is cleared either way.
            if (ConfigContent.Child is IDisposable view)
            {
                view.Dispose();
            }
            ConfigContent.Child = null;
            // A full garbage collection is forced after the page is dropped.
            GC.Collect();
        }
    }
}

/*
 * Hosts the GS configuration editor, which swaps one page at a time into ConfigContent, built over
 * the shared FlashBin. Clicking a title label chooses one of four pages. Before the new page is
 * set, the labels are re-highlighted, the outgoing page gets Update if it implements IUpdate, and
 * Dispose clears it. The title tag 99 does not switch pages. Instead it asks for a password,
 * checks it with the current LiDAR and builds an .sa file. GetMenu and Menu_OnClick add the
 * manual, network recovery and password entries. The two password dialogs are handled here, and
 * the rest go to the base class.
 */
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Gs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LiDarHelper.LiDarObject.Base;
using LiDarHelper.Public;
using LiDarHelper.Public.Function;
using SafetyDesigner.BinObj.AreaFolder;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.I18n;
using SafetyDesigner.ItemGrid.FindItems;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using SafetyLib.Public;
namespace SafetyDesigner.BinObj.Gs
{
    /// <summary>
    /// GsConfigs.xaml 的交互逻辑
    /// </summary>
    public partial class GsConfigs : UserBaseConfig
    {
        /// <summary>
        /// The parameterless form starts from an empty GsFlash and, through the default of the
        /// other constructor, counts as online.
        /// </summary>
        public GsConfigs() : this(new GsFlash())
        {

        }
        /// <summary>
        /// isOnline gates three things: copying the LiDAR model id on load, building a live device
        /// for monitoring, and enabling the password menu entries.
        /// </summary>
        public GsConfigs(FlashObj data, bool isOnline = true) : base(data, isOnline)
        {
            InitializeComponent();
        }

        protected override void ConfigOnLoad(object sender, RoutedEventArgs e)
        {
            try
            {
                // The base load runs first, with liDarItem as sender. Then the tag "1" page is put
                // in place, which matches the label the XAML starts highlighted.
                base.ConfigOnLoad(liDarItem, e);
                ConfigContent.Child = new UsrConfigBase(FlashBin) { Owner = this.Owner };
                if (IsOnline)
                {
                    if (FlashBin is GsFlash gs)
                    {
                        // When online, the flash data takes the model id of the connected LiDAR.
                        gs.Info.ModelId = Model.CurrentLiDar.ModelID;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors during load are only logged, so any page already set stays in place.
                IrLogExpand.ToError(ex, "");
            }
        }

        protected override void MenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            // The event source is replaced by the page on show before the base handler runs, so
            // the base receives that page rather than the menu item.
            e.Source = ConfigContent.Child;
            base.MenuItem_OnClick(sender, e);
        }

        private void MenuTitle_OnClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (sender is Label label)
                {
                    // Highlighted labels sit at opacity 1.0 and the others at 0.5, so clicking the
                    // page already shown returns at once.
                    if (label.Opacity > 0.6) return;
                    UIElement usercontrol = null;
                    switch (label.Tag.ToString())
                    {
                        case "1":
                            usercontrol = new UsrConfigBase(FlashBin) { Owner = this.Owner };
                            break;
                        case "2":
                            usercontrol = new UsrConfigSetting(FlashBin) { Owner = this.Owner };
                            break;
                        case "3":
                            // A device object is built and connected only when online with a
                            // current LiDAR.
                            if (IsOnline && Model.CurrentLiDar != null)
                            {
                                LiDarBase lidarObj = Model.LiDarFactory.Create(Model.CurrentLiDar.ModelID);

                                // When the factory returns null, usercontrol stays null, so the
                                // current page and its highlighted label are kept.
                                if (lidarObj != null)
                                {
                                    usercontrol = new GsView(lidarObj, FlashBin);
                                    ((GsView)usercontrol).ConnLiDar();

                                }
                                else
                                {
                                    IrLogExpand.ToError($"Can't Created LiDAR,Model ID :[{Model.CurrentLiDar.ModelID}] Error", "");
                                    MessageBox.Show("Can't Created LiDAR", $"Error id:{Model.CurrentLiDar.ModelID}", MessageBoxButton.OK);
                                }
                            }
                            else
                            {
                                // When offline, or online with no current LiDAR, the view gets no
                                // device and shows only the flash data.
                                usercontrol = new GsView(null, FlashBin);
                            }
                            break;
                        case "4":
                            usercontrol = new UsrConfirm(FlashBin) { Owner = this.Owner };
                            break;
                        case "99":
                            // Tag 99 leaves usercontrol null, so after this dialog the current
                            // page and its highlight stay as they are.
                            FrmPassword frm = new FrmPassword("Save SafeAreaBank to LiDar".ToI18N()) { Owner = this.Owner };
                            frm.ShowDialog();
                            if (frm.Enter == true)
                            {
                                // The password goes to the current LiDAR's IP on port 13700. The
                                // response is placed between "SA" and ".sa" to form the file name
                                // passed to BuildBin.
                                var response =
                                    Common.GsCheckPassword(new IPEndPoint(IPAddress.Parse(Model.CurrentLiDar.IP), 13700), frm.Pw);
                                BuildBin($"SA{response}.sa");
                            }
                            break;
                        default:
                            break;
                    }

                    if (usercontrol != null)
                    {
                        foreach (var item in menuTitle.Children.OfType<Label>())
                        {
                            // Only the label of the page shown is highlighted. The XAML starts with
                            // the "1" tag at opacity 1 and size 16, so a different tag can only be
                            // shown by changing both there.
                            item.Opacity = item.Equals(label) ? 1.0f : 0.5f;
                            item.FontSize = item.Equals(label) ? 16 : 14;
                        }
                        // Update must run on the outgoing page before Dispose, because Dispose
                        // leaves ConfigContent.Child null and no page would then be updated.
                        if (ConfigContent.Child is IUpdate update)
                        {
                            update.Update();
                        }
                        Dispose();
                        ConfigContent.Child = usercontrol;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while switching is logged with a "GsConfig:" prefix, and the page
                // shown stays unchanged unless the swap already happened.
                IrLogExpand.ToError(ex, "GsConfig:");
            }
        }

        /// <summary>
        /// Returns three top-level entries. The Password entry nests ChangePassword and
        /// ForgetPassword, and all three are disabled when offline.
        /// </summary>
        public override List<UserMenuItem> GetMenu()
        {
            List<UserMenuItem> menuItems = new List<UserMenuItem>();
            var manual = new UserMenuItem() { Tag = "UserManual", Header = "UserManual".ToI18N() };
            manual.Click += Menu_OnClick;
            menuItems.Add(manual);

            var Recovery = new UserMenuItem() { Tag = "Net Config Recovery", Header = "Net Config Recovery".ToI18N() };
            Recovery.Click += Menu_OnClick;
            menuItems.Add(Recovery);

            // The "Password" parent has no click handler. Only its two children act.
            var password = new UserMenuItem() { Tag = "Password", IsEnabled = IsOnline, Header = "Password".ToI18N() };

            var ch = new UserMenuItem() { Tag = "ChangePassword", IsEnabled = IsOnline, Header = "ChangePassword".ToI18N() };

            ch.Click += Menu_OnClick;
            var forget = new UserMenuItem() { Tag = "ForgetPassword", IsEnabled = IsOnline, Header = "ForgetPassword".ToI18N() };
            forget.Click += Menu_OnClick;
            password.Items.Add(ch);
            password.Items.Add(forget);
            menuItems.Add(password);

            return menuItems;
        }

        protected override void Menu_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menu)
            {
                // Tags are compared as the strings set in GetMenu. Any other tag, including
                // UserManual and Net Config Recovery, goes to the base handler.
                switch (menu.Tag)
                {
                    case "ChangePassword":
                        // Both password dialogs are modal and centred on the owner window, and
                        // their result is not read here.
                        var czpw = new FrmChangePassword()
                        {
                            Owner = this.Owner,
                            WindowStartupLocation = WindowStartupLocation.CenterOwner
                        };
                        czpw.ShowDialog();
                        break;
                    case "ForgetPassword":
                        var fgpw = new FrmPasswordReset()
                        {
                            Owner = this.Owner,
                            WindowStartupLocation = WindowStartupLocation.CenterOwner
                        };
                        fgpw.ShowDialog();
                        break;
                    default:
                        base.Menu_OnClick(sender, e);
                        break;
                }
            }
        }

        /// <summary>
        /// Relabels this control's own menu items and title labels. The language change is then
        /// forwarded to the page in ConfigContent and to the control in liDarItem when they
        /// implement ILangUpdate.
        /// </summary>
        public override void LangUpdate()
        {
            meuNew.Header = Lang.ToI18N("New");
            meuOpen.Header = Lang.ToI18N("Open");
            meuSave.Header = Lang.ToI18N("Save");
            meuSaveAs.Header = Lang.ToI18N("SaveAs");
            labProject.Content = Lang.ToI18N("ProjectInfo");
            labConfiguration.Content = Lang.ToI18N("Configuration");
            labMonitoring.Content = Lang.ToI18N("Monitoring");
            labConfirm.Content = Lang.ToI18N("Confirm");
            if (ConfigContent.Child is ILangUpdate update)
            {
                update.LangUpdate();
            }
            if (liDarItem.Child is ILangUpdate item)
            {
                item.LangUpdate();
            }
        }

        /// <summary>
        /// Disposes only the page held in ConfigContent, not this control, and empties the slot so
        /// the next page can be set. GC.Collect then forces a full collection straight away.
        /// </summary>
        public override void Dispose()
        {
            if (ConfigContent.Child is IDisposable disposable)
            {
                disposable.Dispose();
            }
            ConfigContent.Child = null;
            GC.Collect();
        }
    }
}

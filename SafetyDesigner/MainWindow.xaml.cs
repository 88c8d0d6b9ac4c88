/*
 * Main shell window that hosts one step page at a time in ContentGrid, swapping pages whenever
 * Model raises StepPageChanged. It rebuilds the Help menu from each page that implements IUsrMenu.
 * On load it applies icon and logo branding by Model.Oem and then shows the OperaGuide page. Menu
 * clicks open dialogs or switch culture, and LangUpdate pushes the new texts to the title, menus,
 * current page and Help items. Dispose tears down the current page, both before each page swap and
 * on closing.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using LiDarHelper.Public;
using LiDarHelper.Public.Function;
using SafetyDesigner.BinObj.AreaFolder;
using SafetyDesigner.I18n;
using SafetyDesigner.ItemGrid;
using SafetyDesigner.ItemGrid.Items;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using System.Reflection;

namespace SafetyDesigner
{
    public partial class MainWindow : Window, ILangUpdate, IDisposable
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        #region 界面相关操作

        /// <summary>
        /// 窗口加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Main_OnLoad(object sender, RoutedEventArgs e)
        {
            // Headers are UsrTitle controls so that LangUpdate can later find and retranslate them
            // by type.
            MeuOpt.Header = new UsrTitle(true) { Text = Lang.ToI18N("Options") };
            MeuLang.Header = new UsrTitle(true) { Text = Lang.ToI18N("Language") };
            MeuHelp.Header = new UsrTitle(true) { Text = Lang.ToI18N("Help") };
            // Subscribing before the OperaGuide page is raised below is required, otherwise the
            // first page would never reach ContentGrid.
            Model.StepPageChanged += Model_StepPageChanged;
            // An empty Oem skips this block and leaves Icon and ImgLogo untouched.
            if (!string.IsNullOrEmpty(Model.Oem))
            {
                try
                {
                    switch (Model.Oem)
                    {
                        case "LE PRO":
                            Icon = new BitmapImage(new Uri(string.Format("pack://application:,,,/{0};component/Resources/public/le/logo.ico", Assembly.GetExecutingAssembly().GetName().Name), UriKind.RelativeOrAbsolute));
                            ImgLogo.Source = new BitmapImage(new Uri(string.Format("pack://application:,,,/{0};component/Resources/public/le/logo.png", Assembly.GetExecutingAssembly().GetName().Name), UriKind.RelativeOrAbsolute));
                            // LE PRO and LGS PRO remove the first Language menu entry and force
                            // English; LIDAR clears the logo image and keeps the language menu.
                            MeuLang.Items.RemoveAt(0);
                            Lang.SetCurrentCulture("en-us");
                            break;
                        case "LGS PRO":
                            Icon = new BitmapImage(new Uri(string.Format("pack://application:,,,/{0};component/Resources/public/dl/logo.ico", Assembly.GetExecutingAssembly().GetName().Name), UriKind.RelativeOrAbsolute));
                            ImgLogo.Source = new BitmapImage(new Uri(string.Format("pack://application:,,,/{0};component/Resources/public/dl/logo.png", Assembly.GetExecutingAssembly().GetName().Name), UriKind.RelativeOrAbsolute));
                            MeuLang.Items.RemoveAt(0);
                            Lang.SetCurrentCulture("en-us");
                            break;
                        case "LIDAR":
                            Icon = new BitmapImage(new Uri(string.Format("pack://application:,,,/{0};component/Resources/public/lidar/logo.ico", Assembly.GetExecutingAssembly().GetName().Name), UriKind.RelativeOrAbsolute));
                            ImgLogo.Source = null;
                            break;
                        default:
                            Icon = new BitmapImage(new Uri(string.Format("pack://application:,,,/{0};component/Resources/public/logo.ico", Assembly.GetExecutingAssembly().GetName().Name), UriKind.RelativeOrAbsolute));
                            ImgLogo.Source = new BitmapImage(new Uri(string.Format("pack://application:,,,/{0};component/Resources/public/logo.png", Assembly.GetExecutingAssembly().GetName().Name), UriKind.RelativeOrAbsolute));
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // A failure while loading a branding image is logged, and the window goes on
                    // loading.
                    IrLogExpand.ToError(ex, "");
                }
            }
            // The start page is shown through the model event so it takes the same swap and
            // Help-menu path as every later page.
            Model.OnStepPageChanged(new OperaGuide());
            // Runs last so the title and menu texts match any culture forced in the switch above.
            LangUpdate();
        }

        /// <summary>
        /// 切换菜单按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Icon_OnCheck(object sender, MouseButtonEventArgs e)
        {
            // Determine which panel contains the sender item
            Panel panel = (sender is UsrIcon) ? ToolPanel : (sender is UsrTitle) ? MenuPanel : null;

            // If the sender item doesn't belong to any of the panels, return
            if (panel is null) return;

            // Only controls implementing ISetCheck take part; each sibling in the chosen panel is
            // checked only when it is the clicked item, which gives radio-button behaviour.
            if (sender is ISetCheck item)
            {
                // Uncheck all other items in the panel
                foreach (var panelChild in panel.Children.OfType<ISetCheck>())
                {
                    if (panelChild == item)
                    {
                        // Clicking the Home item returns to the OperaGuide start page; other tags
                        // only change the checked state here.
                        if (item.Tag.ToString() == "Home")
                        {
                            Model.OnStepPageChanged(new OperaGuide());
                        }
                    }
                    panelChild.SetCheck(panelChild == item);
                }
            }
        }


        /// <summary>
        /// 切换步骤页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Model_StepPageChanged(object sender, UIElement e)
        {
            // The previous page is disposed and detached before the new one is placed, so
            // ContentGrid holds only one page at a time.
            Dispose();
            ContentGrid.Child = e;
            // Pages without IUsrMenu leave the Help menu exactly as the previous page built it.
            if (ContentGrid.Child is IUsrMenu m)
            {
                // Help is rebuilt from scratch for each menu-aware page: the page's own items
                // first, then a fresh About item wired to Menu_OnClick.
                MeuHelp.Items.Clear();
                m.Owner = this;
                foreach (var menuItem in m.GetMenu())
                    MeuHelp.Items.Add(menuItem);
                // Every page's Help items end with About.
                var about = new BinObj.Base.UserMenuItem { Tag = "About", Header = Lang.ToI18N("About") };
                about.Click += Menu_OnClick;
                MeuHelp.Items.Add(about);
            }
        }

        /// <summary>
        /// 菜单点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Menu_OnClick(object sender, RoutedEventArgs e)
        {
            // Dispatches on the MenuItem's Tag, and tags other than the four below are ignored.
            // Culture switches call LangUpdate at once so the visible texts refresh without
            // reopening pages.
            if (sender is MenuItem menu)
                switch (menu.Tag)
                {
                    case "Wire":
                        {
                            new FrmReportPin { Owner = this }.ShowDialog();
                            break;
                        }
                    case "About":
                        new FrmAbout { Owner = this }.ShowDialog();
                        break;
                    case "cn":
                        {
                            Lang.SetCurrentCulture("zh-CN");
                            LangUpdate();
                            break;
                        }
                    case "en":
                        {
                            Lang.SetCurrentCulture("en-US");
                            LangUpdate();
                            break;
                        }
                }
        }

        #endregion

        #region 多语言

        /// <summary>
        /// 多语言
        /// </summary>
        public void LangUpdate()
        {
            switch (Model.Oem)
            {
                case "LE PRO":
                    Title = "LE PRO" + string.Format("   Ver:{0}", Assembly.GetExecutingAssembly().GetName().Version);
                    break;
                case "LGS PRO":
                    Title = "LGS PRO" + string.Format("   Ver:{0}", Assembly.GetExecutingAssembly().GetName().Version);
                    break;
                default:
                    Title = Lang.ToI18N("Safety Designer") + string.Format("   Ver:{0}", Assembly.GetExecutingAssembly().GetName().Version);
                    break;
            }
            titleHome.Text = Lang.ToI18N("Home");
            Wire.Header = Lang.ToI18N("Wire connection");
            if (MeuOpt.Header is UsrTitle optTitle) optTitle.Text = Lang.ToI18N("Options");
            if (MeuLang.Header is UsrTitle langTitle) langTitle.Text = Lang.ToI18N("Language");
            if (MeuHelp.Header is UsrTitle helpTitle) helpTitle.Text = Lang.ToI18N("Help");
            // The hosted page and any Help items implementing ILangUpdate are retranslated too; a
            // page that doesn't implement it keeps its old texts.
            if (ContentGrid.Child is ILangUpdate child) child.LangUpdate();
            foreach (var helpItem in MeuHelp.Items.OfType<ILangUpdate>())
            {
                helpItem.LangUpdate();
            }
        }

        #endregion

        /// <summary>
        /// 窗体关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainOnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Dispose();
            // Environment.Exit ends the whole process with code 0 once the current page is
            // disposed.
            Environment.Exit(0);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // With an empty ContentGrid the type check fails, so only the null assignment and the
            // collection run.
            if (ContentGrid.Child is IDisposable con) con.Dispose();
            ContentGrid.Child = null;
            // Requests a generation-0 garbage collection after the page is released.
            GC.Collect(0);
        }
    }
}

/*
 * The start page, offering three tasks: New, Open and Scanner. A clicked item's Tag picks the
 * task. New and Scanner both move to FindLiDar, with New passing true. Open reads a .bin file,
 * parses it with FlashObj.CreateByBin and opens the config page that matches the parsed type, or
 * shows an error box. LangUpdate sets the texts and loads the help page for the current language,
 * and loading swaps in other highlighted images for one Oem.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Gs;
using LiDarHelper.BinObj.Vb;
using LiDarHelper.BinObj.Vf;
using LiDarHelper.Public.Function;
using Microsoft.Win32;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.BinObj.Gs;
using SafetyDesigner.BinObj.Vb;
using SafetyDesigner.BinObj.Vf;
using SafetyDesigner.ItemGrid.Items;
using SafetyDesigner.Public;
using Lang = SafetyDesigner.I18n.Lang;


namespace SafetyDesigner.ItemGrid
{
    /// <summary>
    /// OperaGuide.xaml 的交互逻辑
    /// </summary>
    public partial class OperaGuide : UsrControl
    {
        public OperaGuide()
        {
            InitializeComponent();
        }

        /// <summary>
        /// On load, only when the Oem is "BRIRIVO PRO", the highlighted images of all three entries
        /// are replaced. The texts are then applied for every Oem.
        /// </summary>
        private void OperaGuide_OnLoaded(object sender, RoutedEventArgs e)
        {
            //选择界面
            if (Model.Oem == "BRIRIVO PRO")
            {
                // The pack URI is built from the running assembly's name. Only ImgOn changes, so
                // each item's normal image stays as it was.
                pNew.ImgOn = new BitmapImage(new Uri("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name +
                                                     ";component/Resources/Guide/new_dl.png", UriKind.RelativeOrAbsolute));
                pOpen.ImgOn = new BitmapImage(new Uri("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name +
                                                     ";component/Resources/Guide/open_dl.png", UriKind.RelativeOrAbsolute));
                pScanner.ImgOn =
                    new BitmapImage(new Uri("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name +
                                            ";component/Resources/Guide/modify_dl.png", UriKind.RelativeOrAbsolute));
            }

            // Texts are applied for every Oem, after any image swap.
            LangUpdate();
        }

        private void Item_OnClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (sender is ProjectItem item)
            {
                // An item with no Tag, or a Tag matching none of the cases below, does nothing.
                if (item.Tag == null) return;
                switch (item.Tag.ToString())
                {
                    case "New":
                        // The true argument is the only difference between the New and Scanner
                        // paths.
                        Model.OnStepPageChanged(new FindLiDar(true));
                        break;
                    case "Scanner":
                        Model.OnStepPageChanged(new FindLiDar());
                        break;
                    case "Open":
                    {
                        //选择Bin文件
                        OpenFileDialog ofnDlg = new OpenFileDialog
                        {
                            Filter = Lang.ToI18N("Safety Designer Project") + "(*.bin)|*.bin",
                            Multiselect = false
                        };

                        // Any exception while reading, parsing or building a page shows the same
                        // error box as an unrecognised file.
                        try
                        {
                            //Open file dialog box
                            if (ofnDlg.ShowDialog() == true)
                            {
                                // An empty file name is skipped without any message.
                                if (ofnDlg.FileName != "")
                                {
                                    //Bin文件转为Security Object
                                    var buffer = File.ReadAllBytes(ofnDlg.FileName);
                                    // The concrete type returned picks the config page. VfdFlash
                                    // and VfFlash share VfConfigs. Any other result, including
                                    // null, falls through to the error box. A file opens
                                    // offline: the page takes its device from the file's model id.
                                    var secObj = FlashObj.CreateByBin(buffer);
                                    // The path is kept only for a file that a page opens.
                                    if (secObj is GsFlash || secObj is VbFlash || secObj is VfFlash)
                                        Model.CurrentFilePath = ofnDlg.FileName;
                                    if (secObj is GsFlash)
                                    {
                                        Model.OnStepPageChanged(new GsConfigs(secObj, false));
                                    }
                                    else if (secObj is VbFlash)
                                    {
                                        Model.OnStepPageChanged(new VbConfigs(secObj, false));
                                    }
                                    else if (secObj is VfdFlash || secObj is VfFlash)
                                    {
                                        Model.OnStepPageChanged(new VfConfigs(secObj, false));
                                    }
                                    else
                                        MessageBox.Show(Owner,
                                            Lang.ToI18N("Check Bin file failed"), "Check failed",
                                            MessageBoxButton.OK, MessageBoxImage.Error,
                                            MessageBoxResult.OK);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            MessageBox.Show(Owner,
                                Lang.ToI18N("Check Bin file failed"), "Check failed",
                                MessageBoxButton.OK, MessageBoxImage.Error,
                                MessageBoxResult.OK);
                        }

                        break;
                    }
                }
            }
        }



        public override void LangUpdate()
        {
            // The keys are English phrases, which ToI18N turns into the current language's text.
            labTask.Content = Lang.ToI18N("Task Selection");

            pNew.Text = Lang.ToI18N("New");
            pNew.Tip = Lang.ToI18N("Create a security system configuration");
            pOpen.Text = Lang.ToI18N("Open");
            pOpen.Tip = Lang.ToI18N("Open the safety system configuration from the PC");
            pScanner.Text = Lang.ToI18N("Scanner");
            pScanner.Tip = Lang.ToI18N("View monitoring liDar safety area response");
            //帮助
            myHelp.Load(AppDomain.CurrentDomain.BaseDirectory + "help\\index_" + Lang.ToI18N("lang") + ".htm");
        }
    }
}

/*
 * Lets the user pick a LiDAR and opens the next page for it. The LiDAR is either one found on the
 * network by a SearchLiDar or, in edit mode, one from the supported-model list. Search results
 * arrive on the search's thread and are marshalled to the UI thread. There they are filtered by
 * Model.SupportList and shown in lstBox. Selecting an entry copies its info into
 * Model.CurrentLiDar, which NEXT reads to stop the search, check the device's host address, load
 * or build the model-specific flash object and hand it to a monitoring or config page. Loading the
 * control wires the search event, fills the offline list and starts the first search.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Gs;
using LiDarHelper.BinObj.Vb;
using LiDarHelper.BinObj.Vf;
using LiDarHelper.Interface;
using LiDarHelper.Public;
using LiDarHelper.Public.Function;
using PdfiumViewer;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.BinObj.Gs;
using SafetyDesigner.BinObj.Vb;
using SafetyDesigner.BinObj.Vf;
using SafetyDesigner.I18n;
using SafetyDesigner.ItemGrid.FindItems;
using SafetyDesigner.ItemGrid.Items;
using SafetyDesigner.Properties;
using SafetyDesigner.Public;


namespace SafetyDesigner.ItemGrid
{
    /// <summary>
    /// FindLiDar.xaml 的交互逻辑
    /// </summary>
    public partial class FindLiDar : UsrControl
    {
        /// <summary>
        /// Set once at construction. When true, the offline tab is filled and NEXT opens a config
        /// page. When false, that tab is hidden and NEXT opens the monitoring page.
        /// </summary>
        private readonly bool isEdit;
        /// <summary>
        /// Owned by this control. It is started on load and by Find, and disposed by NEXT and by
        /// Dispose.
        /// </summary>
        private readonly SearchLiDar search = new SearchLiDar();

        public FindLiDar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the XAML is built before the mode is stored.
        /// </summary>
        public FindLiDar(bool edit = false)
            : this()
        {
            isEdit = edit;
        }

        /// <summary>
        /// The discovery handler is attached before the first search starts at the end of this
        /// method, so results of that search reach the list.
        /// </summary>
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            search.NewLiDar += (s, info) =>
            {
                if (string.IsNullOrEmpty(info.SerialNo) && !string.IsNullOrEmpty(info.IP))
                {
                    // Devices that report no serial but do have an IP are asked for it directly,
                    // on the search's thread, so the window does not wait for the answer.
                    info.SerialNo = GetSn(info.IP);
                }
                // Invoke is synchronous, so the search thread waits until the UI thread has
                // updated lstBox, which may only be touched there.
                Dispatcher.Invoke(new Action(() =>
                {
                    // Devices whose ModelID has no entry in SupportList are dropped. Matched
                    // devices take their port and icon from that entry.
                    var supported = Model.SupportList.Find(child => child.ModelID == info.ModelID);
                    if (supported != null)
                    {
                        info.BinPort = supported.BinPort;
                        info.Icon = supported.Icon;
                        lstBox.Items.Add(new FindLiDarItem(info));
                    }

                    // Each arrival moves the selection back to the first entry, which fires
                    // LstBox_OnSelectionChanged whenever the index actually changes.
                    if (lstBox.Items.Count > 0)
                    {
                        lstBox.SelectedIndex = 0;
                    }
                }));
            };
            //初始化离线LiDar列表
            if (isEdit)
            {
                try
                {
                    if (Model.SupportList.Count > 0)
                    {
                        // Clearing first keeps a second load from doubling the offline list.
                        lstOffLineBox.Items.Clear();
                        foreach (var lidar in Model.SupportList)
                        {
                            lstOffLineBox.Items.Add(new FindLiDarItem(lidar));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure here is only logged, so the online search below still starts.
                    ex.ToError("FindLiDar:");
                }
            }
            else
            {
                TabOff.Visibility = Visibility.Collapsed;
            }
            LangUpdate();
            // Runs a first search. The handler uses neither argument, so nulls are passed.
            BtnSearch_OnClick(null, null);
        }

        private void BtnNext_OnClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // CurrentLiDar is set by selecting an entry. With none selected, control falls to
                // the unknown-model exception at the end.
                if (Model.CurrentLiDar != null)
                {
                    // Discovery is stopped before any device request or page change.
                    search.Dispose();
                    var modelId = Model.CurrentLiDar.ModelID;
                    IrLogExpand.ToDebug(string.Format("BtnNext_OnClick ModelId:0x{0:X4}", modelId), "");

                    // The address part of Host ("ip:port") is compared with the local address the
                    // device was found on; a mismatch means point data will not reach this PC.
                    if (!string.IsNullOrEmpty(Model.CurrentLiDar.Host) && !string.IsNullOrEmpty(Model.CurrentLiDar.Bind) && Model.CurrentLiDar.Host.Split(':')[0] != Model.CurrentLiDar.Bind)
                    {
                        var warn = new StringBuilder();
                        warn.AppendLine("The sensor's host configuration <" + Model.CurrentLiDar.Host + ">, doesn't match the local IP <" + Model.CurrentLiDar.Bind + ">, you can not receive the point data.");
                        switch (modelId)
                        {
                            // On OK, the host address is rewritten through the device's
                            // SetNetConfig web request and loading continues below. Cancel stays
                            // on this page.
                            case 769:
                                warn.AppendLine("Do you want to overwrite the sensor's host configuration to local IP?");
                                if (MessageBox.Show(warn.ToString(), "Information", MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.OK)
                                {
                                    IrCommon.GetStringFromUrl("http://" + Model.CurrentLiDar.IP + "/SetNetConfig?HostIP=" + Model.CurrentLiDar.Bind, false, 30);
                                }
                                else
                                {
                                    return;
                                }
                                break;
                            // These models are not reconfigured from here. After the notice, the
                            // page is replaced by a fresh FindLiDar in edit mode, whatever the
                            // current mode.
                            case 289:
                            case 577:
                                warn.AppendLine("Please visit the web page[http://" + Model.CurrentLiDar.IP + "] to change and confirm the network settings");
                                MessageBox.Show(warn.ToString(), "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                                Model.OnStepPageChanged(new FindLiDar(edit: true));
                                return;
                            // The overwrite is offered, but either answer returns without loading
                            // the configuration or leaving this page.
                            case 321:
                                warn.AppendLine("Do you want to overwrite the sensor's host configuration to local IP?");
                                if (MessageBox.Show(warn.ToString(), "Information", MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.OK)
                                {
                                    IrCommon.GetStringFromUrl("http://" + Model.CurrentLiDar.IP + "/SetNetConfig?HostIP=" + Model.CurrentLiDar.Bind, false, 30);
                                }
                                return;
                            // A mismatch on any model without a case here is reported as an
                            // unknown model code, with the ID shown in hex.
                            default:
                                throw new Exception(string.Format("{0}:0x{1:X4}", "Unknown model code".ToI18N(), modelId));
                        }
                    }

                    // An empty IP marks an offline choice. When online, the flash object is read
                    // from the device. Otherwise a newly constructed one of the model's type is
                    // used.
                    var isOnline = !string.IsNullOrEmpty(Model.CurrentLiDar.IP);
                    FlashObj flashObj;
                    switch (modelId)
                    {
                        case 321:
                            flashObj = isOnline ? Model.GetBin<VbFlash>(Owner) : new VbFlash();
                            break;
                        case 769:
                            flashObj = isOnline ? Model.GetBin<GsFlash>(Owner) : new GsFlash();
                            break;
                        case 577:
                            flashObj = isOnline ? Model.GetBin<VfdFlash>(Owner) : new VfdFlash();
                            break;
                        case 289:
                            flashObj = isOnline ? Model.GetBin<VfFlash>(Owner) : new VfFlash();
                            break;
                        default:
                            throw new Exception(string.Format("{0}:0x{1:X4}", "Unknown model code".ToI18N(), modelId));
                    }

                    // A null read from a connected device aborts here rather than passing no bank
                    // data to the next page.
                    if (isOnline && flashObj == null)
                    {
                        throw new Exception("Can't upload SafeAreaBank from LiDar".ToI18N());
                    }
                    // A page opened from here holds no project file, so its Save asks where.
                    Model.CurrentFilePath = "";
                    // Outside edit mode, every model goes to the live monitoring page.
                    if (!isEdit)
                    {
                        Model.OnStepPageChanged(new LiDarShow(flashObj));
                        return;
                    }
                    // VfdFlash (577) is a VfFlash, so it opens VfConfigs through the last branch.
                    if (flashObj is VbFlash)
                    {
                        Model.OnStepPageChanged(new VbConfigs(flashObj, isOnline));
                        return;
                    }
                    if (flashObj is GsFlash)
                    {
                        Model.OnStepPageChanged(new GsConfigs(flashObj, isOnline));
                        return;
                    }
                    if (flashObj is VfFlash)
                    {
                        Model.OnStepPageChanged(new VfConfigs(flashObj, isOnline));
                    }
                    return;
                }
                // Reached only when no LiDAR is selected.
                throw new Exception("Unknown model code".ToI18N());
            }
            catch (Exception ex)
            {
                // Every exception above, including unknown-model ones, ends here. It is logged and
                // then shown in a dialog, leaving this page open.
                ex.ToError();
                MessageBox.Show(ex.Message, Lang.ToI18N("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Resets the view to the "not found" state, because details reappear only on a new
        /// selection. lstBox is cleared before the search starts, so no old entry stays among new
        /// ones.
        /// </summary>
        private void BtnSearch_OnClick(object sender, MouseButtonEventArgs e)
        {
            lstBox.Items.Clear();
            foundLiDar.Visibility = Visibility.Collapsed;
            noFound.Visibility = Visibility.Visible;
            LiDarModelTitle.Content = "";
            search.Start();
        }

        /// <summary>
        /// Sends "get uuid" to the device at ip and trims NUL characters from the reply. It splits
        /// the reply into CRLF lines and returns the text after "SerialNo:" on the first line
        /// containing it; for example, "SerialNo:A123" gives "A123". An exception is logged, and
        /// like a reply without such a line, yields an empty string.
        /// </summary>
        public string GetSn(string ip)
        {
            try
            {
                var result = LiDarCmd.SendCrptyStr("get uuid", ip).Trim('\0');
                var subStrs = result.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                if (subStrs.Length > 0)
                {
                    foreach (var item in subStrs)
                    {
                        if (item.Contains("SerialNo:"))
                        {
                            return item.Replace("SerialNo:", "");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                e.ToError();
            }
            return "";
        }

        /// <summary>
        /// Makes the chosen entry Model.CurrentLiDar, fetching a missing serial first, and rebuilds
        /// the detail panel and image from it.
        /// </summary>
        private void LstBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listBox = sender as ListBox;
            if (listBox != null)
            {
                var item = listBox.SelectedItem as FindLiDarItem;
                if (item != null)
                {
                    if (string.IsNullOrEmpty(item.Info.SerialNo) && !string.IsNullOrEmpty(item.Info.IP))
                    {
                        // Tried again here because the search handler's attempt returns an empty
                        // string on failure. This call runs on the UI thread, which waits for the
                        // device's answer.
                        item.Info.SerialNo = GetSn(item.Info.IP);
                    }
                    Model.CurrentLiDar = item.Info;
                    LiDarModelTitle.Content = item.Info.Model ?? "";
                    // Rows are rebuilt rather than updated, so no row from a previous device
                    // remains.
                    spInfo.Children.Clear();
                    spInfo.Children.Add(new UsrInfoItem("Model:", item.Info.Model));
                    // The PartNo row is shown only for model 289.
                    if (Model.CurrentLiDar.ModelID == 289)
                    {
                        spInfo.Children.Add(new UsrInfoItem("PartNo:", item.Info.PartNo));
                    }
                    spInfo.Children.Add(new UsrInfoItem("SerialNo:", item.Info.SerialNo));
                    spInfo.Children.Add(new UsrInfoItem("Firmware Version:", item.Info.SoftVer));
                    spInfo.Children.Add(new UsrInfoItem("Host:", item.Info.Host));
                    spInfo.Children.Add(new UsrInfoItem("LiDAR IP:", item.Info.IP));
                    LiDarImg.Source = item.liDarImg.Source;
                    foundLiDar.Visibility = Visibility.Visible;
                    noFound.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// SelectionChanged from the inner list boxes bubbles up to the TabControl. Events whose
        /// first added or removed item is not a TabItem are therefore ignored.
        /// </summary>
        private void Tab_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var tab = sender as TabControl;
            if (tab != null)
            {
                var tabItem = tab.SelectedItem as TabItem;
                if (tabItem != null)
                {
                    if (e.AddedItems != null && e.AddedItems.Count > 0)
                    {
                        if (!(e.AddedItems[0] is TabItem)) return;
                    }
                    if (e.RemovedItems != null && e.RemovedItems.Count > 0)
                    {
                        if (!(e.RemovedItems[0] is TabItem)) return;
                    }
                    switch (tabItem.Name)
                    {
                        case "TabOnline":
                            // Setting -1 and then 0 forces a selection change even if entry 0 was
                            // already selected, so CurrentLiDar follows the tab now shown.
                            lstBox.SelectedIndex = -1;
                            if (lstBox.Items.Count > 0)
                            {
                                lstBox.SelectedIndex = 0;
                            }
                            break;
                        case "TabOff":
                            lstOffLineBox.SelectedIndex = -1;
                            if (lstOffLineBox.Items.Count > 0)
                            {
                                lstOffLineBox.SelectedIndex = 0;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Retranslates the detail rows from their Tag keys, then the fixed labels, then the
        /// offline entries.
        /// </summary>
        public override void LangUpdate()
        {
            foreach (var item in spInfo.Children.OfType<UsrInfoItem>())
            {
                item.Title = Lang.ToI18N(item.Tag.ToString());
            }
            labChoose.Content = "Select the connected liDar:".ToI18N();
            labScanner.Content = "Scanner".ToI18N();
            TabOnline.Header = "Online in the network".ToI18N();
            TabOff.Header = "Supported LiDar".ToI18N();
            labOffTip.Content = "Tip: Offline project documents will be created".ToI18N();
            noFound.Content = "No LiDAR Found".ToI18N();
            labFind.Content = "Find".ToI18N();
            labNEXT.Content = "NEXT".ToI18N();


            foreach (var item in lstOffLineBox.Items.OfType<FindLiDarItem>())
            {
                item.LangUpdate();
            }
        }

        /// <summary>
        /// Stops discovery when the page is discarded.
        /// </summary>
        public override void Dispose()
        {
            search.Dispose();
        }
    }
}

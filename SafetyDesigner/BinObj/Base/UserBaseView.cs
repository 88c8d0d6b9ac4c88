/*
 * Base for views that draw a lidar point cloud with area masks in a PclView. The constructor
 * forwards each lidar refresh frame into the view's queue and subscribes to the model's bank
 * events. On load, the view is placed in the sender Border, Update(_bin) runs, and the current
 * bank is drawn at area 0. AreaId, together with Model.CurrentBank, picks the area that the mask
 * tools, edit callbacks and bank menu change and redraw. Dispose detaches the model handlers and
 * releases the view and the lidar.
 */
#region

using System;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using SafetyDesigner.ItemGrid.Items;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.DwMask;
using LiDarHelper.LiDarObject.Base;
using LiDarHelper.Public.Function;
using Microsoft.Win32;
using PointCloudView;
using SafetyDesigner.BinObj.AreaFolder;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using SafetyLib;

#endregion

namespace SafetyDesigner.BinObj.Base;

/// <summary>
///     自定义绘图控件初始化
/// </summary>
public abstract class UserBaseView : UsrControl, IUpdate
{
    /// <summary>
    /// May be null; when set, it is disposed together with the view.
    /// </summary>
    protected readonly LiDarBase OleLiDar;

    protected FlashObj _bin;

    /// <summary>
    /// Indexes both CurrentBank.Areas and AreaBrush; it stays -1 until Model_BankChanged sets it.
    /// </summary>
    protected int AreaId = -1;


    public readonly PclView CfView = new(true);

    protected UserBaseView(LiDarBase liDar, FlashObj flash)
    {
        OleLiDar = liDar;
        _bin = flash;
        Loaded += OnLoaded;
        // Each refresh frame is queued into CfView, so frames reach the view without any further
        // calls.
        if (OleLiDar != null) OleLiDar.RefreshEvent += (_, e) => { CfView.AddQueue(e); };

        CfView.Changed += CfView_Changed;

        Model.BankChanged += Model_BankChanged;
        Model.BankBuild += Model_BankBuild;
    }

    protected virtual void OnLoaded(object sender, RoutedEventArgs e)
    {
        //初始化视图控件
        if (sender is Border userView)
        {
            // PlotInit runs before the view goes into the Border; a sender that is not a Border
            // skips both steps, but the data still loads.
            CfView.PlotInit();
            userView.Child = CfView;
        }

        //初始化数据
        Update(_bin);

        //加载数据
        Model_BankChanged(Model.CurrentBank, 0);
    }

    /// <summary>
    /// Refreshes only the list entry of the current bank. A null sender, as passed by Draw_OnClick,
    /// matches nothing here, but the call still reaches overrides.
    /// </summary>
    protected virtual void CfView_Changed(object sender, int id)
    {
        if (sender is ListBox bankList)
            foreach (var bankItem in bankList.Items.OfType<BankItem>())
            {
                if (bankItem.Bank != Model.CurrentBank)
                    continue;
                bankItem.Update();
                break;
            }
    }

    private void Model_BankBuild(object sender, BankObj e)
    {
        BankBuild();
    }

    public void ConnLiDar()
    {
        try
        {
            if (Model.CurrentLiDar == null)
                return;
            if (Model.CurrentLiDar.Host == null || Model.CurrentLiDar.IP == null)
                return;
            // The port is the text after the first ':' in Host, so "dev:5000" gives 5000; a Host
            // without ':' throws here, and the error is logged.
            var tryPort = Model.CurrentLiDar.Host.Split(':')[1].ToInt(0);
            OleLiDar.Conn(new IPEndPoint(IPAddress.Parse(Model.CurrentLiDar.IP), tryPort));
        }
        catch (Exception e)
        {
            e.ToError("UserBaseView.ConnLiDar:");
        }
    }

    protected virtual void Draw_OnClick(object sender, MouseButtonEventArgs e)
    {
        if (sender is not Border border) return;
        // AreaId must already index a real area, because -1 throws here before any mask changes.
        var area = Model.CurrentBank.Areas[AreaId];
        // Names are compared in lower case, and an unknown name leaves the mask unchanged but
        // still redraws. "area" needs an open lidar and builds an outline from CfView.Cf.
        switch (border.Name.ToLower())
        {
            case "clear":
                area.Mask = new DmBase();
                break;
            case "poly":
                area.Mask = new DmPoly();
                break;
            case "poly_fix":
                area.Mask = new DmPolyFix();
                break;
            case "rect":
                area.Mask = new DmRect();
                break;
            case "rect_fix":
                area.Mask = new DmRectFix();
                break;
            case "area":
                if (OleLiDar?.IsOpen ?? false)
                    area.Mask = new DmOutline(CfView.Cf);
                break;
            case "line":
                area.Mask = new DmLine();
                break;
            case "line_free":
                area.Mask = new DmLineFree();
                break;
            case "sector":
                area.Mask = new DmSector();
                break;
        }

        // The view is cleared first, then the area is loaded, then the bank around it.
        CfView.Refresh();
        CfView.LoadDraw(area);
        CfView.LoadDraw(Model.CurrentBank, AreaId);
        CfView_Changed(null, -1);
    }

    /// <summary>
    ///     数据库切换刷新ItemSource
    /// </summary>
    protected virtual void Model_BankChanged(BankObj bank, int areaIndex)
    {
        if (bank == null) return;
        // AreaId and CurrentBank change before drawing, so an out-of-range index still sticks
        // after the error is logged.
        AreaId = areaIndex;
        Model.CurrentBank = bank;
        try
        {
            CfView.FillBrush = bank.AreaBrush[AreaId];
            CfView.LoadDraw(bank.Areas[AreaId]);
            CfView.LoadDraw(bank, areaIndex);
        }
        catch (Exception e)
        {
            e.ToError("");
        }
    }

    protected virtual void BankList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (sender is not ListBox bankList) return;
        if (bankList.SelectedItem is not BankItem bankItem) return;
        // A new selection always starts at area 0; the selected item then gets Set(0) and every
        // other item gets int.MaxValue.
        Model_BankChanged(bankItem.Bank, 0);
        //激活复选框
        foreach (var item in bankList.Items.OfType<BankItem>()) item.Set(item.Equals(bankItem) ? 0 : int.MaxValue);
    }

    protected virtual void BankBuild()
    {
        // Nothing is drawn while Dalvelor is null.
        CfView.Dalvelor?.Draw();
    }

    /// <summary>
    ///     图形编辑
    /// </summary>
    protected void Data_OnEdited(object sender, int e)
    {
        // A DwPoint sender marks a committed grid edit: the start point is stored before CheckHit,
        // and InitPoint runs last. Without such a sender, only Update(e) runs.
        if (sender is DwPoint startDw)
        {
            //储存上次录入的点起始坐标
            CfView.Dalvelor.StartDw = startDw;
            CfView.Dalvelor.CheckHit();
            CfView.OnChanged(e);
            CfView.Dalvelor.InitPoint();
        }

        CfView.Update(e);
    }

    /// <summary>
    ///     菜单回调
    /// </summary>
    protected void Bank_MenuEvent(object sender, string e)
    {
        if (sender is not BankObj currentBank) return;
        switch (e)
        {
            case "Clear":
                //清空区域
                foreach (var area in currentBank.Areas)
                    area.Mask = new DmBase();
                // The bank on show is drawn again, so a cleared one no longer shows its old masks.
                CfView.LoadDraw(Model.CurrentBank.Areas[AreaId]);
                CfView.LoadDraw(Model.CurrentBank, AreaId);
                CfView.Update();
                CfView.OnChanged();
                break;
            case "Copy":
                // Only the bank id goes to the clipboard, as text; Paste looks it up again in
                // _bin.Banks.
                Clipboard.SetDataObject(currentBank.BankId.ToString());
                break;
            case "Paste":
                //获取剪切板
                var clipboard = Clipboard.GetDataObject();
                //无数据or没文本，跳过
                if (clipboard == null || !clipboard.GetDataPresent(DataFormats.Text))
                    break;
                //获取剪切板文本
                var bankIdText = (string)clipboard.GetData(DataFormats.Text);
                //复制数据
                foreach (var sourceBank in _bin.Banks)
                {
                    // Ids are compared as text, so the clipboard must hold exactly a BankId
                    // string. The first match wins, and no match leaves the bank unchanged.
                    if (sourceBank.BankId.ToString() != bankIdText)
                        continue;
                    // Areas are paired by position up to the target bank's area count, so the
                    // source bank needs at least as many areas.
                    for (var i = 0; i < currentBank.Areas.Length; i++)
                    {
                        var mask = sourceBank.Areas[i].Mask;
                        currentBank.Areas[i].Mask = (DmBase)mask.Clone();
                    }

                    //应该加载当前区域数据
                    CfView.LoadDraw(currentBank.Areas[AreaId]);
                    CfView.LoadDraw(currentBank, AreaId);
                    //刷新PointCloudView
                    CfView.Update();
                    CfView.OnChanged();
                    break;
                }

                break;
        }
        // Every menu command is written to the console, whether it was handled or not.
        Console.WriteLine(e);
    }

    public override void Dispose()
    {
        try
        {
            // If any step throws, the remaining steps, including SuppressFinalize, are skipped and
            // the error is logged, so the finalizer will call Dispose again.
            CfView.Dispose();
            OleLiDar?.Dispose();
            Model.BankChanged -= Model_BankChanged;
            Model.BankBuild -= Model_BankBuild;
            GC.SuppressFinalize(this);
        }
        catch (Exception e)
        {
            e.ToError("");
        }
    }

    /// <summary>
    /// The finalizer runs Dispose only for a view that was never disposed; it touches WPF objects
    /// off the UI thread, and the catch logs any failure.
    /// </summary>
    ~UserBaseView()
    {
        Dispose();
    }

    #region IUpdate

    /// <summary>
    /// The base version does nothing and returns true; OnLoaded calls it with _bin.
    /// </summary>
    public virtual bool Update(FlashObj data)
    {
        return true;
    }


    public virtual void Update()
    {
    }

    #endregion
}

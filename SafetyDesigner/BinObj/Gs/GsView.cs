/*
 * Shows and edits the areas of one GS bank, with or without a live LiDAR. Update fills BankList
 * with the banks that the flash's pin code allows and selects the first. On a bank selection, the
 * bank's areas are handed to the OSSD1 and OSSD2 panels according to their output pin.
 * Model_BankChanged prepares the drawing for the chosen area: a circle radius set directly or
 * through AreaInfo_ChangeEvent, and a list of polar points taken from the area's ranges.
 * CfView_Changed writes edits from the drawing back into the current bank's area, using AreaId and
 * the Data panel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LiDarHelper.LiDarObject.Base;
using SafetyDesigner.BinObj.AreaFolder;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.ItemGrid.Items;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using SafetyLib.Dalvelor;
using LiDarHelper.BinObj.Gs;
using LiDarHelper.BinObj.Base;
using SafetyDesigner.ItemGrid.FindItems;
using SafetyDesigner.I18n;
using SafetyLib.Public;
using LiDarHelper.Public.Function;
using System.Drawing;
using System;

namespace SafetyDesigner.BinObj.Gs
{
    /// <summary>
    /// GsView.xaml 的交互逻辑
    /// </summary>
    public partial class GsView : UserBaseView, ILangUpdate
    {
        /// <summary>
        /// liDar may be null, which is how GsConfigs opens the view when offline or with no current
        /// LiDAR.
        /// </summary>
        public GsView(LiDarBase liDar, FlashObj flash) : base(liDar, flash)
        {
            InitializeComponent();
        }
        protected override void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Polygon adding is switched on before the base load, and texts are localised after
            // it.
            CfView.AddPolygon = true;
            base.OnLoaded(view, e);
            LangUpdate();
        }

        protected override void CfView_Changed(object sender, int id)
        {
            // The Data panel's values are copied into the current bank's area at AreaId, together
            // with id, before the base handler sees the change.
            Data.SetAreaData(Model.CurrentBank.Areas[AreaId], id);
            base.CfView_Changed(BankList, id);
        }

        protected override void Model_BankChanged(BankObj bank, int areaId)
        {
            if (bank == null) return;
            // Skips the redraw when the area already on show is chosen again.
            if (AreaId == areaId && CfView.Dalvelor?.Area == bank.Areas[areaId]) return;
            base.Model_BankChanged(bank, areaId);
            if (bank is GsBank gsBank)
            {
                if (gsBank.Areas[areaId] is GsArea area)
                {
                    // None and Warning outputs get a fixed radius of 20. Any other output takes
                    // its radius from the area's MinLen.
                    switch (area.OutputPinA)
                    {
                        case SafeIdOutput.None:
                        case SafeIdOutput.Warning:
                            CfView.SetCircleR(20);
                            break;
                        default:
                            AreaInfo_ChangeEvent(area, null);
                            break;
                    }

                    // Loads the area into the Data panel with -1 as the id, unlike the id passed
                    // from CfView_Changed.
                    Data.SetAreaData(area, -1);
                    foreach (var item in bankTab.Items.OfType<TabItem>())
                    {
                        if (IrPublicExpand.ToInt(item.Tag.ToString(), 0) == areaId)
                        {
                            // StartAngle is treated as hundredths of a degree. Adding 36000 keeps
                            // the sum non-negative before the modulo, and subtracting 9000 turns
                            // it back by 90°. For example, 4500 gives (4500+36000-9000)%36000/100
                            // = 315.0, and 0 gives 270.0.
                            float start = (area.StartAngle + 360 * 100 - 90 * 100) % (360 * 100) / 100.0f;
                            // The area spans 270° in equal steps, so 540 angles give 0.5° each.
                            // With AngleCount 0 the loop adds nothing and DebugHit ends empty.
                            float step = 270 / (float)area.AngleCount;
                            List<PointF> polar = new List<PointF>();
                            for (int i = 0; i < area.AngleCount; i++)
                            {
                                // Each point uses the range maximum divided by 1000 (2500 becomes
                                // 2.5) at its step angle. Ranges must hold at least AngleCount
                                // entries.
                                polar.Add(IrConvertFormat.PointToPolar(area.Ranges[i].Max / 1000f, start + step * i));
                            }
                            // The previous points are replaced only for the first tab whose tag
                            // equals areaId. When no tab matches, DebugHit is left as it was.
                            CfView.Dalvelor?.DebugHit.Clear();
                            CfView.Dalvelor?.DebugHit.AddRange(polar);
                            break;
                        }
                    }
                }

            }
        }
        private void AreaInfo_ChangeEvent(object sender, EventArgs e)
        {
            // Only the area on show sets the circle; both OSSD tabs raise this when a bank loads.
            if (sender is GsArea area && area == Model.CurrentBank?.Areas[AreaId])
            {
                // MinLen is mapped to a radius by exact match. For example, 40 gives 2.8, while
                // 70, 75 and 150 all give 5.0. Any unlisted value falls back to 20, the same as
                // None and Warning outputs.
                switch (area.MinLen)
                {
                    case 20:
                        CfView.SetCircleR(1.25);
                        break;
                    case 30:
                        CfView.SetCircleR(1.8);
                        break;
                    case 40:
                        CfView.SetCircleR(2.8);
                        break;
                    case 50:
                        CfView.SetCircleR(3.5);
                        break;
                    case 60:
                        CfView.SetCircleR(3.0);
                        break;
                    case 70:
                        CfView.SetCircleR(5.0);
                        break;
                    case 75:
                        CfView.SetCircleR(5.0);
                        break;
                    case 150:
                        CfView.SetCircleR(5.0);
                        break;
                    default:
                        CfView.SetCircleR(20);
                        break;
                }
                // With the new radius set, the hits are rebuilt and redrawn. Both steps are
                // skipped when CfView has no Dalvelor.
                CfView.Dalvelor?.CreateHit();
                CfView.Dalvelor?.Draw();
            }
        }

        protected override void BankList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ListBox list)
            {
                if (list.SelectedItem is BankItem item)
                {
                    base.BankList_OnSelectionChanged(sender, e);
                    if (_bin is GsFlash bin)
                    {
                        if (item.Bank is GsBank gs)
                        {
                            foreach (var area in gs.Areas.OfType<GsArea>())
                            {
                                // Only Output1 and Output2 areas are sent to a panel. When several
                                // areas share a pin, each is passed to Set in area order.
                                switch (area.OutputPinA)
                                {
                                    case SafeIdOutput.Output1:
                                        OSSD1.Set(bin, area);
                                        break;
                                    case SafeIdOutput.Output2:
                                        OSSD2.Set(bin, area);
                                        break;
                                }
                            }
                        }
                    }
                    // Both headers carry the selected bank's id in brackets.
                    grbConfig.Header = $"{"Bank Config".ToI18N()}[{item.Id}]";
                    title.Content = $"{"Regional configuration".ToI18N()}[{item.Id}]";
                }
            }
            // The event is marked handled even when no BankItem is selected, so the selection
            // change never bubbles up to parent elements.
            e.Handled = true;
        }
        public override void LangUpdate()
        {
            Data.LangUpdate();
            foreach (var item in BankList.Items.OfType<ILangUpdate>())
            {
                item.LangUpdate();
            }
            if (BankList.SelectedItem is BankItem bank)
            {
                // The headers keep the bank id when a bank is selected and drop the brackets when
                // none is.
                grbConfig.Header = $"{"Bank Config".ToI18N()}[{bank.Id}]";
                title.Content = $"{"Regional configuration".ToI18N()}[{bank.Id}]";
            }
            else
            {
                grbConfig.Header = $"{"Bank Config".ToI18N()}";
                title.Content = $"{"Regional configuration".ToI18N()}";
            }
            foreach (var item in bankTab.Items.OfType<TabItem>())
            {
                if (item.Content is ILangUpdate lang)
                {
                    lang.LangUpdate();
                }
            }
            foreach (var item in spTool.Children.OfType<Border>())
            {
                // Each tool border's tooltip is its Tag translated, so every border in spTool
                // needs a non-null Tag.
                item.ToolTip = item.Tag.ToString().ToI18N();
            }
        }

        public override bool Update(FlashObj flash)
        {
            // Only GsBin data is loaded. Any other flash type leaves the list untouched, and true
            // is returned either way.
            if (flash is GsBin gs)
            {
                _bin = flash;
                byte pinCode = gs.PinCode();
                BankList.Items.Clear();
                for (byte i = 0; i < _bin.Banks.Length; i++)
                {
                    // A bank index is listed only when all of its bits are set in the pin code.
                    // For example, pin code 5 (binary 101) lists banks 0, 1, 4 and 5, and bank 0
                    // is always listed.
                    if ((byte)(pinCode & i) == i)
                    {
                        var item = new BankItem(_bin.Banks[i]);
                        item.MenuEvent += Bank_MenuEvent;
                        BankList.Items.Add(item);
                    }
                }
                // With at least one bank listed, the first is selected. With none, the selection
                // is left unchanged.
                if (BankList.Items.Count > 0) BankList.SelectedIndex = 0;
            }
            return true;
        }
    }
}

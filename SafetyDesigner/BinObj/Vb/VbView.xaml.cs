/*
 * Monitoring page for a VbFlash. It lists the banks allowed by the flash's pin code and, for the
 * selected bank, fills the OSSD outputs. In CfView it draws each zone's detection circle and range
 * outline. Update(FlashObj) rebuilds the bank list and selects the first entry, which drives
 * BankList_OnSelectionChanged. Bank changes from the model arrive in Model_BankChanged, which
 * sizes the circle from the zone's output and minimum length and plots its ranges as debug points.
 * The LiDAR is null when the page is built offline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using static System.String;
using SafetyDesigner.BinObj.AreaFolder;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.I18n;
using SafetyDesigner.ItemGrid.Items;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using SafetyLib;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Gs;
using LiDarHelper.BinObj.Vb;
using LiDarHelper.LiDarObject.Base;
using LiDarHelper.Public.Function;

namespace SafetyDesigner.BinObj.Vb
{
    /// <summary>SdView - SdView</summary>
    public partial class VbView : UserBaseView, ILangUpdate
    {
        /// <summary>SdView - SdView</summary>
        /// <param name="liDar">LiDAR</param>
        /// <param name="flash">configuration</param>
        public VbView(LiDarBase liDar, FlashObj flash) : base(liDar, flash)
        {
            InitializeComponent();
        }

        /// <summary>On Loaded</summary>
        /// <param name="sender">Associated object</param>
        /// <param name="e">Parameter</param>
        protected override void OnLoaded(object sender, RoutedEventArgs e)
        {
            // AddPolygon is set before base.OnLoaded runs, and base.OnLoaded receives the view
            // element as sender. Texts are translated once loading has finished.
            CfView.AddPolygon = true;
            base.OnLoaded(view, e);
            LangUpdate();
        }

        /// <summary>the ChangeEvent of CfView</summary>
        /// <param name="sender">trigger object</param>
        /// <param name="id">the index of zone</param>
        protected override void CfView_Changed(object sender, int id)
        {
            // The zone at AreaId in the current bank and the changed index are handed to Data
            // before the base handler runs.
            Data.SetAreaData(Model.CurrentBank.Areas[AreaId], id);
            base.CfView_Changed(BankList, id);
        }

        /// <summary>On Bank Changed</summary>
        /// <param name="bank">The current bank</param>
        /// <param name="areaId">The index of zone</param>
        protected override void Model_BankChanged(BankObj bank, int areaId)
        {
            if (bank == null) return;
            // Nothing is redrawn when the same zone is already shown in CfView.
            if (AreaId == areaId && CfView.Dalvelor?.Area == bank.Areas[areaId]) return;
            base.Model_BankChanged(bank, areaId);
            if (!(bank is VbBank vbBank)) return;
            if (!(vbBank.Areas[areaId] is VbArea vbArea)) return;
            // None and Collaborative outputs use a fixed radius of 20; any other output takes its
            // radius from MinLen.
            switch (vbArea.OutputPinA)
            {
                case SafeIdOutput.None:
                case SafeIdOutput.Collaborative:
                    CfView.SetCircleR(20);
                    break;
                default:
                    // AreaInfo_ChangeEvent acts only if vbArea is the zone at AreaId in
                    // Model.CurrentBank; otherwise the radius stays as it was.
                    AreaInfo_ChangeEvent(vbArea, null);
                    break;
            }

            Data.SetAreaData(vbArea);
            foreach (var item in bankTab.Items.OfType<TabItem>())
            {
                // Only the tab whose Tag parses to areaId is drawn. With no match, the debug
                // points are left unchanged.
                if (item.Tag.ToString().ToInt(0) != areaId) continue;
                // Angles are in hundredths of a degree, shifted back by 9000 and wrapped at 36000.
                // For example, StartAngle 4500 gives (4500+36000-9000)%36000 = 31500, which is 315
                // degrees.
                var startAngle = (vbArea.StartAngle + 36000 - 9000) % 36000 / 100f;
                // AngleCount rays are spread over 270 degrees, so 540 rays give 0.5 degrees each.
                // A count of 0 yields no points because the loop never runs.
                var stepAngle = 270f / (vbArea.AngleCount);
                var points = new List<System.Drawing.PointF>();
                for (var i = 0; i < vbArea.AngleCount; i++)
                {
                    // Each ray's Max range is divided by 1000 and becomes a polar point. Ranges
                    // must hold at least AngleCount entries.
                    points.Add(IrConvertFormat.PointToPolar(vbArea.Ranges[i].Max / 1000f, (startAngle + stepAngle * i)));
                }

                // Old points are cleared so that only this zone's outline remains.
                CfView.Dalvelor?.DebugHit.Clear();
                CfView.Dalvelor?.DebugHit.AddRange(points);
                break;
            }
        }

        /// <summary>the ChangeEvent of AreaInfo</summary>
        /// <param name="sender">trigger object</param>
        /// <param name="e">trigger parameters</param>
        private void AreaInfo_ChangeEvent(object sender, EventArgs e)
        {
            // Only the zone on show sizes the circle; a tab filled with another zone leaves it.
            if (!(sender is VbArea vbArea) || vbArea != Model.CurrentBank.Areas[AreaId]) return;
            // Listed MinLen values map to fixed radii; for example, 40 gives 2.8. Any value not
            // listed falls back to 20.
            switch (vbArea.MinLen)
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
                    CfView.SetCircleR(3);
                    break;
                case 70:
                    CfView.SetCircleR(5);
                    break;
                case 75:
                    CfView.SetCircleR(5);
                    break;
                case 150:
                    CfView.SetCircleR(5);
                    break;
                default:
                    CfView.SetCircleR(20);
                    break;
            }

            // The hit area is rebuilt and redrawn with the new radius.
            CfView.Dalvelor?.CreateHit();
            CfView.Dalvelor?.Draw();
        }

        #region BankList

        /// <summary>CurrentBank Change</summary>
        /// <param name="sender">trigger object</param>
        /// <param name="e">trigger parameters</param>
        protected override void BankList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A sender that is not a ListBox, or a selection that is not a BankItem (including a
            // cleared selection), ends the event here without calling the base handler.
            if (!(sender is ListBox listBox))
            {
                e.Handled = true;
                return;
            }

            if (!(listBox.SelectedItem is BankItem bankItem))
            {
                e.Handled = true;
                return;
            }
            base.BankList_OnSelectionChanged(sender, e);
            if (_bin is VbFlash flash)
            {
                if (bankItem.Bank is VbBank vbBank)
                {
                    // Zones with OffSwitch on pin A feed OSSD1 and zones with PreWarning feed
                    // OSSD2; other outputs are skipped. Set is called once per matching zone, in
                    // area order.
                    foreach (var vbArea in vbBank.Areas.OfType<VbArea>())
                    {
                        switch (vbArea.OutputPinA)
                        {
                            case SafeIdOutput.OffSwitch:
                                OSSD1.Set(flash, vbArea);
                                break;
                            case SafeIdOutput.PreWarning:
                                OSSD2.Set(flash, vbArea);
                                break;
                        }
                    }
                }
            }

            grbConfig.Header = Lang.ToI18N("Bank Config")+ "[" + bankItem.Id + "]";

            title.Content = Lang.ToI18N("Regional configuration") +"[" + bankItem.Id + "]";
            // Marking the routed event handled stops it from bubbling to parent handlers.
            e.Handled = true;
        }

        #endregion

        /// <summary>Update multilanguage</summary>
        public override void LangUpdate()
        {
            Data.LangUpdate();
            foreach (var item in BankList.Items.OfType<ILangUpdate>())
            {
                item.LangUpdate();
            }

            // Both headers carry the selected bank's Id in brackets, or no Id when no bank is
            // selected.
            if (BankList.SelectedItem is BankItem bankItem)
            {
                grbConfig.Header = Lang.ToI18N("Bank Config") + "[" + bankItem.Id + "]";
                title.Content = Lang.ToI18N("Regional configuration") + "[" + bankItem.Id + "]";
            }
            else
            {
                grbConfig.Header = Lang.ToI18N("Bank Config");
                title.Content = Lang.ToI18N("Regional configuration");
            }

            foreach (var item in bankTab.Items.OfType<TabItem>())
            {
                if (item.Content is ILangUpdate view)
                {
                    view.LangUpdate();
                }
            }

            foreach (var item in spTool.Children.OfType<Border>())
            {
                // Each tool button's Tag is its translation key.
                item.ToolTip = Lang.ToI18N(item.Tag.ToString());
            }
        }

        /// <summary>Refresh</summary>
        /// <param name="flash">FlashObj</param>
        /// <returns>trigger result</returns>
        public override bool Update(FlashObj flash)
        {
            // Other flash types are ignored but still report success.
            if (!(flash is VbFlash vbFlash)) return true;
            _bin = flash;
            var code = vbFlash.PinCode();

            BankList.Items.Clear();
            for (byte i = 0; i < _bin.Banks.Length; i++)
            {
                // A bank index is kept only if all of its bits are set in the pin code. For
                // example, code 5 keeps banks 0, 1, 4 and 5 when there are at least six banks.
                if ((byte) (code & i) != i) continue;
                // The output labels are fixed text and are not passed through Lang.
                var item = new BankItem(_bin.Banks[i])
                {
                    OSSD1 = {Content = "OUTPUT 1"},
                    OSSD2 = {Content = "OUTPUT 2"},
                    SSD = {Content = "OUTPUT 3"}
                };
                item.MenuEvent += Bank_MenuEvent;
                BankList.Items.Add(item);
            }

            if (BankList.Items.Count > 0)
            {
                // After Clear there is no selection, so selecting index 0 raises SelectionChanged,
                // which fills the outputs and headers for that bank.
                BankList.SelectedIndex = 0;
            }

            return true;
        }
    }
}

/*
 * Edits a VbArea's minimum object size and sample frame count. Set fills the two item controls
 * with fixed choices and preselects the area's current values. OnTextChanged writes a chosen value
 * back into the area and raises ChangeEvent with the area as sender.
 */
using System;
using System.Windows.Controls;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Gs;
using LiDarHelper.BinObj.Vb;
using SafetyDesigner.ItemGrid.Items;
using SafetyDesigner.I18n;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;

namespace SafetyDesigner.BinObj.Vb
{
    /// <summary>
    ///     VbAreaInfo.xaml 的交互逻辑
    /// </summary>
    public partial class VbAreaInfo : UserControl, ILangUpdate
    {
        protected VbArea Area;

        public VbAreaInfo()
        {
            InitializeComponent();
        }

        public event EventHandler ChangeEvent;

        /// <summary>
        ///     初始化配置界面
        /// </summary>
        public void Set(VbFlash flash, AreaObj area)
        {
            // Any other area type leaves both lists unfilled and Area unchanged; only the labels
            // are refreshed.
            if (area is VbArea vbArea)
            {
                Area = vbArea;
                Min.AddItem(new[]
                {
                    new UsrValue(20, "{0}mm(hand)"),
                    new UsrValue(30, "{0}mm(hand)"),
                    new UsrValue(40, "{0}mm(hand)"),
                    new UsrValue(50, "{0}mm(hand)"),
                    new UsrValue(75, "{0}mm(leg)"),
                    new UsrValue(150, "{0}mm(body)")
                }, Area.MinLen);

                var sampleUv = new UsrValue[10];
                // Sample counts from 1 to 10, shown with an "x" suffix.
                for (var i = 0; i < sampleUv.Length; i++) sampleUv[i] = new UsrValue(1 + i, "{0}x");

                Sample.AddItem(sampleUv, Area.SampleFrame);
            }

            LangUpdate();
        }

        public void LangUpdate()
        {
            Min.Title = Lang.ToI18N("Min");
            Sample.Title = Lang.ToI18N("Sample");
        }

        private void OnTextChanged(object sender, string e)
        {
            // The string argument names the control that changed; its value is narrowed to ushort
            // for MinLen or to byte for SampleFrame.
            if (sender is IUsrOut item)
            {
                switch (e)
                {
                    case "Min":
                        Area.MinLen = (ushort)item.Text;
                        break;
                    case "Sample":
                        Area.SampleFrame = (byte)item.Text;
                        break;
                }

                // Raised for any IUsrOut sender, even when the name matches neither case.
                ChangeEvent?.Invoke(Area, EventArgs.Empty);
            }
        }
    }
}

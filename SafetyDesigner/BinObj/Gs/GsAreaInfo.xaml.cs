/*
 * Edits one area's detection settings through two combo boxes and a mute panel. Set fills the
 * minimum-size and sample-count choices and preselects the area's current values, and later combo
 * edits write straight back into that same stored area. Each edit then raises ChangeEvent with the
 * area as sender.
 */
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Gs;
using SafetyDesigner.I18n;
using SafetyDesigner.ItemGrid.Items;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using System;
using System.Windows;
using System.Windows.Controls;

namespace SafetyDesigner.BinObj.Gs
{
    /// <summary>
    /// Interaction logic for GsAreaInfo.xaml
    /// </summary>
    public partial class GsAreaInfo : UserControl, ILangUpdate
    {
        protected GsBinArea Area;

        public event EventHandler ChangeEvent;

        public GsAreaInfo()
        {
            InitializeComponent();
        }

        public void Set(GsBin flash, AreaObj area)
        {
            // Only a GsBinArea is stored and loaded into the controls; any other area type leaves
            // them as they were, but the captions are still refreshed.
            if (area is GsBinArea gsArea)
            {
                Area = gsArea;
                var mins = new UsrValue[]
                {
                    new UsrValue(20, "{0}mm(hand)"), new UsrValue(30, "{0}mm(hand)"),
                    new UsrValue(40, "{0}mm(hand)"), new UsrValue(50, "{0}mm(hand)"),
                    new UsrValue(75, "{0}mm(leg)"), new UsrValue(150, "{0}mm(body)")
                };
                Min.AddItem(mins, Area.MinLen);
                var samples = new UsrValue[15];
                // Indices 0 to 14 give the sample counts 2 to 16.
                for (int i = 0; i < samples.Length; i++)
                {
                    samples[i] = new UsrValue(2 + i, "{0}x");
                }
                Sample.AddItem(samples, Area.SampleFrame);
                Mute.Init(flash, Area);
            }
            LangUpdate();
        }

        #region ILangUpdate 成员

        public void LangUpdate()
        {
            Min.Title = "Min".ToI18N();
            Sample.Title = "Sample".ToI18N();
            Mute.Title = "Mute".ToI18N();
            Mute.LangUpdate();
        }

        #endregion ILangUpdate 成员

        private void OnTextChanged(object sender, string e)
        {
            // The string names the combo that changed, and its Text is narrowed to the field's
            // width, ushort for the length and byte for the frame count. ChangeEvent fires for any
            // name, even one that matched neither case.
            if (sender is IUsrOut combo)
            {
                switch (e)
                {
                    case "Min":
                        Area.MinLen = (ushort)combo.Text;
                        break;

                    case "Sample":
                        Area.SampleFrame = (byte)combo.Text;
                        break;
                }
                ChangeEvent?.Invoke(Area, EventArgs.Empty);
            }
        }
    }
}

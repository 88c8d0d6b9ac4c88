/*
 * Base for settings pages that hold a GsBin and retranslate their text through LangUpdate whenever
 * the control's Loaded event fires.
 */
using System.Windows;
using LiDarHelper.BinObj.Gs;

namespace SafetyDesigner.BinObj.Base
{
    public class UserBaseSetting : UsrControl
    {
        protected GsBin Bin;

        public UserBaseSetting()
        {
            Loaded += OnLoaded;
        }

        protected void OnLoaded(object sender, RoutedEventArgs e)
        {
            LangUpdate();
        }
    }
}

/*
 * Menu item that sets its header to the translation of its Tag, or null without a Tag, then
 * updates any child items that support it.
 */
using System.Linq;
using System.Windows.Controls;
using SafetyDesigner.I18n;
using SafetyDesigner.Public.Interface;

namespace SafetyDesigner.BinObj.Base
{
    public class UserMenuItem : MenuItem, ILangUpdate
    {
        public void LangUpdate()
        {
            Header = Tag == null ? null : Lang.ToI18N(Tag.ToString());
            foreach (var child in Items.OfType<ILangUpdate>()) child.LangUpdate();
        }
    }
}

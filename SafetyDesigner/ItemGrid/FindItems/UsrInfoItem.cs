using SafetyDesigner.I18n;
using SafetyDesigner.ItemGrid.Items;

namespace SafetyDesigner.ItemGrid.FindItems {
    /// <summary>
    /// One row of the found-device details: a translated title and its value.
    /// </summary>
    public class UsrInfoItem : UsrLabel {

        /// <summary>
        /// Tag keeps the untranslated title key, so LangUpdate can set Title again in a new language.
        /// </summary>
        public UsrInfoItem(string titleKey, string text) : base(titleKey.ToI18N(), text) {
            Tag = titleKey;
        }
    }
}

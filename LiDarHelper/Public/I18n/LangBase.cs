namespace LiDarHelper.Public.I18n
{
    /// <summary>
    /// A source of translated strings: one current language, strings looked up by id.
    /// </summary>
    public abstract class LangBase
    {
        /// <summary>
        /// Chooses the language of later GetString calls from a culture name such as "zh-CN" or "en-us".
        /// </summary>
        public abstract void SetCurrentCulture(string name);

        /// <summary>
        /// The string with this id in the current language, or the id itself when there is none.
        /// </summary>
        public abstract string GetString(string id);
    }
}

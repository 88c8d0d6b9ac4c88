/*
 * Routes string lookups and culture changes through one shared LangRes instance, built from
 * resources named "SafetyDesigner.i18n" in the executing assembly.
 */
using LiDarHelper.Public.I18n;
using System.Reflection;

namespace SafetyDesigner.I18n
{
    public static class Lang
    {
        static readonly LangBase MyLang = new LangRes("SafetyDesigner.i18n", Assembly.GetExecutingAssembly());

        public static void SetCurrentCulture(string name)
        {
            MyLang.SetCurrentCulture(name);
        }

        /// <summary>
        /// Extension method, so a key translates as "Save".ToI18N(), using the same instance that
        /// SetCurrentCulture configures.
        /// </summary>
        public static string ToI18N(this string id)
        {
            return MyLang.GetString(id);
        }
    }
}

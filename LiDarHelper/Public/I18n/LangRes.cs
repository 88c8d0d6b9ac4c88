using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace LiDarHelper.Public.I18n
{
    /// <summary>
    /// Strings from two resources of an assembly, "{baseName}.en" and "{baseName}.zh" (built from
    /// en.resx and zh.resx). Culture names starting with "zh" pick zh; every other name picks en.
    /// The language starts as the current UI culture's.
    /// </summary>
    public class LangRes : LangBase
    {
        private readonly ResourceManager en;
        private readonly ResourceManager zh;
        private ResourceManager current;

        public LangRes(string baseName, Assembly assembly)
        {
            en = new ResourceManager(baseName + ".en", assembly);
            zh = new ResourceManager(baseName + ".zh", assembly);
            SetCurrentCulture(CultureInfo.CurrentUICulture.Name);
        }

        public override void SetCurrentCulture(string name)
        {
            current = name != null && name.StartsWith("zh", StringComparison.OrdinalIgnoreCase) ? zh : en;
        }

        public override string GetString(string id)
        {
            // The resources are neutral (not satellites), so they are read with the invariant culture.
            return current.GetString(id, CultureInfo.InvariantCulture) ?? id;
        }
    }
}

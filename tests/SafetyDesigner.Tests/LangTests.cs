using SafetyDesigner.I18n;
using Xunit;

namespace SafetyDesigner.Tests
{
    /// <summary>
    /// SafetyDesigner's own strings through its Lang (LangRes over the en/zh resources compiled into
    /// the SafetyDesigner assembly); Lang touches no WPF type.
    /// </summary>
    public class LangTests
    {
        [Theory]
        [InlineData("zh-CN", "Open", "打开")]
        [InlineData("en-us", "Open", "Open")]
        [InlineData("zh-CN", "RestartLock", "RestartLock")]
        public void ToI18NFollowsTheCultureAndGivesTheIdForAMissingKey(string culture, string id, string expected)
        {
            Lang.SetCurrentCulture(culture);
            Assert.Equal(expected, id.ToI18N());
        }
    }
}

using LiDarHelper.Public.Function;
using Xunit;
namespace SafetyDesigner.Tests
{
    public class SmokeTest
    {
        [Fact]
        public void ToIntParses() => Assert.Equal(5, "5".ToInt(0));
    }
}

using System.Net;
using LiDarHelper.Public;
using SafetyLib.Public;
using Xunit;

namespace SafetyDesigner.Tests
{
    /// <summary>The GS password calls of SafetyLib against the stand-in scanner's command port.</summary>
    [Collection("Device")]
    public class PasswordTests
    {
        private readonly DeviceFixture fixture;

        public PasswordTests(DeviceFixture fixture) => this.fixture = fixture;

        private IPEndPoint Scanner => new IPEndPoint(IPAddress.Parse(fixture.IP), LiDarCmd.Port);

        [Fact]
        public void CheckPasswordPassesTheScannersPasswordOrAnyWhenNoneIsSet()
        {
            try
            {
                // Before any password is set, every password passes.
                Assert.Equal("true", Common.GsCheckPassword(Scanner, "whatever"));
                LiDarCmd.SendCrptyStr("setpwd none 1234", fixture.IP);
                Assert.Equal("true", Common.GsCheckPassword(Scanner, "1234"));
                Assert.Equal("false", Common.GsCheckPassword(Scanner, "4321"));
            }
            finally
            {
                LiDarCmd.SendCrptyStr("FactoryReset", fixture.IP);
            }
        }

        [Fact]
        public void ChangedPasswordIsTheOneThatLogsIn()
        {
            try
            {
                LiDarCmd.SendCrptyStr("setpwd none old1", fixture.IP);
                // GsChangePassword takes no address, so it reaches the scanner through
                // CurrentInfo.Ip, which must be set first.
                CurrentInfo.Ip = Scanner;
                // A wrong old password is refused, and old1 stays valid for the next call.
                Assert.Equal("false", Common.GsChangePassword("wrong", "new1"));
                Assert.Equal("true", Common.GsChangePassword("old1", "new1"));
                Assert.Equal("true", Common.GsCheckPassword(Scanner, "new1"));
                Assert.Equal("false", Common.GsCheckPassword(Scanner, "old1"));
            }
            finally
            {
                LiDarCmd.SendCrptyStr("FactoryReset", fixture.IP);
            }
        }
    }
}

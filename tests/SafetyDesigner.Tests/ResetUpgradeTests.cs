using System.Collections.Concurrent;
using LiDarHelper.Public;
using LiDarHelper.Public.Function;
using Xunit;

namespace SafetyDesigner.Tests
{
    /// <summary>
    /// The requests of FrmResetConfig, made with the LiDarHelper calls the window uses: the scanner
    /// found by SearchLiDar, then the mode command by LiDarCmd.
    /// </summary>
    [Collection("Device")]
    public class ResetUpgradeTests
    {
        private readonly DeviceFixture fixture;

        public ResetUpgradeTests(DeviceFixture fixture) => this.fixture = fixture;

        /// <summary>The scanner as the windows' search finds it.</summary>
        private static NetInfo Find()
        {
            var found = new BlockingCollection<NetInfo>();
            using var search = new SearchLiDar();
            search.NewLiDar += (s, info) => found.Add(info);
            search.Start();
            Assert.True(found.TryTake(out var scanner, 3000));
            return scanner;
        }

        [Theory]
        [InlineData("Net Config Recovery", false)]
        [InlineData("FactoryReset", true)]
        public void ResetModeRestoresTheScanner(string mode, bool passwordCleared)
        {
            try
            {
                LiDarCmd.SendCrptyStr("setpwd none 1234", fixture.IP);
                // A documentation address (RFC 5737); the stand-in sends only to 127.0.0.1.
                IrCommon.GetStringFromUrl("http://" + fixture.IP + "/SetNetConfig?HostIP=192.0.2.1", false, 30);
                var scanner = Find();
                Assert.StartsWith("192.0.2.1:", scanner.Host);

                Assert.Equal("{\"Msg\":\"OK\"}", LiDarCmd.SendCrptyStr(mode, scanner.IP));
                Assert.Equal(fixture.IP + ":" + LiDarDevice.Device.StreamPort, fixture.Device.Host);
                Assert.Equal(passwordCleared, fixture.Device.PasswordMd5 == "");
            }
            finally
            {
                LiDarCmd.SendCrptyStr("FactoryReset", fixture.IP);
            }
        }
    }
}

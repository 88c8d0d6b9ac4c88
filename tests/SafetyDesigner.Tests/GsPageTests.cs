using System;
using System.Net;
using System.Text;
using System.Threading;
using LiDarHelper.BinObj.Gs;
using LiDarHelper.Public;
using LiDarHelper.Public.Function;
using LiDarHelper.Public.Net.TFTP;
using SafetyLib.Public;
using Xunit;

namespace SafetyDesigner.Tests
{
    /// <summary>The GS pages' password jobs, through the library calls the pages make.</summary>
    [Collection("Device")]
    public class GsPageTests
    {
        private readonly DeviceFixture fixture;

        public GsPageTests(DeviceFixture fixture) => this.fixture = fixture;

        private IPEndPoint Scanner => new IPEndPoint(IPAddress.Parse(fixture.IP), LiDarCmd.Port);

        private static T Get<T>(string url) => IrConvertFormat.Read<T>(Encoding.UTF8.GetBytes(IrCommon.GetStringFromUrl(url, true, 30)));

        /// <summary>
        /// Help → Password → ForgetPassword (FrmPasswordReset): the key, then the reset with the
        /// verify code of that key and the MD5 of the new password; a wrong verify code is refused.
        /// </summary>
        [Fact]
        public void ForgottenPasswordIsResetWithTheVerifyCodeOfTheKey()
        {
            try
            {
                LiDarCmd.SendCrptyStr("setpwd none lost", fixture.IP);
                var key = Get<ResetPwd>($"http://{fixture.IP}/ResetPwdRequest?user=0");
                Assert.Equal(200, key.Code);
                var newPw = IrCommon.GetMd5(Encoding.UTF8.GetBytes("new1"));

                var wrong = Get<Pwd>($"http://{fixture.IP}/ResetPassword?verify=00&new={newPw}");
                Assert.Equal((403, "Verify Error"), (wrong.Code, wrong.ErrMsg));

                var verify = IrCommon.GetMd5(Encoding.UTF8.GetBytes(key.ToString()));
                Assert.Equal(200, Get<Pwd>($"http://{fixture.IP}/ResetPassword?verify={verify}&new={newPw}").Code);
                Assert.Equal(("true", "false"), (Common.GsCheckPassword(Scanner, "new1"), Common.GsCheckPassword(Scanner, "lost")));
            }
            finally
            {
                LiDarCmd.SendCrptyStr("FactoryReset", fixture.IP);
            }
        }

        /// <summary>
        /// Confirm → Save to sensor (UsrConfirm.BtnSave_OnClick): the password check names the file
        /// "SA&lt;result&gt;.sa"; the right password sends the image, a wrong one ends in TFTP error 7.
        /// </summary>
        [Theory]
        [InlineData("1234", -1, true)]
        [InlineData("4321", 7, false)]
        public void SaveToSensorSendsTheImageOnlyWithThePassword(string password, int error, bool stored)
        {
            try
            {
                LiDarCmd.SendCrptyStr("setpwd none 1234", fixture.IP);
                var data = new GsFlash { Info = { Name = password } }.GetBytes();
                var code = -1;
                using var tftp = new TftpSession { Timeout = 5, Port = fixture.Device.BinPort };
                tftp.TransferFailed += (c, _) => code = c;

                tftp.Put(data, "SA" + Common.GsCheckPassword(Scanner, password) + ".sa", fixture.IP, TftpSession.Modes.Octet, 512);

                // The stand-in keeps the image just after its last ACK, so it is awaited briefly.
                Assert.Equal((error, stored), (code, SpinWait.SpinUntil(() => data.AsSpan().SequenceEqual(fixture.Device.Image), 1000)));
            }
            finally
            {
                LiDarCmd.SendCrptyStr("FactoryReset", fixture.IP);
            }
        }
    }
}

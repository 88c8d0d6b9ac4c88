using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Gs;
using LiDarHelper.Public.Net.TFTP;
using Xunit;

namespace SafetyDesigner.Tests
{
    /// <summary>The shell's jobs (start page, FindLiDar, NEXT) where they reach the library.</summary>
    [Collection("Device")]
    public class ShellTests
    {
        private readonly DeviceFixture fixture;

        /// <summary>FrmUpLoad's Data: Get writes it through its out parameter.</summary>
        private byte[] data;

        public ShellTests(DeviceFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// NEXT on an online scanner: FrmUpLoad closes itself on TransferFinished and Model.GetBin
        /// then reads its Data, so the image must be there when TransferFinished is raised.
        /// </summary>
        [Fact]
        public void UploadHoldsTheImageWhenTransferFinishedCloses()
        {
            byte[] atFinish = null;
            using var tftp = new TftpSession { Timeout = 5, Port = fixture.Device.BinPort };
            tftp.TransferFinished += () => atFinish = data;

            tftp.Get(out data, "SafeAreaBank.bin", fixture.IP, TftpSession.Modes.Octet, 512);

            Assert.IsType<GsFlash>(FlashObj.CreateByBin(atFinish));
        }
    }
}

using System.Linq;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Vb;
using Xunit;

namespace SafetyDesigner.Tests
{
    /// <summary>The VB pages' rules that live in the image, as the pages read it.</summary>
    public class VbVfTests
    {
        /// <summary>
        /// New VB project, then reopened: Configuration writes the Output Option bits to the pins
        /// with an input function, so the image holds the eight fixed pins; Monitoring fills the
        /// OUTPUT 1 tab (Tag 0) from the OffSwitch zone and OUTPUT 2 (Tag 1) from the PreWarning
        /// zone, with a size and sample multiple the tabs offer.
        /// </summary>
        [Fact]
        public void NewVbProjectHasTheFixedPinsAndAZoneForEachOutputTab()
        {
            var vb = (VbFlash)FlashObj.CreateByBin(new VbFlash().CreateNewFlash().GetBytes());

            Assert.Equal(new[]
            {
                PinIo.INPUT1, PinIo.INPUT2, PinIo.INPUT3, PinIo.INHIBIT,
                PinIo.OUTPUT1, PinIo.OUTPUT2, PinIo.OUTPUT3, PinIo.OUTPUT4
            }, vb.Ios.Select(p => p.Function));
            Assert.All(vb.Banks, bank =>
            {
                var zones = bank.Areas.Cast<VbArea>().ToArray();
                Assert.Equal((SafeIdOutput.OffSwitch, SafeIdOutput.PreWarning), (zones[0].OutputPinA, zones[1].OutputPinA));
                Assert.All(zones.Take(2), z => Assert.True(new[] { 20, 30, 40, 50, 75, 150 }.Contains(z.MinLen) && z.SampleFrame is >= 1 and <= 10));
            });
        }
    }
}

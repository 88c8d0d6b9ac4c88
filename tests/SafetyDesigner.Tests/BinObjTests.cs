/*
 * Builds bank images in memory for each scanner kind and checks how they behave when saved,
 * reopened, refused, recreated and read for pins. Saving and reopening go through GetBytes and
 * FlashObj.CreateByBin, and CreateByBin picks the class from the bytes alone. FlashObj.Load is
 * checked on one existing object. CreateNewFlash is checked for a fresh image. PinCode and
 * PinCount are checked against the I/O functions. No scanner or network is involved.
 */
using System;
using System.Linq;
using System.Text;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.DwMask;
using LiDarHelper.BinObj.Gs;
using LiDarHelper.BinObj.Vb;
using LiDarHelper.BinObj.Vf;
using Xunit;

namespace SafetyDesigner.Tests
{
    /// <summary>Bank images as the Open / Save / New project jobs and the pages use them.</summary>
    public class BinObjTests
    {
        [Theory]
        [InlineData(typeof(GsFlash), 769)]
        [InlineData(typeof(VbFlash), 321)]
        [InlineData(typeof(VfFlash), 289)]
        [InlineData(typeof(VfdFlash), 577)]
        public void ProjectFileReopensAsItsKindWithTheEdits(Type kind, int modelId)
        {
            // Each kind is made through its parameterless constructor, so the test needs nothing
            // specific to the type.
            var flash = (FlashObj)Activator.CreateInstance(kind);
            // Mask edits as the area grid makes them: delete a point, then move one in polar form.
            var mask = new DmPoly();
            // The asserts below read the three arguments as index, X and Y, so the points are (0:
            // 1,2), (1: 2,2), (2: 3,2) and (3: 4,2).
            for (short i = 0; i < 4; i++) mask.Masks.Add(new DwPoint(i, 1 + i, 2));
            // After point 1 is removed, the three points left are renumbered 0, 1 and 2.
            Assert.True(((IRemove)mask).Remove(1));
            // Masks[1] is now the old point 2 at (3,2). Setting Angle to 90 keeps its radius √13
            // and moves it onto the Y axis, which gives the X of 0 and the Y of 3.6056 asserted
            // below.
            mask.Masks[1].Angle = 90;
            // Every kind must have at least four banks, and at least two areas in bank 3, for this
            // index to work.
            flash.Banks[3].Areas[1].Mask = mask;
            // Only GS images carry the header info, the I/O slots and the input delay.
            if (flash is GsBin gs)
            {
                gs.Info.Name = "Hall 3 – east";
                gs.Info.Date = new DateTime(2024, 5, 6, 7, 8, 9);
                // The last I/O slot is used so that the test shows the whole I/O table survives
                // the round trip.
                gs.Ios[gs.Ios.Length - 1].Function = PinIo.MUTE2;
                gs.Ios[0].Cfg32 = 0x00050000;
                gs.InputDelay = 990;
            }
            // Only VF banks have SizeMin and StayTime, so for the other kinds this edit does
            // nothing.
            if (flash.Banks[2] is VfBank vf) (vf.SizeMin, vf.StayTime) = (150, 5);

            var reopened = FlashObj.CreateByBin(flash.GetBytes());

            Assert.IsType(kind, reopened);
            Assert.Equal(modelId, reopened.ModelId);
            Assert.Equal(flash.Banks.Length, reopened.Banks.Length);
            // The mask comes back as the same polygon type, not only as its points.
            var points = Assert.IsType<DmPoly>(reopened.Banks[3].Areas[1].Mask).Masks;
            Assert.Equal(new short[] { 0, 1, 2 }, points.Select(p => p.Index));
            Assert.Equal(new[] { 1f, 0f, 4f }, points.Select(p => (float)Math.Round(p.X, 4)));
            Assert.Equal(3.6056f, points[1].Y, 3);
            // The area that was not edited comes back with an empty mask.
            Assert.Empty(reopened.Banks[3].Areas[0].Mask.Masks);
            if (reopened is GsBin back)
            {
                Assert.Equal(modelId, back.Info.ModelId);
                // The name contains an en dash, so text outside ASCII must survive the round trip
                // too.
                Assert.Equal(("Hall 3 – east", new DateTime(2024, 5, 6, 7, 8, 9)), (back.Info.Name, back.Info.Date));
                Assert.Equal(PinIo.MUTE2, back.Ios[back.Ios.Length - 1].Function);
                Assert.Equal((0x00050000u, (ushort)990), (back.Ios[0].Cfg32, back.InputDelay));
            }
            if (reopened.Banks[2] is VfBank vfBack) Assert.Equal((150, 5), (vfBack.SizeMin, vfBack.StayTime));
        }

        [Fact]
        public void DamagedTruncatedOrForeignFileIsRefused()
        {
            var image = new GsFlash().GetBytes();
            var damaged = (byte[])image.Clone();
            // Flipping one bit in the middle byte makes the image damaged while keeping its
            // length.
            damaged[image.Length / 2] ^= 0x40;
            var truncated = image[..^100];
            var foreign = new VbFlash().GetBytes();
            var text = Encoding.UTF8.GetBytes("Safety Designer Project, but not an image");
            var gs = new GsFlash();

            // A GsFlash refuses all four inputs, including a valid VB image, because that image is
            // a different kind.
            Assert.All(new[] { damaged, truncated, foreign, text }, data => Assert.False(gs.Load(data)));
            // The VB image is left out here, because CreateByBin accepts any valid kind.
            Assert.All(new[] { damaged, truncated, text }, data => Assert.Null(FlashObj.CreateByBin(data)));
            // The same object still loads the intact image after the four refusals.
            Assert.True(gs.Load(image));
        }

        [Fact]
        public void NewProjectIsAFreshCompleteImage()
        {
            // These edits must not carry over into the image that CreateNewFlash returns.
            var edited = new GsFlash();
            edited.Info.Notes = "old";
            edited.Banks[0].Areas[0].Mask = new DmPolyFix { Masks = { new DwPoint(0, 1, 1) } };

            var fresh = Assert.IsType<GsFlash>(edited.CreateNewFlash());

            Assert.Equal("", fresh.Info.Notes);
            // A fresh GS image fills exactly 28 I/O slots, and the other slots stay null.
            Assert.Equal(28, fresh.Ios.Count(io => io != null));
            // The OSSD panels and the confirm page find OSSD1/OSSD2 in slots 2 and 3.
            Assert.Equal((PinIo.Io2, PinIo.Io3), (fresh.Ios[2].Function, fresh.Ios[3].Function));
            Assert.All(fresh.Banks, bank =>
            {
                var areas = Assert.IsType<GsBank>(bank).Areas.Cast<GsArea>().ToArray();
                Assert.Equal(new[] { SafeIdOutput.Output1, SafeIdOutput.Output2, SafeIdOutput.Warning }, areas.Select(a => a.OutputPinA));
                // Every area starts with no mask points and has at least as many range entries as
                // its AngleCount.
                Assert.All(areas, a => Assert.True(a.Mask.Masks.Count == 0 && a.Ranges.Length >= a.AngleCount));
            });
            Assert.All(new VbFlash().Banks, bank => Assert.Equal(3, bank.Areas.OfType<VbArea>().Count()));
            // Each VFD bank's default StayTime is one of the choices in its StayTimeArray.
            Assert.All(new VfdFlash().Banks, bank => Assert.Contains(((VfBank)bank).StayTime, ((VfBank)bank).StayTimeArray));
        }

        [Fact]
        public void PinCodeAndPinCountFollowTheBankFilter()
        {
            var gs = new GsFlash();
            // With no input functions set, the code is zero and exactly one bank is selectable.
            Assert.Equal((0, 1), (gs.PinCode(), gs.PinCount()));
            // Pins 9/10 and 13/14 carry input pairs; pins 11 alone and a muting pair select nothing.
            (gs.Ios[16].Function, gs.Ios[17].Function) = (PinIo.INPUT1, PinIo.INPUT2);
            (gs.Ios[20].Function, gs.Ios[21].Function) = (PinIo.INPUT5, PinIo.INPUT6);
            gs.Ios[18].Function = PinIo.INPUT3;
            (gs.Ios[22].Function, gs.Ios[23].Function) = (PinIo.MUTE2, PinIo.MUTE2B);
            // 0b101 lists banks 0, 1, 4 and 5.
            Assert.Equal((0b101, 4), (gs.PinCode(), gs.PinCount()));

            var vb = new VbFlash();
            // In each asserted case the count is 2 raised to the number of set bits: 0 gives 1,
            // 0b101 gives 4, and 0b111 gives 8, which a new VB image already has.
            Assert.Equal((0b111, 8), (vb.PinCode(), vb.PinCount()));
        }
    }
}

/*
 * Checks the area-shape geometry of DwHelper and AreaObj, which needs no drawing surface. It
 * covers picking the nearest vertex, resampling an outline, turning a rectangle into corners, the
 * limit view and editing points.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.DwMask;
using LiDarHelper.BinObj.DwScott;
using Xunit;

namespace SafetyDesigner.Tests
{
    /// <summary>The geometry rules of the area shapes, which need no drawing surface.</summary>
    public class ShapeTests
    {
        /// <summary>
        /// The cases measure distance to the nearest vertex: 9 to (0,0), about 8.06 to (20,0) and 8
        /// to (0,30). The point (10,15) is about 18 from every vertex, so -1 is returned.
        /// </summary>
        [Theory]
        [InlineData(9, 0, 0)]
        [InlineData(12, 1, 1)]
        [InlineData(0, 22, 2)]
        [InlineData(10, 15, -1)]
        public void PressPicksTheNearestVertexWithinTenPixels(float x, float y, int picked)
        {
            var pixels = new List<PointF> { new PointF(0, 0), new PointF(20, 0), new PointF(0, 30) };
            Assert.Equal(picked, DwHelper.GetNearestPoint(pixels, x, y));
        }

        [Fact]
        public void OutlineIsResampledEvenlyAlongItsClosedEdges()
        {
            var polygon = new List<DwPoint> { new DwPoint(0f, 0f, 0f), new DwPoint(2f, 0f, 0f), new DwPoint(2f, 2f, 0f), new DwPoint(0f, 2f, 0f) };
            // The square's perimeter is 8, so eight samples fall one unit apart. They start at
            // (0,0), go around the closed edges, and are renumbered 0 to 7.
            DwHelper.RebufferDwOutline(ref polygon, 8);
            Assert.Equal(new[] { 0, 1, 2, 2, 2, 1, 0, 0 }, polygon.Select(p => (int)System.Math.Round(p.X)));
            Assert.Equal(new[] { 0, 0, 0, 1, 2, 2, 2, 1 }, polygon.Select(p => (int)System.Math.Round(p.Y)));
            Assert.Equal(Enumerable.Range(0, 8), polygon.Select(p => (int)p.Index));
        }

        [Fact]
        public void RectangleEditBecomesFourNumberedCornersAndTheLimitViewFramesThem()
        {
            var area = new AreaObj { Mask = new DmRect() };
            area.UpdateDiagInfo(new ADiag { fLeftX = -1, fRightX = 2, fTopZ = 3, fBottomZ = 1 });
            // The corners run bottom-left, top-left, top-right, bottom-right, using fLeftX/fRightX
            // for X and fBottomZ/fTopZ for Y.
            Assert.Equal(new[] { (0, -1f, 1f), (1, -1f, 3f), (2, 2f, 3f), (3, 2f, 1f) }, area.Mask.Masks.Select(p => ((int)p.Index, p.X, p.Y)));
            // The limit view adds one unit on each side of the corners: X from −1..2 becomes
            // −2..3, and Y from 1..3 becomes 0..4.
            area.SetLimit(true);
            Assert.Equal(new[] { -2f, 3f, 0f, 4f }, new[] { area.XMin, area.XMax, area.YMin, area.YMax });
            area.SetLimit(false);
            // Without the limit view, the bounds are a fixed ±5.
            Assert.Equal(new[] { -5f, 5f, -5f, 5f }, new[] { area.XMin, area.XMax, area.YMin, area.YMax });
        }

        [Fact]
        public void HitPointsAppendOnlyAtTheEndAndLinePointsRenumberOnRemoval()
        {
            var area = new AreaObj();
            Assert.True(area.ChangePoint(1, 1, 0));
            // Index 2 is past the end of a one-point list, so the call is refused. Index 0 then
            // replaces the existing point, which leaves a single point.
            Assert.False(area.ChangePoint(2, 2, 2));
            Assert.True(area.ChangePoint(3, 3, 0));
            Assert.Equal((3f, 3f), (area.Point.Single().X, area.Point.Single().Y));

            var line = new DmLine { Masks = { new DwPoint(0, 0, 0), new DwPoint(1, 1, 1), new DwPoint(2, 2, 2) } };
            // After index 1 is removed, the point with X 2 takes index 1.
            Assert.True(((IRemove)line).Remove(1));
            Assert.Equal(new[] { (0, 0f), (1, 2f) }, line.Masks.Select(p => ((int)p.Index, p.X)));
        }
    }
}

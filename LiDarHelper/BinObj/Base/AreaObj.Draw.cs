using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using LiDarHelper.BinObj.DwMask;
using LiDarHelper.BinObj.DwScott;

namespace LiDarHelper.BinObj.Base
{
    /// <summary>
    /// What the area shapes (SafetyLib.Dalvelor) draw and test: the view limits, the hit-test
    /// points and hits, the outline colours and the name.
    /// </summary>
    public partial class AreaObj
    {
        private bool limit;

        /// <summary>Name drawn beside the outline when <see cref="AreaProperty.ShowName"/> is set.</summary>
        public string Name { get; set; } = "";

        public AreaColors Color { get; } = new AreaColors();

        public AreaProperty Property { get; } = new AreaProperty();

        /// <summary>Where the points came from: an outline taken from the live cloud, or drawn.</summary>
        public AreaSource Source => Mask is DmOutline ? AreaSource.Cloud : AreaSource.Drawn;

        /// <summary>Hit-test points, numbered 0..n-1, with their hit counters.</summary>
        public List<DwPoint> Point { get; set; } = new List<DwPoint>();

        /// <summary>Hit-test points in axis units.</summary>
        public List<DwPoint> AxisArea { get; set; } = new List<DwPoint>();

        /// <summary>Hit-test outline, closed by the shape when drawn.</summary>
        public List<DwPoint> ScreenArea { get; set; } = new List<DwPoint>();

        /// <summary>Hits reported inside the area.</summary>
        public List<PointF> Hits { get; } = new List<PointF>();

        /// <summary>Raw scanner hits shown for debugging.</summary>
        public List<PointF> DebugHit { get; } = new List<PointF>();

        public LockedHits LHits { get; } = new LockedHits();

        /// <summary>
        /// With the limit set the view box is the box around the area's points with 1 m to spare;
        /// without it, or with no points, it is 5 m each way, the view PclView starts with.
        /// </summary>
        public void SetLimit(bool value) => limit = value;

        public float XMin => Box() ? Mask.Masks.Min(p => p.X) - 1 : -5;
        public float XMax => Box() ? Mask.Masks.Max(p => p.X) + 1 : 5;
        public float YMin => Box() ? Mask.Masks.Min(p => p.Y) - 1 : -5;
        public float YMax => Box() ? Mask.Masks.Max(p => p.Y) + 1 : 5;

        private bool Box() => limit && Mask.Masks.Count > 0;

        /// <summary>Moves hit-test point index to (x, y); index Count appends it. False past that.</summary>
        public bool ChangePoint(float x, float y, int index)
        {
            if (index < 0 || index > Point.Count) return false;
            if (index == Point.Count)
                Point.Add(new DwPoint((short)index, x, y));
            else
            {
                Point[index].X = x;
                Point[index].Y = y;
            }

            return true;
        }

        /// <summary>A sector masks a state (an angle range); every other shape fences a field.</summary>
        public AREA_TYPE GetAreaType() => Mask is DmSector ? AREA_TYPE.STATE : AREA_TYPE.FIELD;

        /// <summary>
        /// Makes the mask the rectangle of the edges' left and right X and top and bottom Z (the
        /// plot's Y): corners lower-left, upper-left, upper-right, lower-right, numbered 0 to 3.
        /// </summary>
        public void UpdateDiagInfo(ADiag diag)
        {
            Mask.Masks = new List<DwPoint>
            {
                new DwPoint(0, diag.fLeftX, diag.fBottomZ), new DwPoint(1, diag.fLeftX, diag.fTopZ),
                new DwPoint(2, diag.fRightX, diag.fTopZ), new DwPoint(3, diag.fRightX, diag.fBottomZ)
            };
        }
    }

    public enum AreaSource
    {
        Drawn,
        Cloud
    }

    public class AreaColors
    {
        public AreaPointColors PointColors { get; } = new AreaPointColors();
    }

    public class AreaPointColors
    {
        public Color OutlineColor { get; set; } = System.Drawing.Color.DimGray;
        public Color Text { get; set; } = System.Drawing.Color.Black;
    }

    public class AreaProperty
    {
        public bool ShowName { get; set; }
    }

    /// <summary>Hits counted by the scanner; read between Lock and Unlock.</summary>
    public class LockedHits
    {
        public List<PointF> HitItem { get; } = new List<PointF>();

        public void Lock() => Monitor.Enter(HitItem);

        public void Unlock() => Monitor.Exit(HitItem);
    }
}

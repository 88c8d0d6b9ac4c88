using LiDarHelper.BinObj.Base;
using LiDarHelper.LiDarObject.LPoint;

namespace LiDarHelper.BinObj.DwMask
{
    /// <summary>Outline taken from a live point cloud.</summary>
    public class DmOutline : DmBase, IRemove
    {
        /// <summary>Used when an image is read.</summary>
        private DmOutline()
        {
        }

        /// <summary>
        /// One point per measured point (R above 0) of the frame's first cloud, numbered from 0.
        /// Y is negated as PclView plots the cloud, so the outline lies on the points shown.
        /// </summary>
        public DmOutline(CloudFrame cf)
        {
            if (cf?.PointClouds == null || cf.PointClouds.Count == 0) return;
            foreach (var p in cf.PointClouds[0])
                if (p.R > 0) Masks.Add(new DwPoint((short)Masks.Count, p.X, -p.Y));
        }

        bool IRemove.Remove(int index) => RemovePoint(index);
    }
}

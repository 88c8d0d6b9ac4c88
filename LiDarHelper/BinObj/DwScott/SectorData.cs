using System;

namespace LiDarHelper.BinObj.DwScott
{
    /// <summary>What an area's mask stands for: a state (an angle range) or a field.</summary>
    public enum AREA_TYPE
    {
        STATE,
        FIELD
    }

    public static class LibEnum
    {
        /// <summary>Which size of a mask: its farthest point or its first point.</summary>
        public enum LineType
        {
            MASKLINE_MAX,
            MASKLINE_FIRST
        }
    }

    public static class MaskConstants
    {
        public const float fPiOver18F = (float)(Math.PI / 18);
    }

    /// <summary>
    /// Angles of the sector masks, in degrees from the X axis, and the scanner's reach: the
    /// state mask and the field mask each span their angle plus their field of view.
    /// </summary>
    public class PlotFormData
    {
        private static readonly PlotFormData instance = new PlotFormData();

        public float m_impMaskStateAngle = -45;
        public float m_impMaskFovAngle = 270;
        public float m_impMaskFieldAngle = -45;
        public float m_impMaskFieldFovAngle = 270;

        public static PlotFormData Instance() => instance;

        /// <summary>Farthest reach of the field of view: 30 m, the farthest point an area takes.</summary>
        public double GetFovMaxLength() => 30;
    }
}

// Stand-in for Unity's UnityEngine.Rect, written from the game's callers.
using System.Globalization;

namespace UnityEngine
{
    public struct Rect
    {
        private float m_XMin, m_YMin, m_Width, m_Height;

        public Rect(float x, float y, float width, float height) { m_XMin = x; m_YMin = y; m_Width = width; m_Height = height; }

        /// <summary>
        /// Read-only here, unlike Unity's Rect, whose position and size can be set.
        /// </summary>
        public float x { get => m_XMin; }
        public float y { get => m_YMin; }
        public float width { get => m_Width; }
        public float height { get => m_Height; }
        public float xMax { get => m_Width + m_XMin; }
        public float yMax { get => m_Height + m_YMin; }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture,
            "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
    }
}

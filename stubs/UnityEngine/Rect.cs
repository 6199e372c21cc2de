// Stand-in for Unity's Rect: an axis-aligned 2D rectangle (camera viewports). Kept as four plain
// fields so serialized values load by name.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}

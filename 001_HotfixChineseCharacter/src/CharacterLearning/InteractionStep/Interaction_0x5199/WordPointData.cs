using UnityEngine;

namespace ChineseCharacters
{
    /// <summary>
    /// One sample point of a character stroke: its place in the stroke list and on the stroke line,
    /// its position on the model and projected onto the writing plane, and the write progress there.
    /// </summary>
    public class WordPointData
    {
        public int Index;
        public int LineIndex;
        public Vector3 OriginalPosition;
        public Vector3 ProjectPosition;
        public float Progress;
    }
}

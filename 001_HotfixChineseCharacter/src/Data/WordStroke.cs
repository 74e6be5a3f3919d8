/*
 * Plain data: an array of strokes, each an ordered Vector3 point array.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.Data
{
    public class WordStroke
    {
        public class Stroke
        {
            public Vector3[] points;
        }
        public Stroke[] strokes;
    }
}

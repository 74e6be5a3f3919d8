/*
 * Plain data for free-writing checks: an array of WordStrokeData entries, each with per-point
 * offset distances, a skip-last-point flag and a min/max rate.
 */
namespace Hotfix.ChineseCharacter.Data
{
    /// <summary>
    /// 自由书写判定
    /// </summary>
    public class FreeWriteWordData
    {
        public class WordStrokeData
        {
            public float[] pointOffsetDistance;

            public bool isIgnoreLastPoint;
            
            public float maxRate;
            
            public float minRate;
        }

        public WordStrokeData[] wordStrokeDatas;
    }
}

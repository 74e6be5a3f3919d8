/*
 * Holds one float constant, KITE_DIAMATER, set to 1.1.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class HlParkConstName
    {
        /// <summary>
        /// 放风筝的轨迹检测圆的直径
        /// </summary>
        public const float KITE_DIAMATER = 1.1f;
    }
}

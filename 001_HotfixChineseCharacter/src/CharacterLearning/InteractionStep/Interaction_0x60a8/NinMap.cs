/*
 * Data holders: a NinListJson holds a list of NinMap, and each NinMap pairs a list of coordinate
 * vectors with a list of target gift index pairs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x60a8
{
    public class NinMap
    {
        /// <summary>
        /// 地图左下角为0,0，
        /// 右下角为1,0
        /// </summary>
        public List<Vector3> coordinateList = new List<Vector3>();
        public List<Vector2> targetGiftIndexList = new List<Vector2>();
    }

    public class NinListJson
    {
        public List<NinMap> mapList = new List<NinMap>();
    }
}

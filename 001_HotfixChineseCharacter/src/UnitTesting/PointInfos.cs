/*
 * Holds one route point's position, euler angles and transform.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class PointInfos
    {
        public Vector3 pos;
        public Vector3 angle;
        public Transform transform;
    }
}

/*
 * Holds one turntable gift entry built through the constructor: count, rate and the three angles
 * are readonly and fixed once built, while giftType and toolType stay assignable, with toolType
 * defaulting to HlToolDes.空位.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerGiftData
    {
        public HlTowerTurnTableGiftType giftType;
        public readonly int count;
        public readonly int rate;
        public readonly float minAngle;
        public readonly float maxAngle;
        public readonly float effectAngle;
        public HlToolDes toolType;

        public HlTowerGiftData(HlTowerTurnTableGiftType type, int c, int r, float minA, float maxA, float eAngle,
            HlToolDes tType = HlToolDes.空位)
        {
            giftType = type;
            count = c;
            rate = r;
            minAngle = minA;
            maxAngle = maxA;
            effectAngle = eAngle;
            toolType = tType;
        }
    }
}

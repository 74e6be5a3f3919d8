/*
 * Holds one page item's animation settings: side, show type, delays, start and end positions, and
 * the show and disappear timing. The defaults are 0.5 s with OutBack to show and 0.3 s with InBack
 * to disappear.
 */
using Babybus;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// 页面元素信息类，用于控制页面元素动画播放
    /// </summary>
    public class PageItemInfo
    {
        public PageItemSide side;
        public PageItemShowType showType;
        public float showDelay;
        public float disappearDelay;
        public Vector3 startPos;
        public Vector3 endPos;
        public float showDuration = 0.5f;
        public Ease showTweenEase = Ease.OutBack;
        public float disappearDuration = 0.3f;
        public Ease disappearTweenEase = Ease.InBack;
        public GameObject[] showAfterItemShowObjs;
        public Vector2 sizeRange = new Vector2(0, 1);
    }
}

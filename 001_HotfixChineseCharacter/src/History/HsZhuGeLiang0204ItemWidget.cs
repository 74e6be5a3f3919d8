/*
 * Holds the scene object assigned to an answer item and makes it the base widget's shake target,
 * with a shake of 0.1 on X and Y and none on Z.
 */
using UnityEngine;
using App.Main;
using DG.Tweening;
using UnityEngine.Animations;
using ILRuntime.Redstone;
using UnityEngine.Timeline;
using UnityEngine.Events;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhuGeLiang0204ItemWidget : HsGameItemBaseWidget
    {
        public Transform StrawTran { get; private set; }

        protected HsZhuGeLiang0204ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            StrawTran = item;
            _shakeVec3 = new Vector3(0.1f, 0.1f, 0f);
            _shakeTran = item;
        }
    }
}

/*
 * Item widget holding the stone instance for the 0404 block. SetItem places the stone at its
 * parent's origin with zero rotation and scale 350 and records that pose. ShowItem restores the
 * pose, because a right answer moves the stone, scales it up and then hides it by zero scale.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiuChangCheng0404ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        private Vector3   _oriScle;
        private Vector3   _oriPos;
        private Quaternion _oriRot;

        protected HsXiuChangCheng0404ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Effect              =  item;
            item.localPosition  =  Vector3.zero;
            item.localEulerAngles =  Vector3.zero;
            item.localScale     =  Vector3.one * 350f;
            _oriScle            =  Effect.localScale;
            _oriPos             =  Effect.localPosition;
            // World rotation is saved and restored, unlike position and scale, which are local.
            _oriRot             =  Effect.rotation;
            _shakeTran          =  item;
        }
        public override void ShowItem()
        {
            Effect.localPosition = _oriPos;
            Effect.localScale    = _oriScle;
            Effect.rotation      = _oriRot;
            base.ShowItem();
        }
    }
}

/*
 * Item widget whose answer choice is shown as a bone in the scene. SetItem records the bone's
 * starting position and scale and hides it at zero scale; ShowItem puts it back and grows it to
 * that scale, and Hide zeroes it again. The bone is also the transform the base class shakes.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCangJie0404ItemWidget : HsGameItemBaseWidget
    {
        public Transform BoneTransform { get; private set; }
        private Vector3 _oriPos;
        private Vector3 _oriScale;

        protected HsCangJie0404ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            BoneTransform = item;
            _oriPos = BoneTransform.localPosition;
            _oriScale = BoneTransform.localScale;
            BoneTransform.localScale = Vector3.zero;
            _shakeTran = item;
            _shakeVec3 = new Vector3(0.2f, 0.2f, 0);
        }

        public override void ShowItem()
        {
            base.ShowItem();
            // The answer animation moves the bone along a path, so its stored position is
            // reapplied before it grows back.
            BoneTransform.localPosition = _oriPos;
            BoneTransform.DOScale(_oriScale, 0.3f).SetLink(BoneTransform.gameObject);
        }

        public override void Hide()
        {
            base.Hide();
            if (BoneTransform != null)
            {
                BoneTransform.localScale = Vector3.zero;
            }
        }
    }
}

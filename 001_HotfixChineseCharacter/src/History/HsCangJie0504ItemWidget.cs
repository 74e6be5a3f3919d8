/*
 * SetItem records a scene bone's local pose and hides it at scale zero. ShowItem restores the
 * bone's position and rotation at once and grows it back to its recorded scale over 0.5 s. Hide
 * collapses it again.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCangJie0504ItemWidget : HsGameItemBaseWidget
    {
        private Vector3 _oriPos, _oriScale;
        private Quaternion _oriQua;
        
        public Transform Bone { get; private set; }

        protected HsCangJie0504ItemWidget(Transform transform) : base(transform)
        { }

        public void SetItem(Transform item)
        {
            Bone = item;
            _oriPos = Bone.localPosition;
            _oriScale = Bone.localScale;
            _oriQua = Bone.localRotation;
            _shakeVec3 = new Vector3(0.1f, 0.1f,0);
            _shakeTran = item;
            Bone.localScale = Vector3.zero;
        }

        public override void ShowItem()
        {
            base.ShowItem();
            Bone.localPosition = _oriPos;
            Bone.localRotation = _oriQua;
            Bone.DOScale(_oriScale, 0.5f).SetLink(Bone.gameObject);
        }

        public override void Hide()
        {
            base.Hide();
            // Bone is set only in SetItem, so a Hide before SetItem skips the collapse.
            if (Bone != null)
            {
                Bone.localScale = Vector3.zero;
            }
        }
    }
}

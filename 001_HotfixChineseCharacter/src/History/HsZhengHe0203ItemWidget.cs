/*
 * Binds a widget to its box's Animator and flying effect child, keeping the effect's local
 * position and scale so ShowItem can undo the rise, shrink and flight. SetItem must run before
 * ShowItem.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhengHe0203ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }

        public Animator Anim { get; private set; }

        private Vector3 _oriPos;
        private Vector3 _oriScale;
        protected  HsZhengHe0203ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Anim = item.GetComponent<Animator>();
            Effect = item.Find("新汉字-戚继光关卡-炮弹");
            _oriPos = Effect.localPosition;
            _oriScale = Effect.localScale;
            // The shake is applied to the box transform, not to the widget.
            _shakeVec3 = new Vector3(0.3f, 0, 0.3f);
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            base.ShowItem();
            Effect.localPosition = _oriPos;
            Effect.localScale = _oriScale;
            Effect.gameObject.SetActive(true);
        }
    }
}

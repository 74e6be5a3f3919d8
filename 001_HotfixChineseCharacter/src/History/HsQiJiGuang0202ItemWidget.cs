/*
 * Holds the animator, flying effect and screen-position marker of one scene item. Each time the
 * item is shown, it restores the effect's local position and scale, undoing the fly-and-shrink
 * applied when the item is answered.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQiJiGuang0202ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        public Animator Anim { get; private set; }
        public Transform Pos { get; private set; }
        
        private Vector3 _oriPos;
        private Vector3 _oriScale;
        protected HsQiJiGuang0202ItemWidget(Transform transform) : base(transform)
        {
            
        }

        public void SetItem(Transform item)
        {
            Anim = item.GetComponent<Animator>();
            Effect = item.Find("新汉字-戚继光-火药");
            Pos = item.Find("选项位置");
            _oriPos = Effect.localPosition;
            _oriScale = Effect.localScale;
             // The shake fields from the base widget are pointed at the animator's transform, with
             // an x/z offset of 0.3.
             _shakeVec3 = new Vector3(0.3f, 0, 0.3f);
             _shakeTran = Anim.transform;

        }

        public override void ShowItem()
        {
            // SetItem must run first, since Effect stays null until then.
            Effect.localPosition = _oriPos;
            Effect.localScale = _oriScale;
            base.ShowItem();

        }
    }
}

/*
 * Tweens the widget's own transform between the pose it had when initialized and a second target
 * pose, using DOTween with either linear or default easing. OnInit must run first: it records the
 * starting world position and rotation and, unless changeLocal is set, converts the local-space
 * target into world space so that later tweens can work in world coordinates. Each move call first
 * kills any running tweens on the transform and links its new tweens to the transform's
 * GameObject.
 */
using DG.Tweening;

using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x524d
{
    public class ItemRotAndPosFix : BaseWidgetWithSObject
    {
        public Transform ItemTrans { get; private set; }
        public Vector3 changePos=new Vector3(0,9.599f,-7.867f);
        public Vector3 changeRot=new Vector3(67.882f,0,0);
        public bool changeLocal;

        private Vector3 _oriPos;
        private Vector3 _oriRot;

        public void OnInit()
        {
            _oriPos=ItemTrans.position;
            _oriRot = ItemTrans.eulerAngles;
            // The code briefly assigns the local target, reads back its world equivalent, and then
            // restores the original pose. For example, under an unrotated, unscaled parent at
            // (0,1,0), the default local (0,9.599,-7.867) becomes world (0,10.599,-7.867).
            if (!changeLocal)
            {
                ItemTrans.localPosition = changePos;
                changePos = ItemTrans.position;
                ItemTrans.position = _oriPos;
                ItemTrans.localEulerAngles = changeRot;
                changeRot = ItemTrans.eulerAngles;
                ItemTrans.eulerAngles = _oriRot;
            }
        }

        public void ChangeToOri(float d)
        {
            ItemTrans.DOKill();
            // A zero duration snaps straight to the recorded pose instead of starting a tween.
            if (d==0)
            {
                ItemTrans.position = _oriPos;
                ItemTrans.eulerAngles = _oriRot;
                return;
            }
            ItemTrans.DOMove(_oriPos,d).SetEase(Ease.Linear).SetLink(ItemTrans.gameObject);
            ItemTrans.DORotate(_oriRot,d).SetEase(Ease.Linear).SetLink(ItemTrans.gameObject);
        }
        public void ChangeToOriNoEase(float d)
        {
            ItemTrans.DOKill();
            if (d == 0)
            {
                ItemTrans.position = _oriPos;
                ItemTrans.eulerAngles = _oriRot;
                return;
            }
            ItemTrans.DOMove(_oriPos,d).SetLink(ItemTrans.gameObject);
            ItemTrans.DORotate(_oriRot,d).SetLink(ItemTrans.gameObject);
        }

        public void ChangeToChange(float d)
        {
            ItemTrans.DOKill();
            // With changeLocal set, the target stays in parent space because OnInit skipped the
            // world conversion.
            if (changeLocal)
            {
                ItemTrans.DOLocalMove(changePos,d).SetEase(Ease.Linear).SetLink(ItemTrans.gameObject);
                ItemTrans.DOLocalRotate(changeRot,d).SetEase(Ease.Linear).SetLink(ItemTrans.gameObject);
                return;
            }
            ItemTrans.DOMove(changePos,d).SetEase(Ease.Linear).SetLink(ItemTrans.gameObject);
            ItemTrans.DORotate(changeRot,d).SetEase(Ease.Linear).SetLink(ItemTrans.gameObject);
        }

        public void ChangeToChangeNoEase(float d)
        {
            ItemTrans.DOKill();
            if (changeLocal)
            {
                ItemTrans.DOLocalMove(changePos,d).SetLink(ItemTrans.gameObject);
                ItemTrans.DOLocalRotate(changeRot,d).SetLink(ItemTrans.gameObject);
                return;
            }
            ItemTrans.DOMove(changePos,d).SetLink(ItemTrans.gameObject);
            ItemTrans.DORotate(changeRot,d).SetLink(ItemTrans.gameObject);
        }

        

        #region 节点查找

        protected ItemRotAndPosFix(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            ItemTrans = transform;
        }

        #endregion

        public void FindOutside(Transform outParent) { }
    }
}

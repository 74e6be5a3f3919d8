/*
 * Holds an item's starting world pose and a target pose and tweens the item between them. OnInit
 * must run once before any move, because it saves the start pose and fixes what space the target
 * is in.
 */
using UnityEngine;
using DG.Tweening;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8282
{
    public class ItemRotAndPosFix : BaseWidgetWithSObject
    {
        public Transform itemTrans;
        public Vector3 changePos;
        public Vector3 changeRot;
        public bool changeLocal;

        Vector3 _oriPos;
        Vector3 _oriRot;


        public void OnInit()
        {
            // The start pose is always saved in world space, which is the space the return moves
            // tween in.
            _oriPos = itemTrans.position;
            _oriRot = itemTrans.eulerAngles;
            if (!changeLocal)
            {
                // If the target is meant in world space, it is applied as a local value for a
                // moment, read back as world, and the item is put back. A parent at world (10,0,0)
                // with no rotation or scale turns changePos (0,1,0) into (10,1,0). Calling OnInit
                // again would convert values that are already in world space.
                itemTrans.localPosition = changePos;
                changePos = itemTrans.position;
                itemTrans.position = _oriPos;
                itemTrans.localEulerAngles = changeRot;
                changeRot = itemTrans.eulerAngles;
                itemTrans.eulerAngles = _oriRot;
            }
        }

        public void ChangeToOri(float d)
        {
            // Ongoing tweens on the item are killed so an earlier move cannot fight the new one.
            itemTrans.DOKill();
            // A duration of 0 snaps straight back instead of tweening.
            if(d == 0)
            {
                itemTrans.position = _oriPos;
                itemTrans.eulerAngles = _oriRot;
                return;
            }
            itemTrans.DOMove(_oriPos, d).SetEase(Ease.Linear).SetLink(itemTrans.gameObject);
            itemTrans.DORotate(_oriRot, d).SetEase(Ease.Linear).SetLink(itemTrans.gameObject);
        }

        public void ChangeToOriNoEase(float d)
        {
            itemTrans.DOKill();
            if (d == 0)
            {
                itemTrans.position = _oriPos;
                itemTrans.eulerAngles = _oriRot;
                return;
            }
            // Same as ChangeToOri but keeps DOTween's default ease instead of linear.
            itemTrans.DOMove(_oriPos, d).SetLink(itemTrans.gameObject);
            itemTrans.DORotate(_oriRot, d).SetLink(itemTrans.gameObject);
        }
        public void ChangeToChange(float d)
        {
            itemTrans.DOKill();
            // Local tweens are used only when changeLocal is set; otherwise changePos and
            // changeRot already hold world values from OnInit.
            if (changeLocal)
            {
                itemTrans.DOLocalMove(changePos, d).SetEase(Ease.Linear).SetLink(itemTrans.gameObject);
                itemTrans.DOLocalRotate(changeRot, d).SetEase(Ease.Linear).SetLink(itemTrans.gameObject);
            }
            else
            {
                itemTrans.DOMove(changePos, d).SetEase(Ease.Linear).SetLink(itemTrans.gameObject);
                itemTrans.DORotate(changeRot, d).SetEase(Ease.Linear).SetLink(itemTrans.gameObject);
            }
        }

        public void ChangeToChangeNoEase(float d)
        {
            itemTrans.DOKill();
            if (changeLocal)
            {
                itemTrans.DOLocalMove(changePos, d).SetLink(itemTrans.gameObject);
                itemTrans.DOLocalRotate(changeRot, d).SetLink(itemTrans.gameObject);
            }
            else
            {
                itemTrans.DOMove(changePos, d).SetLink(itemTrans.gameObject);
                itemTrans.DORotate(changeRot, d).SetLink(itemTrans.gameObject);
            }
        }

        protected ItemRotAndPosFix(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent) { }
    }
}

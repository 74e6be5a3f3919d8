/*
 * Manages the knife model on an answer widget. SetItem fixes and remembers its local pose.
 * KnifeMoveTo flies the knife to a world target under a temporary parent, then returns it hidden
 * with that pose restored before running the caller's callback.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSaoLiuHe0304ItemWidget : HsGameItemBaseWidget
    {
        public Transform Knife { get; private set; }
        Vector3 _oriRot;
        Vector3 _oriPos;
        Vector3 _oriScale;
        protected HsSaoLiuHe0304ItemWidget(Transform transform) : base(transform)
        {
        }
        /// <summary>
        /// Called by the block right after instantiating the knife under this widget; KnifeMoveTo
        /// restores the pose set here.
        /// </summary>
        public void SetItem(Transform item)
        {
            Knife = item;
            Knife.localPosition = new Vector3(0,0,30.9f);
            Knife.localEulerAngles = new Vector3(-135,90,-90);
            Knife.localScale = Vector3.one * 420;
            _oriRot = Knife.localEulerAngles;
            _oriPos = Knife.localPosition;
            _oriScale = Knife.localScale;
            // Points the base widget's shake target at the knife.
            _shakeTran = item;
        }
        public override void ShowItem()
        {
            Knife.gameObject.SetActive(true);
            base.ShowItem();
        }
        public void KnifeMoveTo(Vector3 targetPosition, Vector3 targetRotation, Transform tempParent, Action callback)
        {
            // SetParent keeps the world pose, so both 0.5 s tweens start from the knife's current
            // place; the callback follows only the move's completion.
            Knife.SetParent(tempParent);
            Knife.DORotate(targetRotation, 0.5f).SetLink(Knife.gameObject);
            Knife.DOMove(targetPosition, 0.5f).SetLink(Knife.gameObject).OnComplete(() =>
            {
                Knife.SetParent(transform);
                Knife.gameObject.SetActive(false);
                Knife.localPosition = _oriPos;
                Knife.localEulerAngles = _oriRot;
                Knife.localScale = _oriScale;
                callback?.Invoke();
            });
        }
    }
}

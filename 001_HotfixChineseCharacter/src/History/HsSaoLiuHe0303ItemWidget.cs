/*
 * Holds the brush object an answer item carries and flies it to a point in the scene on request.
 * SetItem fixes and records the brush's resting pose, and ShowItem reactivates it.
 * WritingBrushMoveTo moves it, then restores and hides it before running the callback.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSaoLiuHe0303ItemWidget : HsGameItemBaseWidget
    {
        public Transform WritingBrush { get; private set; }

        private Vector3 _writingBrushOriginalPos;
        private Vector3 _writingBrushOriginalScale;
        private Vector3 _writingBrushOriginalRot;
        protected HsSaoLiuHe0303ItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// The pose set here is also stored, so every flight ends with the brush back in this exact
        /// local pose.
        /// </summary>
        public void SetItem(Transform item)
        {
            WritingBrush = item;
            item.localPosition = new Vector3(0, 0, 50);
            item.localEulerAngles = new Vector3(0, 0, -26);
            item.localScale = Vector3.one*420;
            _writingBrushOriginalScale = WritingBrush.localScale;
            _writingBrushOriginalPos = WritingBrush.localPosition;
            _writingBrushOriginalRot = WritingBrush.localEulerAngles;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            WritingBrush.gameObject.SetActive(true);
            base.ShowItem();
        }

        public void WritingBrushMoveTo(Vector3 targetPosition, Vector3 targetRotation, Transform tempParent,Action callback)
        {
            // SetParent keeps the world pose by default, so the 0.5 s world-space tweens start
            // from where the brush is shown. Rotation and move run together, but only the move's
            // completion triggers the restore.
            WritingBrush.SetParent(tempParent);
            WritingBrush.DORotate(targetRotation, 0.5f).SetLink(WritingBrush.gameObject);
            WritingBrush.DOMove(targetPosition, 0.5f).SetLink(WritingBrush.gameObject).OnComplete((() =>
            {
                // Restoring and hiding before the callback leaves the item ready for ShowItem. If
                // the brush is destroyed mid-flight, SetLink kills the tween and the callback
                // never runs.
                WritingBrush.SetParent(transform);
                WritingBrush.localPosition = _writingBrushOriginalPos;
                WritingBrush.localScale = _writingBrushOriginalScale;
                WritingBrush.localEulerAngles = _writingBrushOriginalRot;
                WritingBrush.gameObject.SetActive(false);
                callback?.Invoke();
            }));
        }
    }
    
}

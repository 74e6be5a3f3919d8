/*
 * Hides the tracked transform by shrinking it to zero scale and brings it back by restoring its
 * recorded position and tweening to its recorded scale. SetItem must run before ShowItem or
 * SelectWrong, because it records the scale and position those methods restore.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 游戏物体显隐控制
    /// </summary>
    public class HsLeiZu0104ItemWidget : HsGameItemBaseWidget
    {
        public Transform Apple { get; private set; }

        private Vector3 _oriScle;

        private Vector3 _oriPos;

        protected HsLeiZu0104ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Apple = item;
            _oriScle = Apple.localScale;
            _oriPos = Apple.localPosition;
            _shakeVec3 = new Vector3(0.1f, 0.1f, 0);
            _shakeTran = item;
            Apple.localScale = Vector3.zero;
        }

        public override void ShowItem()
        {
            Apple.localPosition = _oriPos;
            Apple.DOScale(_oriScle, 0.3f).SetLink(Apple.gameObject);
            base.ShowItem();
        }

        public override void Hide()
        {
            base.Hide();
            // Hide can run before SetItem has assigned the transform.
            if (Apple != null)
                Apple.localScale = Vector3.zero;
        }

        public override void SelectWrong(Action callback)
        {
            base.SelectWrong(() =>
            {
                // The recorded position is restored before the caller's callback runs.
                Apple.transform.localPosition = _oriPos;
                callback?.Invoke();
            });
        }
    }
}

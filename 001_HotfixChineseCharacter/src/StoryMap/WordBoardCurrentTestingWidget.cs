/*
 * Pulses a word board's scale while shown and moves the Vip object to a fixed local spot before
 * the base ShowRightUp runs; it binds no lesson text of its own.
 */
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardCurrentTestingWidget : WordBoardBaseWidget
    {
        protected WordBoardCurrentTestingWidget(Transform transform) : base(transform)
        {
        }

        protected override void OnShowEnd()
        {
            base.OnShowEnd();
            _tweener = transform.DOScale(0.9f, 0.5f);
            _tweener.SetLoops(-1, LoopType.Yoyo);
            _tweener.SetLink(gameObject);
        }

        protected override void OnHideBegin()
        {
            base.OnHideBegin();
            _tweener?.Kill();
        }

        public override void ShowRightUp(bool isShowVip)
        {
            // Set before the base call, which still receives isShowVip unchanged.
            Vip.transform.localPosition = new Vector3(0.8f, 0.64f, 0f);
            base.ShowRightUp(isShowVip);
        }
    }
}

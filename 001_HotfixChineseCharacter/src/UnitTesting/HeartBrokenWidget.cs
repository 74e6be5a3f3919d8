/*
 * Floating "heart broken" text with an effect, recycled through a callback. Initialize caches the
 * text (child 0) and the effect (child 1), and Init stores the return callback. Show restarts the
 * effect and plays one sequence that fades, shrinks and lifts the text from y 44.8 to 76.4. Hide
 * then restores the text's height and 0.7 scale, hides the effect, returns the widget and
 * deactivates it.
 */
using System;
using App.Main;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// 心碎
    /// </summary>
    public class HeartBrokenWidget : BaseWidget
    {
        private float _ori_Y;
        private float _end_Y;
        private TextMeshProUGUI _text;
        private GameObject _effect;
        private Tween _tween;
        private Action<HeartBrokenWidget> _addHeartBrokenCallBack;
        protected override void Initialize()
        {
            _ori_Y = 44.8f;
            _end_Y = 76.4f;
            _text = transform.GetChild(0).GetComponent<TextMeshProUGUI>();
            _effect = transform.GetChild(1).gameObject;
        }

        public void Init(Action<HeartBrokenWidget> addHeartBrokenCallBack)
        {
            _addHeartBrokenCallBack = addHeartBrokenCallBack;
        }
        
        public void Show()
        {
            gameObject.SetActive(true);
            // Killing a running tween lets Show be called again mid-animation without two
            // sequences competing.
            _tween?.Kill();
            EffectManager.ShowHolders(_effect.name ,_effect);
            // The zero-length fade snaps alpha to 1, and the joined 1.2 s fade takes it to 0. All
            // joins start together, so the 1.2 s tweens set when OnComplete runs Hide.
            _tween = DOTween.Sequence().Append(_text.DOFade(1.0f , 0.0f).SetLink(gameObject))
                                             .Join(_text.DOFade(0.0f, 1.2f).SetLink(gameObject))
                                             .Join(_text.DOScale(0.5f, 0.2f).SetLink(gameObject))
                                             .Join(_text.transform.DOLocalMoveY(_end_Y, 1.2f).SetLink(gameObject))
                                              .OnComplete(Hide).SetLink(gameObject);
        }
        
        private void Hide()
        {
            var textTrans = _text.transform;
            textTrans.DOKill();
            _text.DOKill();
            _tween?.Kill();
            var textPos = textTrans.localPosition;
            // Show never sets the starting height, so this reset is where the next rise begins.
            textPos.y = _ori_Y;
            textTrans.localPosition = textPos;
            textTrans.localScale = Vector3.one * 0.7f;
            EffectManager.HideHolders(_effect.name ,_effect);
            // The widget is returned before it is deactivated.
            _addHeartBrokenCallBack?.Invoke(this);
            gameObject.SetActive(false);
        }

        protected HeartBrokenWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}

/*
 * Provides a clickable word tile that fades its mesh material and TextMeshPro text together.
 * Initialize makes both fully transparent at once and registers the click handler. SetInfo
 * supplies the word and the callback. ShowPlot fades the tile in over 0.3 seconds and turns the
 * collider on only when the text fade finishes. HidePlot turns off the collider and clicking at
 * once, before fading out. Every tween is linked to the GameObject, so it stops when that object
 * is destroyed.
 */
using System;
using Babybus.Evo.Gestures;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{

    public class OptionPlotItemWidget : BaseWidget
    {
        private TextMeshPro _textMeshPro;
        private Material _material;
        private BoxCollider _collider;
        private bool _isCanClick;
        private Action<OptionPlotItemWidget> _clickCallback;
        protected override void Initialize()
        {
            base.Initialize();
            // Only the first material is faded.
            _material = transform.GetComponent<MeshRenderer>().materials[0];
            _textMeshPro = transform.GetChild(0).GetComponent<TextMeshPro>();
            _collider = transform.GetComponent<BoxCollider>();
            // A zero-duration fade sets alpha 0 immediately.
            _material.DOFade(0, 0).SetLink(gameObject);
            _textMeshPro.DOFade(0, 0).SetLink(gameObject);
            gameObject.OnClick(OnPointerClick);
        }

        public void SetInfo(Action<OptionPlotItemWidget> clickCallback , string word)
        {
            _clickCallback = clickCallback;
            _textMeshPro.text = word;
        }
        
        public Transform GetTextTf()
        {
            return _textMeshPro.transform;
        }
        
        public void ShowPlot()
        {
            _isCanClick = true;
            _material.DOFade(1, 0.3f).SetEase(Ease.Linear).SetLink(gameObject);
            // The collider is enabled from the text tween's completion, not the material's; both
            // last the same time.
            _textMeshPro.DOFade(1,0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                _collider.enabled = true;
            }).SetLink(gameObject);
        }

        public void HidePlot(float duration = 0.3f)
        {
            // Input is disabled before the fade starts, so a fading tile cannot be clicked.
            _collider.enabled = false;
            _isCanClick = false;
            _material.DOFade(0, duration).SetEase(Ease.Linear).SetLink(gameObject);
            _textMeshPro.DOFade(0,duration).SetEase(Ease.Linear).SetLink(gameObject);
        }

        public void SetCanClick(bool canClick)
        {
            _isCanClick = canClick;
        }
         
        public void OnPointerClick()
        {
            if (!_isCanClick) return;
            _isCanClick = false;
            _clickCallback?.Invoke(this);
        }

        protected OptionPlotItemWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}

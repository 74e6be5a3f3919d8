/*
 * Shows an enemy's health as a shader-driven bar plus a floating damage sprite. InitHp must run
 * first: it records the sprite's rest position and scale and splits the bar's range into equal
 * steps per hit point. SetDisHp sets the damage per hit. Each DisHp call lowers the hit points by
 * that amount, flies the sprite up while fading it, and tweens the bar's _length shader value by
 * one step per point of damage. The bar tween is killed when the widget is disposed.
 */
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandEnemyHpWidget : BaseWidget
    {
        private int _maxHp;
        private int _currentHp;
        private float _fullValue;
        private float _emptyValue;
        private float _currentValue;
        private float _deltaValue;
        private Tween _tween;
        private Color _showColor;
        private Color _hideColor;
        private Vector3 _oriLocalPos;
        private Vector3 _oriLocalScale;
        private MaterialPropertyBlock _materialPropertyBlock;
        private int _disHp;

        public void InitHp(int maxHp)
        {
            _maxHp = maxHp;
            _currentHp = _maxHp;
            _showColor = Color.white;
            _hideColor = new Color(1, 1, 1, 0);
            _oriLocalPos = _disHpRenderer.transform.localPosition;
            _oriLocalScale = _disHpRenderer.transform.localScale;
            _fullValue = -0.44f;
            _emptyValue = 0.26f;
            _currentValue = _fullValue;
            // With maxHp 2, the step is (-0.44 - 0.26) / 2 = -0.35, so the bar value goes -0.44,
            // -0.09, 0.26 as the two hit points are lost. A positive maxHp is expected.
            _deltaValue = (_fullValue - _emptyValue) / _maxHp;
            _materialPropertyBlock = new MaterialPropertyBlock();
            // The renderer's current property block is copied once, so later SetFloat calls keep
            // its other properties.
            _hpRenderer.GetPropertyBlock(_materialPropertyBlock);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_tween != null)
            {
                // Kill(false) stops the bar tween without jumping it to its end value.
                _tween.Kill(false);
                _tween = null;
            }
        }

        public void ShowHp()
        {
            gameObject.SetActive(true);
        }

        public void HideHp()
        {
            gameObject.SetActive(false);
        }

        public void SetDisHp(int disHp)
        {
            // This stays 0 until set, and then DisHp changes no values but still plays the sprite.
            _disHp = disHp;
        }

        public void DisHp()
        {
            _currentHp -= _disHp;
            // Hit points are clamped at 0. The final hit uses a shorter 0.15 second sprite flight
            // instead of 0.35, and the whole widget hides once that flight ends.
            if (_currentHp < 0)
            {
                _currentHp = 0;
            }
            float duration = 0.35f;
            if (_currentHp == 0)
            {
                duration = 0.15f;
            }
            // 飘剑动画
            _disHpRenderer.gameObject.SetActive(true);
            _disHpRenderer.DOColor(_hideColor, duration).SetLink(_disHpRenderer.gameObject);
            _disHpRenderer.transform.DOLocalMoveY(0.9f, duration).SetLink(_disHpRenderer.gameObject);
            _disHpRenderer.transform.DOScale(0.72f, duration).SetLink(_disHpRenderer.gameObject).OnComplete(() =>
            {
                _disHpRenderer.gameObject.SetActive(false);
                // Resetting color, position and scale on completion lets the next DisHp start from
                // the rest state.
                _disHpRenderer.color = _showColor;
                _disHpRenderer.transform.localPosition = _oriLocalPos;
                _disHpRenderer.transform.localScale = _oriLocalScale;
                if (_currentHp == 0)
                {
                    this.gameObject.SetActive(false);
                }
            });
            // 血条动画
            var originValue = _currentValue;
            _currentValue -= _deltaValue * _disHp;
            _tween = DOVirtual.Float(originValue, _currentValue, 0.3f, value =>
                {
                    _materialPropertyBlock.SetFloat("_length", value);
                    _hpRenderer.SetPropertyBlock(_materialPropertyBlock);
                })
                .SetLink(gameObject);
        }
        
        #region 组件获取
        private SpriteRenderer _hpRenderer;
        private SpriteRenderer _disHpRenderer;
        protected HlLandEnemyHpWidget(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();

            this._hpRenderer = FindObject("血条", this.transform).GetComponent<SpriteRenderer>();
            this._disHpRenderer = FindObject("扣血", this.transform).GetComponent<SpriteRenderer>();
        }
        #endregion
    }
}

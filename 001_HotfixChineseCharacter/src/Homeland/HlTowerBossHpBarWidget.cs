/*
 * Draws a floating boss health bar that follows a boss transform on screen and animates damage.
 * UpdateData must run before Show or PlayHit: it sizes the fill from the proxy's boss hp, creates
 * the first damage-effect clone, and picks the follow target and height offset. A coroutine
 * started in Initialize moves the widget every 0.02 s while it is shown. PlayHit writes the
 * reduced hp back to the proxy, tweens the fill width and plays a pooled damage effect that
 * returns itself to the pool when its fade ends.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerBossHpBarWidget : BaseWidget
    {
        private Vector2 _currentSizeDelta;
        /// <summary>
        /// Fill width for one hp point; the width for any hp is this times hp.
        /// </summary>
        private float _hitMoveDelta;
        /// <summary>
        /// Idle damage-effect clones. PlayHit takes the first one out, and the fade callback in
        /// PlayBleedingEffect puts it back.
        /// </summary>
        private List<Image> _desHpEffectImages;
        private Transform _followTarget;
        /// <summary>
        /// Full fill width, read once in Initialize, so the fill must be at full length in the
        /// layout at that point.
        /// </summary>
        private float _oriWidth;
        private Vector3 _offset;
        private HlChallengeTowerProxy _towerProxy;
        private bool _isShow;
        private RectTransform _moveHpRect;
        private GameObject _desHpEffect;

        protected override void Initialize()
        {
            _towerProxy = AppCore.Facade.GetProxy<HlChallengeTowerProxy>("HlChallengeTowerProxy");
            _oriWidth = _moveHpRect.sizeDelta.x;
            // Registered on the current scene's coroutine runner; with no current scene the widget
            // never follows its target.
            SGlobal.CurrentScene?.Coroutine.Add(SGlobal.CurrentScene, CheckHpPos());
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            KillAllD0Tween();
        }

        public void UpdateData(Transform target)
        {
            // Seeds the pool with one clone of the template on the first call only. The template
            // itself is never animated and serves as the reset position.
            _desHpEffectImages ??= new List<Image>
            {
                Object.Instantiate(_desHpEffect, _desHpEffect.transform.parent).GetComponent<Image>()
            };
            var maxHp = _towerProxy.GetMaxHp();
            var hp = _towerProxy.bossHp;
            _hitMoveDelta = _oriWidth / maxHp;
            // At full hp the stored width is used directly instead of the product. For example,
            // width 300 and max hp 10 give 30 per point, so hp 7 gives 210.
            _moveHpRect.sizeDelta = _currentSizeDelta = new Vector2(hp == maxHp ? _oriWidth : _hitMoveDelta * hp, _moveHpRect.sizeDelta.y);
            _followTarget = target;
            // The offset is looked up by the target's name, so the target must be assigned first.
            _offset = GetOffset();
        }

        private IEnumerator CheckHpPos()
        {
            var wait = Coro.Wait(0.02f);
            while (true)
            {
                if (_isShow)
                    SetPos();

                yield return wait;
            }
        }

        private void SetPos()
        {
            if (_followTarget == null)
            {
                return;
            }

            var pos = _towerProxy.WorldToScreenPos(_followTarget.position + _offset);
            // After projecting the target plus its height offset, the screen point is shifted 15
            // units left.
            pos.x -= 15;
            transform.position = pos; // 屏幕坐标
        }

        private Vector3 GetOffset()
        {
            var type = _towerProxy.GetBossType(_followTarget.name);
            // Height above the boss pivot depends on boss type; unlisted types use 1.4.
            switch (type)
            {
                case HlTowerBossType.厨师:
                case HlTowerBossType.魔术师:
                    return  Vector3.up * 1.8f;
                case HlTowerBossType.画家:
                case HlTowerBossType.裁缝:
                case HlTowerBossType.清洁工:
                    return  Vector3.up * 1.55f;
                case HlTowerBossType.打伞人:
                case HlTowerBossType.小丑:
                    return  Vector3.up * 1.65f;
                default:
                    return Vector3.up * 1.4f;
            }
        }

        public void Show()
        {
            _isShow = true;
            // Positions at once so the bar does not appear at a stale spot until the next
            // coroutine tick.
            SetPos();
            transform.DOScale(1, 0.2f).SetLink(gameObject);
        }

        public void Hide()
        {
            _isShow = false;
            transform.DOScale(0, 0.125f).SetLink(gameObject);
            // Resets idle effects and stops the fill tween; the scale-down tween on this transform
            // keeps running.
            KillAllD0Tween();
        }
        
        public void PlayHit(int count = 1)
        {
            var hp = _towerProxy.bossHp;
            // If hp is already zero, this only logs and changes nothing.
            if (hp <= 0)
            {
                Log.Info("血量为零还继续攻击 检查下");
                return;
            }

            // Clamps at zero and stores the result back to the proxy; for example, hp 2 with count
            // 3 becomes 0.
            _towerProxy.bossHp = hp = hp - count < 0 ? 0 : hp - count;
            _currentSizeDelta.x = _hitMoveDelta * hp;
            _moveHpRect.DOSizeDelta(_currentSizeDelta, 0.2f).SetLink(_moveHpRect.gameObject);
            if (_desHpEffectImages.Count > 0)
            {
                var lastImage = _desHpEffectImages[0];
                PlayBleedingEffect(lastImage);
                _desHpEffectImages.Remove(lastImage);
            }
            else
            {
                // When the pool is empty during overlapping hits, a new clone is made. Its fade
                // callback adds it to the pool, so the pool grows to the largest number of effects
                // playing at once.
                var image = Object.Instantiate(_desHpEffect, _desHpEffect.transform.parent).GetComponent<Image>();
                PlayBleedingEffect(image);
            }
        }

        private void PlayBleedingEffect(Image image)
        {
            var go = image.gameObject;
            var tf = image.transform;
            go.SetActive(true);
            tf.localScale = Vector3.one;
            tf.DOScale(0, 0.25f).SetLink(go);
            tf.DOLocalMoveY(50, 0.25f).SetLink(go);
            // All three tweens last 0.25 s. When the fade ends, the clone is hidden, restored to
            // white, full scale and the template's position, and returned to the pool.
            image.DOFade(0, 0.25f).OnComplete(() =>
            {
                go.SetActive(false);
                image.color = Color.white;
                tf.position = _desHpEffect.transform.position;
                tf.localScale = Vector3.one;
                _desHpEffectImages.Add(image);
            }).SetLink(go);
        }

        public void ResetUi()
        {
            transform.DOKill();
            // Snaps to hidden without the 0.125 s shrink that Hide uses.
            transform.localScale = Vector3.zero;
            KillAllD0Tween();
        }

        private void KillAllD0Tween()
        {
            if (_desHpEffectImages != null)
            {
                for (int i = 0; i < _desHpEffectImages.Count; i++)
                {
                    var image = _desHpEffectImages[i];
                    if (image != null)
                    {
                        image.transform.DOKill();
                        image.gameObject.SetActive(false);
                        image.transform.position = _desHpEffect.transform.position;
                        image.transform.localScale = Vector3.one;
                        image.color = Color.white;
                    }
                }
            }

            if (_moveHpRect != null)
            {
                _moveHpRect.DOKill();
            }
        }

        protected HlTowerBossHpBarWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _moveHpRect = BaseView.FindObject("BOSS血量", transform).GetComponent<RectTransform>();
            _desHpEffect = BaseView.FindObject("BOSS扣血-1", transform);
        }
    }
}
